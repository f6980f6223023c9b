/*
 * Base classes shared by the mini-game windows. UI_MiniGameWindow wires each button from
 * GetButtons to ButtonOnClicked in Start, toggles them together with a buttonEnable flag, maps Esc
 * to one button, and writes joystick events into InputPool. UI_MiniGamePlaying turns Back into a
 * give-up. UI_MiniGamePopup adds show and hide animation. UI_MiniGameEnter handles back and
 * accept, and UI_MiniGameBetEnter adds a clamped bet that is paid on accept. UI_MiniGameOver pays
 * out winnings and handles Leave. Subclasses supply the game-specific steps through abstract
 * hooks.
 */
using UnityEngine;

//小游戏(快速拔枪、骑马比赛、射击练习、二十一点)各窗口共用的: 一起开关的按钮, Esc键, 移动摇杆
public abstract class UI_MiniGameWindow : MonoBehaviour
{
	/// <summary>
	/// Mirrors the last Enable/DisableButtons call. The playing and game-over click handlers return
	/// early while it is false; the entry handlers don't read it.
	/// </summary>
	protected bool buttonEnable = true;

	//窗口上一起开关的按钮
	protected abstract UIButton[] GetButtons();
	//Esc键对应的按钮(返回/离开/放弃)
	protected abstract UIButton GetEscapeButton();
	protected abstract void ButtonOnClicked(GameObject button);

	//按钮的点击都交给ButtonOnClicked
	protected virtual void Start()
	{
		foreach (UIButton button in GetButtons())
		{
			// onClick is assigned rather than added, so this is each button's only handler from
			// this listener. GetButtons builds a new array on each call, so every button field
			// must be set before Start.
			UIEventListener.Get(button.gameObject).onClick = ButtonOnClicked;
		}
	}

	public void EnableButtons()
	{
		SetButtonsEnabled(true);
	}

	public void DisableButtons()
	{
		SetButtonsEnabled(false);
	}

	void SetButtonsEnabled(bool enable)
	{
		buttonEnable = enable;
		foreach (UIButton button in GetButtons())
		{
			button.isEnabled = enable;
		}
	}

	public void KeyEscapeClicked()
	{
		UIButton back = GetEscapeButton();
		// Esc clicks the button only while it is active, so Esc is ignored while that button is
		// hidden.
		if (back.gameObject.active)
		{
			ButtonOnClicked(back.gameObject);
		}
	}

	//显示移动摇杆, 摇杆的操作写进InputPool
	protected void ShowMyJoystick(UI_Common uiCommon)
	{
		uiCommon.Show(UICommonType.MyJoystick, null);
		uiCommon.uiJoystick.SetJoystickStart(On_JoystickMoveStart);
		uiCommon.uiJoystick.SetJoystickHolding(On_JoystickHolding);
		uiCommon.uiJoystick.SetJoystickEnd(On_JoystickMoveEnd);
	}

	protected virtual void On_JoystickMoveStart(Vector2 preJoystickPos, Vector2 joystickPos)
	{
		// Begin and touching are raised, and both positions are set to the first point, so the
		// first movement delta is zero.
		InputPool.IsTouchRockBegin = true;
		InputPool.IsTouchingRock = true;
		InputPool.RockPreTouchingPos = joystickPos;
		InputPool.RockTouchingPos = joystickPos;
	}

	protected virtual void On_JoystickHolding(Vector2 preJoystickPos, Vector2 joystickPos)
	{
		InputPool.IsTouchingRock = true;
		// Holding keeps the previous and current positions so readers can take their difference.
		InputPool.RockPreTouchingPos = preJoystickPos;
		InputPool.RockTouchingPos = joystickPos;
	}

	protected virtual void On_JoystickMoveEnd(Vector2 preJoystickPos, Vector2 joystickPos)
	{
		InputPool.IsTouchRockBegin = false;
		InputPool.IsTouchingRock = false;
		// End clears begin and touching and raises the end flag; the final positions are still
		// stored.
		InputPool.isTouchRockEnd = true;
		InputPool.RockPreTouchingPos = preJoystickPos;
		InputPool.RockTouchingPos = joystickPos;
	}
}

