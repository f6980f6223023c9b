/*
 * Shooting-practice in-game panel. Its labels mirror ShootPracticeCtrl, and the timer label is
 * refreshed every frame. Full-screen press and drag events from the parent's drag area are written
 * into InputPool for game code to read. Back is its only button, and it settles a give-up in
 * ShootPracticeCtrl before GameCtrl is told.
 */
using UnityEngine;

//射击练习: 射击中(点击屏幕开枪, 显示轮次/时间/积分/连中)
public class UI_ShootPracticeShooting : UI_MiniGamePlaying
{
	private UI_ShootPractice uiShootPractice;

	public UILabel lRound;
	public UILabel lTime;
	public UILabel lScore;
	public UILabel lCombo;

	void Update()
	{
		// "F0" rounds to whole seconds, e.g. 3.6 left shows as 4.
		lTime.text = ShootPracticeCtrl.GetRoundLeftTime().ToString("F0");
	}

	public void Show(UI_ShootPractice _uiSp)
	{
		GameCtrl.SetTimeScale(1.0f);
		uiShootPractice = _uiSp;
		gameObject.SetActiveRecursively(true);
		InputPool.ClearDartScreen();
		EnableButtons();
		UpdateState();
	}

	public void Hide()
	{
		InputPool.ClearDartScreen();
		uiShootPractice.uiForDrag.Hide();
		gameObject.SetActiveRecursively(false);
	}

	protected override UIButton[] GetButtons()
	{
		return new UIButton[] { buttonBack };
	}

	protected override void GiveUp()
	{
		ShootPracticeCtrl.GiveUpCalculate();
		GameCtrl.GetInstance().SpShootingGiveUp();
	}

	public void UpdateState()
	{
		lRound.text = "第" + ShootPracticeCtrl.currentRound.ToString() + "轮";
		lScore.text = ShootPracticeCtrl.currentScore.ToString();
		lCombo.text = ShootPracticeCtrl.comboNum.ToString();
		lTime.text = ShootPracticeCtrl.GetRoundLeftTime().ToString("F0");
	}

	//全屏按下/松开: 松开的位置开枪
	public void OnPress(bool press)
	{
		// Presses are dropped while buttons are disabled, but drags below still update the
		// position.
		if (!buttonEnable)
		{
			return;
		}
		if (UICamera.currentTouch != null)
		{
			InputPool.TouchScreenPos = UICamera.currentTouch.pos;
		}
		InputPool.IsTouchBegin = press;
		InputPool.IsTouchScreen = press;
		// Begin and touching follow the press and end is its inverse, so a release leaves
		// IsTouchEnd true with the last touch position stored.
		InputPool.IsTouchEnd = !press;
	}

	public void OnDrag(Vector2 delta)
	{
		if (UICamera.currentTouch != null)
		{
			InputPool.TouchScreenPos = UICamera.currentTouch.pos;
		}
	}
}
