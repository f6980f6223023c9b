using UnityEngine;

//快速拔枪: 决斗中的界面(移动摇杆, 点击屏幕开枪, 能否打中 AI 的提示)
public class UI_QuickDrawShooting : MonoBehaviour
{
    private UI_QuickDraw uiQuickDraw;

    public UIButton buttonBack;			//放弃游戏
    public UIButton buttonShoot;		//全屏: 点击开枪
    public UILabel lRound;				//轮次
    public UILabel lBetNum;				//下注
    public UILabel lWinNum;				//已赢得

    public UIFollowing uiCanShoot;		//跟随 AI 的瞄准提示
    public UISprite sCanShoot;

    public string spriteCanShoot = "QD_CanShoot";
    public string spriteCannotShoot = "QD_CannotShoot";

    private bool buttonEnable = true;

    void Start()
    {
        UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonShoot.gameObject).onClick = ButtonOnClicked;
    }

    public void Show(UI_QuickDraw _uiQd)
    {
        GameCtrl.SetTimeScale(1.0f);
        uiQuickDraw = _uiQd;
        gameObject.SetActiveRecursively(true);
        SetCanShootUiActive(false);
        EnableButtons();
        UpdateShowingState();
    }

    public void Hide()
    {
        SetMyJoystickEnable(false);
        gameObject.SetActiveRecursively(false);
    }

    public void EnableButtons()
    {
        buttonEnable = true;
        buttonBack.isEnabled = true;
        buttonShoot.isEnabled = true;
    }

    public void DisableButtons()
    {
        buttonEnable = false;
        buttonBack.isEnabled = false;
        buttonShoot.isEnabled = false;
    }

    public void KeyEscapeClicked()
    {
        if (buttonBack.gameObject.active)
        {
            ButtonOnClicked(buttonBack.gameObject);
        }
    }

    void ButtonOnClicked(GameObject button)
    {
        if (!buttonEnable)
        {
            return;
        }
        if (button == buttonBack.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
            DisableButtons();
            QuickDrawCtrl.GiveUpCalculate();
            GameCtrl.GetInstance().QdShootingGiveUp();
        }
        else if (button == buttonShoot.gameObject)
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
            uiCommon.Show(UICommonType.MyJoystick, null);
            uiCommon.uiJoystick.SetJoystickStart(On_JoystickMoveStart);
            uiCommon.uiJoystick.SetJoystickHolding(On_JoystickHolding);
            uiCommon.uiJoystick.SetJoystickEnd(On_JoystickMoveEnd);
        }
        else
        {
            uiCommon.Hide(UICommonType.MyJoystick);
            InputPool.ClearRockButton();
        }
    }

    void On_JoystickMoveStart(Vector2 preJoystickPos, Vector2 joystickPos)
    {
        InputPool.IsTouchRockBegin = true;
        InputPool.IsTouchingRock = true;
        InputPool.RockPreTouchingPos = joystickPos;
        InputPool.RockTouchingPos = joystickPos;
    }

    void On_JoystickHolding(Vector2 preJoystickPos, Vector2 joystickPos)
    {
        InputPool.IsTouchingRock = true;
        InputPool.RockPreTouchingPos = preJoystickPos;
        InputPool.RockTouchingPos = joystickPos;
    }

    void On_JoystickMoveEnd(Vector2 preJoystickPos, Vector2 joystickPos)
    {
        InputPool.IsTouchRockBegin = false;
        InputPool.IsTouchingRock = false;
        InputPool.isTouchRockEnd = true;
        InputPool.RockPreTouchingPos = preJoystickPos;
        InputPool.RockTouchingPos = joystickPos;
    }
}
