/*
 * Handles the weapon-switch strip. The left and right arrow buttons drive the attached
 * UI_PlayingUI_WeaponList, and weapon changes are passed up to the UI_PlayingUI given in Show.
 * Enabling or disabling switches both arrows and the list together.
 */
using UnityEngine;

/// <summary>
/// 挂在每个武器UI预制上的脚本
/// </summary>
public class UI_PlayingUI_WeaponCtrl : MonoBehaviour
{
    public UIButton buttonLeft;

    public UIButton buttonRight;

    /// <summary>
    /// 武器列表
    /// </summary>
    public UI_PlayingUI_WeaponList uiWeaponList;

    [HideInInspector]
    public UI_PlayingUI uiPlayingUI;

    #region InitMethod

    // Use this for initialization
    void Start()
    {
        // Both arrows share one handler, which tells them apart by the clicked GameObject.
        UIEventListener.Get(buttonLeft.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonRight.gameObject).onClick = ButtonOnClicked;
    }
    #endregion

    #region InMethod

    public void Show(UI_PlayingUI uiParent)
    {
        uiPlayingUI = uiParent;

        int curID;

        curID = MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID;

        uiWeaponList.InitItems();
    }

    public void ChangedWeapon(int ID, bool isGun)
    {
        // uiPlayingUI is set only by Show, so this throws NullReferenceException if called before
        // Show.
        uiPlayingUI.ChangedWeapon(ID, isGun);
    }

    public void EnableButtons()
    {
        buttonLeft.isEnabled = true;
        buttonRight.isEnabled = true;

        uiWeaponList.EnableButtons();
    }

    /// <summary>
    /// 禁用武器按钮和列表点击切枪方式
    /// </summary>
    public void DisableButtons()
    {
        buttonLeft.isEnabled = false;
        buttonRight.isEnabled = false;

        uiWeaponList.DisableButtons();
    }

    #endregion

    #region InEvents

    public void ButtonOnClicked(GameObject button)
    {
        // leftarrow
        if (button == buttonLeft.gameObject)
        {
            // Each arrow plays the normal button sound at volume 1 before scrolling the list.
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1f);
            uiWeaponList.ButtonLeftClicked();
        }
        // rightarrow
        else if (button == buttonRight.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1f);
            uiWeaponList.ButtonRightClicked();
        }
    }

    #endregion
}
