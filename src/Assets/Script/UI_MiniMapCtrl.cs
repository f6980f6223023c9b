/*
 * Passes a render texture, a view target and an icon flag to the two minimap parts, and forwards
 * its single pack button click to one listener. Show takes an untyped parameter that must be a
 * MiniMapUIParam, and hands that same object to both the map part and the icon part.
 */
using UnityEngine;

/// <summary>
/// 小地图RenderToTexture模式
/// </summary>
public class MiniMapUIParam
{
    public RenderTexture renderTexture; //地图相应的RenderTexture
    public Transform tragetTransform;   //视点

    /// <summary>
    /// Only the three-argument constructor changes this; the default constructor leaves it true.
    /// </summary>
    public bool ShowIcons = true;       //是否显示图标 
    public MiniMapUIParam()
    {
        renderTexture = null;
        tragetTransform = null;
    }

    public MiniMapUIParam(RenderTexture _renderTexture, Transform _tragetTransform, bool _ShowIcons)
    {
        renderTexture = _renderTexture;
        tragetTransform = _tragetTransform;
        ShowIcons = _ShowIcons;
    }
}

public class UI_MiniMapCtrl : MonoBehaviour
{
    public UI_Common uiCommon;

    public UI_MiniMap_MapCtrl uiMapCtrl;
    public UI_MiniMap_IconCtrl uiIconCtrl;

    #region ==================UI按钮
    public UIButton buttonMiniMapPack;
    #endregion/**************** UI按钮 *****************/

    public delegate void ButtonClickLisener(UICommonButtons button);
    /// <summary>
    /// Holds one listener at a time; SetMiniMapLisener replaces it, and when it is null a click
    /// only plays the sound.
    /// </summary>
    ButtonClickLisener ButtonClickedMapRela;//命令执行者接口
    
    #region============监听响应

    void Start()
    {
        UIEventListener.Get(buttonMiniMapPack.gameObject).onClick = this.ButtonOnClicked;
    }

    #endregion/**************** 监听响应 *****************/
    
    #region==================界面基本操作

    public void Show(object param)
    {
        this.gameObject.SetActiveRecursively(true);
        // A parameter of any other type throws InvalidCastException; null casts to null and is
        // passed on to both parts.
        MiniMapUIParam _param = (MiniMapUIParam)param;

        uiMapCtrl.Show(_param);
        uiIconCtrl.Show(_param);
    }

    public void Hide()
    {
        this.gameObject.SetActiveRecursively(false);
    }

    #endregion/**************** 界面操作 *****************/

    #region==================Button的相应操作

    public void EnableButtons()
    {

        buttonMiniMapPack.isEnabled = true;
    }

    public void DisableButtons()
    {
        buttonMiniMapPack.isEnabled = false;
    }
    #endregion/**************** Button的相应操作 *****************/

    #region==================执行的接口

    public void SetMiniMapLisener(ButtonClickLisener _ButtonClickedMapRela)
    {
        ButtonClickedMapRela = _ButtonClickedMapRela;
    }

    #endregion/**************** 执行的接口 *****************/

    #region ==================按钮类响应

    void ButtonOnClicked(GameObject button)
    {
        if (button == buttonMiniMapPack.gameObject)
        {
            //进入界面1的切换
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
            // Reports the click as UICommonButtons.MiniMapPack to whichever listener was last set.
            if (ButtonClickedMapRela != null)
            {
                ButtonClickedMapRela(UICommonButtons.MiniMapPack);
            }
        }

    }
    
    #endregion/**************** 按钮类响应 *****************/

}