//游戏进行中的窗口: 返回键放弃游戏
public abstract class UI_MiniGamePlaying : UI_MiniGameWindow
{
	public UIButton buttonBack;			//放弃游戏

	protected override UIButton GetEscapeButton()
	{
		return buttonBack;
	}

	//放弃游戏
	protected abstract void GiveUp();

	//放弃以外的按钮
	protected virtual void OtherButtonClicked(GameObject button)
	{
	}

	protected override void ButtonOnClicked(GameObject button)
	{
		if (!buttonEnable)
		{
			return;
		}
		if (button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			// Buttons are disabled before GiveUp, so a second tap returns early at the
			// buttonEnable check.
			DisableButtons();
			GiveUp();
		}
		else
		{
			OtherButtonClicked(button);
		}
	}
}

//弹出的小游戏窗口(进入、游戏结束): 带出现/隐藏动画
public abstract class UI_MiniGamePopup : UI_MiniGameWindow
{
	public UI_AnimationCtrl uiAnimationCtrl;

	//播放出现的动画
	protected void PlayShowAnimation()
	{
		// AnimationOutFinished is passed as the third argument; it deactivates the whole window
		// hierarchy.
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
	}

	//Hide(true): 立即隐藏; 否则播放隐藏动画
	public void Hide(object param)
	{
		// Only a boxed true skips the animation; false, null or any non-bool param plays the hide
		// animation.
		if (param is bool && (bool)param)
			AnimationOutFinished();
		else
			uiAnimationCtrl.Hide(false);
	}

	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
}

//小游戏的进入窗口: 返回(离开小游戏), 接受(开始游戏)
public abstract class UI_MiniGameEnter : UI_MiniGamePopup
{
	public UIButton buttonBack;
	public UIButton buttonAccept;

	protected override UIButton[] GetButtons()
	{
		return new UIButton[] { buttonBack, buttonAccept };
	}

	protected override UIButton GetEscapeButton()
	{
		return buttonBack;
	}

	//小游戏界面是从哪个界面打开的
	protected abstract UIWindows GetWhichCallMe();
	//关掉小游戏界面
	protected abstract void HideGameUI();
	//离开小游戏
	protected abstract void LeaveGame();
	//接受, 开始游戏
	protected abstract void AcceptGame();

	protected override void ButtonOnClicked(GameObject button)
	{
		if (button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1);
			// Back closes the whole game UI and hides the coin/gem bar. When the game was opened
			// from PlayingUI, it restores that window's common bar and buttons before LeaveGame
			// runs.
			HideGameUI();
			UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Coin_Gem);
			switch (GetWhichCallMe())
			{
			case UIWindows.PlayingUI:
				UI_Manage.GetInstance().uiPlayingUICreator.ShowUICommon();
				UI_Manage.GetInstance().uiPlayingUICreator.EnableButtons();
				break;
			}
			LeaveGame();
		}
		else if (button == buttonAccept.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			AcceptGame();
		}
	}
}

//要下注的进入窗口: 加减下注额, 接受时先付下注
public abstract class UI_MiniGameBetEnter : UI_MiniGameEnter
{
	public UIButton buttonSub;
	public UIButton buttonAdd;
	public UILabel lBetNum;
	public UISprite sBetType;

	public PriceType priceType = PriceType.Gold;
	public int initBet = 100;
	public int minBet = 50;
	public int maxBet = 500;
	public int addNum = 50;
	private int curBet = 100;

	protected override UIButton[] GetButtons()
	{
		return new UIButton[] { buttonBack, buttonAccept, buttonSub, buttonAdd };
	}

	//钱不够: 交给小游戏界面的加金币/加宝石按钮(打开商店)
	protected abstract void AskForMoney(UICommonButtons button);

	protected override void ButtonOnClicked(GameObject button)
	{
		if (button == buttonAdd.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			// With the defaults the bet moves in steps of 50 between 50 and 500; 500 + 50 clamps
			// back to 500, and 50 - 50 stays at 50.
			curBet = Mathf.Clamp(curBet + addNum, minBet, maxBet);
			UpdateBet();
		}
		else if (button == buttonSub.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			curBet = Mathf.Clamp(curBet - addNum, minBet, maxBet);
			UpdateBet();
		}
		else
		{
			base.ButtonOnClicked(button);
		}
	}

