/*
 * In-race HUD: shows the elapsed time against the gold time and drives the horse from the joystick
 * and a hold-to-sprint button. Timing uses Time.time, which keeps advancing because Show sets the
 * time scale to 1; StartRideTime starts the timer, and ArriveDestination, GiveUp or Hide freezes
 * it into costTime. While sprint is held and the joystick is untouched, Update feeds a
 * straight-ahead joystick input every frame.
 */
using UnityEngine;

//骑马比赛: 比赛中(摇杆控制马, 冲刺按钮, 计时)
public class UI_HorseRideRiding : UI_MiniGamePlaying
{
	private UI_HorseRide uiHorseRide;

	public UIButton buttonHorseSprint;		//冲刺
	public UISprite horseSprint;			//冲刺能量
	public UILabel lTime;					//已用时间
	public UILabel lGoldTime;				//金牌时间

	private bool isRiding = false;
	private float startTime = 0f;
	private float costTime = 0f;

	//冲刺按钮要的是按住/松开, 不是点击
	protected override void Start()
	{
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonHorseSprint.gameObject).onPress = ButtonOnPressing;
	}

	void Update()
	{
		if (isRiding)
		{
			lTime.text = GetCostTime().ToString("F1");
		}
		if (InputPool.buttonHorseSprint && !InputPool.IsTouchingRock)
		{
			On_JoystickHolding(new Vector2(0, 1.0f), new Vector2(0, 1.0f));
		}
	}

	public void Show(UI_HorseRide _uiHr)
	{
		GameCtrl.SetTimeScale(1.0f);
		uiHorseRide = _uiHr;
		gameObject.SetActiveRecursively(true);

		isRiding = false;
		costTime = 0f;
		lTime.text = "0.0";
		lGoldTime.text = HorseRideCtrl.GetHorseGameOriData().gold_time.ToString();

		UI_Common uiCommon = UI_Manage.GetInstance().uiCommon;
		ShowMyJoystick(uiCommon);
		uiCommon.Show(UICommonType.UICamerRotate, null);

		EnableButtons();
	}

	public void Hide()
	{
		if (isRiding)
		{
			costTime = Time.time - startTime;
			isRiding = false;
		}
		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.MyJoystick);
		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.UICamerRotate);
		// Input state is cleared so a held sprint or joystick does not carry into the next window.
		InputPool.ClearRockButton();
		InputPool.ClearHorseButtons();
		gameObject.SetActiveRecursively(false);
	}

	protected override UIButton[] GetButtons()
	{
		return new UIButton[] { buttonBack, buttonHorseSprint };
	}

	protected override void GiveUp()
	{
		// The time is frozen first, before the give-up results are calculated.
		ArriveDestination();
		HorseRideCtrl.GiveUpCalculate();
		GameCtrl.GetInstance().HrGameGiveUp();
	}

	void ButtonOnPressing(GameObject button, bool press)
	{
		if (button != buttonHorseSprint.gameObject || !buttonEnable)
		{
			return;
		}
		// The flag is updated before the release call below, so the override finds sprint off and
		// runs the base joystick end.
		InputPool.buttonHorseSprint = press;
		if (press)
		{
			AudioController.GetInstance().PlaySound(AudioName.horse_pat, 1.0f);
		}
		else if (!InputPool.IsTouchRockBegin)
		{
			On_JoystickMoveEnd(new Vector2(0, 1.0f), new Vector2(0, 1.0f));
		}
	}

	//"Go" 之后开始计时
	public void StartRideTime()
	{
		startTime = Time.time;
		costTime = 0f;
		isRiding = true;
	}

	public float GetCostTime()
	{
		// Example: started at 10.0 and read at 42.5 gives 32.5; after stopping, the frozen value
		// is returned.
		return isRiding ? Time.time - startTime : costTime;
	}

	//到达终点, 停止计时
	public void ArriveDestination()
	{
		if (isRiding)
		{
			costTime = Time.time - startTime;
			isRiding = false;
		}
		lTime.text = costTime.ToString("F1");
		InputPool.ClearRockButton();
		InputPool.ClearHorseButtons();
	}

	public void SetCurrentHorseSprint(float length)
	{
		horseSprint.fillAmount = length;
	}

	//冲刺按住时松开摇杆, 马继续向前
	protected override void On_JoystickMoveEnd(Vector2 preJoystickPos, Vector2 joystickPos)
	{
		// With sprint held, the joystick is reset to straight ahead instead of stopping, so the
		// forward input from Update continues.
		if (InputPool.buttonHorseSprint)
		{
			InputPool.IsTouchRockBegin = false;
			InputPool.RockPreTouchingPos = new Vector2(0, 1.0f);
			InputPool.RockTouchingPos = new Vector2(0, 1.0f);
			return;
		}
		base.On_JoystickMoveEnd(preJoystickPos, joystickPos);
	}
}
