/*
 * In-game heal button. CheckBloodHints turns current health and the small and big vial counts into
 * one of five states, and UpdateState shows the matching icon, count or buy hint. A click either
 * drinks a vial, which lowers its count and rechecks the state, or forwards to the playing UI's
 * BloodAdd handler to buy more.
 */
using UnityEngine;

/// <summary>
/// 游戏界面的加血按钮: 受伤时显示, 有血瓶时点击直接喝(小血瓶优先, 伤重且有大血瓶时喝大的), 没有血瓶时点击去商店买
/// </summary>
public class UI_PlayingUI_BloodAdd : MonoBehaviour
{
    public UIButton buttonBloodAdd;
    public UISprite spriteBlood;
    public UILabel labelNum;
    //没有血瓶, 点击去买
    public GameObject objectBuyHints;

    [HideInInspector]
    public UI_PlayingUI uiPlayingUI;

    private BloodAddState state = BloodAddState.Null;

    void Start()
    {
        UIEventListener.Get(buttonBloodAdd.gameObject).onClick = ButtonOnClicked;
    }

    public void Show(UI_PlayingUI uiParent)
    {
        uiPlayingUI = uiParent;
        gameObject.SetActiveRecursively(true);
        CheckBloodHints();
    }

    public void EnableButtons()
    {
        buttonBloodAdd.isEnabled = true;
    }

    public void DisableButtons()
    {
        buttonBloodAdd.isEnabled = false;
    }

    //依据血量和血瓶数量决定按钮状态
    public void CheckBloodHints()
    {
        MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
        // Missing health; zero or less hides the button entirely.
        int lostBlood = data.max_blood - data.current_blood;

        if (lostBlood <= 0)
        {
            state = BloodAddState.Null;
        }
        else if (GameDataSave.MaxBloodCurNum > 0 &&
                 (GameDataSave.MinBloodCurNum <= 0 || lostBlood > BloodLoader.GetBloodOriData(false).recover_blood))
        {
            state = BloodAddState.ShowBig;
        }
        else if (GameDataSave.MinBloodCurNum > 0)
        {
            state = BloodAddState.ShowSmall;
        }
        else if (lostBlood > BloodLoader.GetBloodOriData(false).recover_blood)
        {
            state = BloodAddState.ShowBuyBig;
        }
        else
        {
            state = BloodAddState.ShowBuySmall;
        }

        UpdateState();
    }

    void UpdateState()
    {
        bool show = state != BloodAddState.Null;
        buttonBloodAdd.gameObject.SetActiveRecursively(show);
        spriteBlood.gameObject.SetActiveRecursively(show);
        if (!show)
        {
            labelNum.gameObject.SetActiveRecursively(false);
            objectBuyHints.SetActiveRecursively(false);
            return;
        }

        bool isBig = state == BloodAddState.ShowBig || state == BloodAddState.ShowBuyBig;
        bool isBuy = state == BloodAddState.ShowBuySmall || state == BloodAddState.ShowBuyBig;

        spriteBlood.spriteName = MyString.PlayingBuyBlood[isBig ? 1 : 0];
        // The count shows the vial type that will be used. It is hidden in the buy states, where
        // the buy hint shows instead.
        labelNum.text = "x" + (isBig ? GameDataSave.MaxBloodCurNum : GameDataSave.MinBloodCurNum).ToString();
        labelNum.gameObject.SetActiveRecursively(!isBuy);
        objectBuyHints.SetActiveRecursively(isBuy);
    }

    void ButtonOnClicked(GameObject button)
    {
        if (button != buttonBloodAdd.gameObject)
            return;

        switch (state)
        {
            case BloodAddState.ShowSmall:
                UseBlood(false);
                break;
            case BloodAddState.ShowBig:
                UseBlood(true);
                break;
            case BloodAddState.ShowBuySmall:
            case BloodAddState.ShowBuyBig:
                uiPlayingUI.CommonButtonClicked(UICommonButtons.BloodAdd);
                break;
        }
    }

    //喝一瓶血
    void UseBlood(bool isBig)
    {
        BloodOriData bloodData = BloodLoader.GetBloodOriData(isBig);
        MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
        // Healing is capped at max_blood, so any excess restoration is lost.
        data.current_blood = Mathf.Min(data.max_blood, data.current_blood + bloodData.recover_blood);

        if (isBig)
        {
            GameDataSave.MaxBloodCurNum--;
            AudioController.GetInstance().PlaySound(AudioName.ui_use_blood2);
        }
        else
        {
            GameDataSave.MinBloodCurNum--;
            AudioController.GetInstance().PlaySound(AudioName.ui_use_blood1);
        }

        if (MissionCtrl.GetInstance() != null)
        {
            // Records for the current mission that a vial was used.
            MissionCtrl.GetInstance().m_dMissionSpecialData.SetUsedBlood(true);
        }

        UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateBlood();
        // Re-evaluates the state, since the loss and counts have changed, e.g. the last small vial
        // may switch the button to big or to buy.
        CheckBloodHints();
    }
}