	//下注额回到初始值
	protected void ResetBet()
	{
		// curBet's initializer is 100, but ResetBet sets it to initBet, which the inspector may
		// change.
		curBet = initBet;
		UpdateBet();
	}

	public void UpdateBet()
	{
		// Gem shows the gem icon; any other price type shows the gold icon.
		sBetType.spriteName = priceType == PriceType.Gem ? MyString.CommonGemName : MyString.CommonGoldName;
		lBetNum.text = curBet.ToString();
	}

	//付下注; 钱不够时去加钱, 返回false
	protected bool PayBet()
	{
		// Funds are checked before anything is taken; on a shortfall nothing is deducted,
		// AskForMoney gets the matching add button, and false tells AcceptGame to stop.
		switch (priceType)
		{
		case PriceType.Gem:
			if (GameDataSave.Gem < curBet)
			{
				AskForMoney(UICommonButtons.GemAdd);
				return false;
			}
			GameDataSave.AddGem(-curBet);
			break;
		case PriceType.Gold:
			if (GameDataSave.Gold < curBet)
			{
				AskForMoney(UICommonButtons.GoldAdd);
				return false;
			}
			GameDataSave.AddGold(-curBet);
			break;
		}
		return true;
	}

	public int GetBetNumber()
	{
		return curBet;
	}

	public PriceType GetBetType()
	{
		return priceType;
	}
}

//小游戏结束窗口: 发放奖励, 离开
public abstract class UI_MiniGameOver : UI_MiniGamePopup
{
	public UIButton buttonLeave;		//离开
	public UILabel lBetNum;
	public UISprite sBetType;
	public UILabel lWinNum;
	public UISprite sWinType;
	public UILabel lTitle;
	public UILabel lDescribe;

	protected override UIButton[] GetButtons()
	{
		return new UIButton[] { buttonLeave };
	}

	protected override UIButton GetEscapeButton()
	{
		return buttonLeave;
	}

	//离开小游戏
	protected abstract void LeaveGame();

	//离开以外的按钮(再来一局)
	protected virtual void OtherButtonClicked(GameObject button)
	{
	}

	protected override void ButtonOnClicked(GameObject button)
	{
		if (!buttonEnable)
		{
			return;
		}
		// Time scale is set back to 1 before any handler runs, Retry included.
		GameCtrl.SetTimeScale(1.0f);
		if (button == buttonLeave.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
			// Disabled first, so a second Leave tap returns early.
			DisableButtons();
			LeaveGame();
		}
		else
		{
			OtherButtonClicked(button);
		}
	}

	//按下注的币种发放奖金(金币有加成), 显示下注和奖金; 返回发放的奖金
	protected int PayWinnings(PriceType betType, int betNumber, int winNumber)
	{
		// Both the bet and the win icons use the bet's currency.
		string spriteName = betType == PriceType.Gem ? MyString.CommonGemName : MyString.CommonGoldName;
		sBetType.spriteName = spriteName;
		sWinType.spriteName = spriteName;

		switch (betType)
		{
		// Gem winnings are credited with no bonus.
		case PriceType.Gem:
			GameDataSave.AddGem(winNumber);
			break;
		case PriceType.Gold:
			if (GameCtrl.GetInstance() != null)
			{
				float moreGold = GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.GetMoreGold;
				// The bonus applies only when positive, and the cast truncates: 0.25 on 200 adds
				// 50 for 250, while 0.25 on 30 adds 7, not 7.5.
				if (moreGold > float.Epsilon)
				{
					winNumber += (int)(moreGold * winNumber);
				}
			}
			GameDataSave.AddGold(winNumber);
			break;
		}
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();

		lBetNum.text = betNumber.ToString();
		lWinNum.text = winNumber.ToString();
		// Returns the amount actually credited, which the callers store back into their
		// controller.
		return winNumber;
	}

	//赢了/输了的声音
	protected static void PlayResultSound(bool win)
	{
		AudioController.GetInstance().PlaySound(win ? AudioName.win : AudioName.lose, 1.0f);
	}
}
