/*
 * Drives the quick-draw duel screen: a full-screen shoot button, labels for round, bet and
 * winnings, a marker that follows a target and swaps between can-shoot and cannot-shoot sprites,
 * and the left/right joystick from the shared UI_Common. Input is only passed on as flags: a shoot
 * tap sets InputPool.HasTouchedScreen, and the base class writes joystick moves into InputPool for
 * game code to poll. Giving up settles the result in QuickDrawCtrl before GameCtrl is told.
 */
using UnityEngine;

//快速拔枪: 决斗中的界面(移动摇杆, 点击屏幕开枪, 能否打中 AI 的提示)
public class UI_QuickDrawShooting : UI_MiniGamePlaying
{
    private UI_QuickDraw uiQuickDraw;

    public UIButton buttonShoot;		//全屏: 点击开枪
    public UILabel lRound;				//轮次
    public UILabel lBetNum;				//下注
    public UILabel lWinNum;				//已赢得

    public UIFollowing uiCanShoot;		//跟随 AI 的瞄准提示
    public UISprite sCanShoot;

    public string spriteCanShoot = "QD_CanShoot";
    public string spriteCannotShoot = "QD_CannotShoot";

    public void Show(UI_QuickDraw _uiQd)
    {
        GameCtrl.SetTimeScale(1.0f);
        uiQuickDraw = _uiQd;
        gameObject.SetActiveRecursively(true);
        // The aim marker starts hidden on every Show; game code turns it on through
        // SetCanShootUiActive once it has a target.
        SetCanShootUiActive(false);
        EnableButtons();
        UpdateShowingState();
    }

    public void Hide()
    {
        // The joystick is hidden and its InputPool entries are cleared before the window itself
        // goes inactive.
        SetMyJoystickEnable(false);
        gameObject.SetActiveRecursively(false);
    }

    protected override UIButton[] GetButtons()
    {
        return new UIButton[] { buttonBack, buttonShoot };
    }

    protected override void GiveUp()
    {
        // The result is computed in QuickDrawCtrl first, so GameCtrl sees final numbers when it
        // handles the give-up.
        QuickDrawCtrl.GiveUpCalculate();
        GameCtrl.GetInstance().QdShootingGiveUp();
    }

    protected override void OtherButtonClicked(GameObject button)
    {
        if (button == buttonShoot.gameObject)
        {
            InputPool.HasTouchedScreen = true;
        }
    }

    //刷新轮次和奖励
    public void UpdateShowingState()
    {
        lRound.text = "第" + QuickDrawCtrl.currentRound.ToString() + "轮";
        lBetNum.text = QuickDrawCtrl.betNumber.ToString();
        lWinNum.text = QuickDrawCtrl.winNumber.ToString();
    }

    public void SetCanShootUiActive(bool enable)
    {
        uiCanShoot.SetUIFollowActive(enable);
    }

    public void SetCanShootUiTarget(Transform target, Camera uiCamera, Camera mainCamera)
    {
        uiCanShoot.SetTarget(target, uiCamera, mainCamera);
    }

    public void SetCanShootUiCanShoot(bool canShoot)
    {
        sCanShoot.spriteName = canShoot ? spriteCanShoot : spriteCannotShoot;
    }

    //左右移动的摇杆
    public void SetMyJoystickEnable(bool enable)
    {
        UI_Common uiCommon = UI_Manage.GetInstance().uiCommon;
        if (enable)
        {
            ShowMyJoystick(uiCommon);
        }
        else
        {
            uiCommon.Hide(UICommonType.MyJoystick);
            InputPool.ClearRockButton();
        }
    }
}
