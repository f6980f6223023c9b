/*
 * Hosts the shooting-practice UI as one object with three child windows: bet entry, shooting and
 * game over. It routes to whichever window UISpPara.showWhich names. Show and SetCurrentWindow
 * switch the whole hierarchy off, turn only the root back on, and then show the chosen child, so
 * at most one child window is visible. The shooting window also gets the full-screen drag area
 * wired to its OnPress and OnDrag. Esc is pushed to UI_Manage on Show, popped on Hide, and
 * forwarded to the current child. Round, hit and bet members are thin pass-throughs for game code.
 */
using UnityEngine;

//射击练习界面的子窗口
public enum ShootPracticeWindows
{
	Ready2Enter,
	Shooting,
	GameOver,
}

/// <summary>
/// Names the child window to open and the UI window that opened this one; whichCallMe is later
/// handed to StoreParam when a coin or gem add button is pressed.
/// </summary>
public class UISpPara
{
	public ShootPracticeWindows showWhich;
	public UIWindows whichCallMe;

	public UISpPara() { }
	public UISpPara(ShootPracticeWindows _windows, UIWindows _whichCall)
	{
		showWhich = _windows;
		whichCallMe = _whichCall;
	}
}

//射击练习界面: 下注进入, 射击中, 游戏结束
public class UI_ShootPractice : MonoInstance<UI_ShootPractice>, UIBase
{
	public UI_ShootPracticeEnter uiSpReady;
	public UI_ShootPracticeShooting uiSpShooting;
	public UI_ShootPracticeGameOver uiSpGameOver;

	public UI_WordsHintAlpha uiRounding;		//"第N轮"
	public UI_WordsHintAlpha uiHitResult;		//打中/没打中
	public UI_ForCameraRotate uiForDrag;		//全屏点击开枪

	[HideInInspector]
	public UISpPara uiPara = new UISpPara();

	private bool hasSetScale = false;

	public void Show(object param)
	{
		// The local scale is forced to one only on the first Show.
		if (!hasSetScale)
		{
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		GameCtrl.SetTimeScale(0);
		// param must be a UISpPara: another type throws InvalidCastException, and null leaves
		// uiPara null, so the next line throws.
		uiPara = (UISpPara)param;
		// Switching the hierarchy off and then setting only the root active leaves every child off
		// until SetCurrentWindow shows one.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		SetCurrentWindow(uiPara.showWhich, uiPara.whichCallMe);

		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
	}

	public void SetCurrentWindow(ShootPracticeWindows window, UIWindows whichCallMe)
	{
		uiPara.showWhich = window;
		uiPara.whichCallMe = whichCallMe;

		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		switch (uiPara.showWhich)
		{
		case ShootPracticeWindows.Ready2Enter:
			// The coin/gem bar is shown only for the entry window, where the player picks and pays
			// a bet.
			UI_Manage.GetInstance().uiCommon.Show(UICommonType.Coin_Gem, CommonButtonClicked);
			uiSpReady.Show(this);
			break;
		case ShootPracticeWindows.Shooting:
			uiForDrag.Show(CameraDragArea.Fullscreen);
			// Both press and drag go to uiSpShooting, which copies the touch position and press
			// state into InputPool.
			uiForDrag.SetPressDelegegate(CameraDragArea.Fullscreen, new DragWidget.OnPressDelegate(uiSpShooting.OnPress));
			uiForDrag.SetDragDelegegate(CameraDragArea.Fullscreen, new DragWidget.OnDragDelegate(uiSpShooting.OnDrag));
			uiSpShooting.Show(this);
			break;
		case ShootPracticeWindows.GameOver:
			uiSpGameOver.Show(this);
			break;
		}
	}

	public void Hide(object param)
	{
		// Sets time scale 1 no matter what it was before Show.
		GameCtrl.SetTimeScale(1);
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);

		// In the entry and game-over cases, the current popup is closed if it is active, otherwise
		// the whole hierarchy is switched off. Any other active child is closed at once. Only the
		// entry popup in the Ready2Enter case closes with its animation.
		switch (uiPara.showWhich)
		{
		case ShootPracticeWindows.Ready2Enter:
			if (uiSpReady.gameObject.active)
				uiSpReady.Hide(false);
			else
				gameObject.SetActiveRecursively(false);
			if (uiSpGameOver.gameObject.active)
				uiSpGameOver.Hide(true);
			if (uiSpShooting.gameObject.active)
				uiSpShooting.Hide();
			break;
		case ShootPracticeWindows.Shooting:
			gameObject.SetActiveRecursively(false);
			break;
		case ShootPracticeWindows.GameOver:
			if (uiSpGameOver.gameObject.active)
				uiSpGameOver.Hide(true);
			else
				gameObject.SetActiveRecursively(false);
			if (uiSpReady.gameObject.active)
				uiSpReady.Hide(true);
			if (uiSpShooting.gameObject.active)
				uiSpShooting.Hide();
			break;
		}
	}

	public void EnableButtons()
	{
		uiSpReady.EnableButtons();
		uiSpShooting.EnableButtons();
		uiSpGameOver.EnableButtons();
	}

	public void DisableButtons()
	{
		uiSpReady.DisableButtons();
		uiSpShooting.DisableButtons();
		uiSpGameOver.DisableButtons();
	}

	public void KeyEscapeClicked()
	{
		// Esc does nothing while the root object is inactive.
		if (!gameObject.active)
			return;
		switch (uiPara.showWhich)
		{
		case ShootPracticeWindows.Ready2Enter:
			uiSpReady.KeyEscapeClicked();
			break;
		case ShootPracticeWindows.Shooting:
			uiSpShooting.KeyEscapeClicked();
			break;
		case ShootPracticeWindows.GameOver:
			uiSpGameOver.KeyEscapeClicked();
			break;
		}
	}

	public void CommonButtonClicked(UICommonButtons button)
	{
		switch (button)
		{
		case UICommonButtons.GemAdd:
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gem, uiPara.whichCallMe));
			break;
		case UICommonButtons.GoldAdd:
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gold, uiPara.whichCallMe));
			break;
		}
	}

	public PriceType GetBetType()
	{
		return uiSpReady.GetBetType();
	}

	public int GetBetNumber()
	{
		return uiSpReady.GetBetNumber();
	}

	public void ShowShootingRound()
	{
		uiRounding.PlayAppearAni("第" + ShootPracticeCtrl.currentRound.ToString() + "轮", 1.0f);
	}

	public void ShowHitSuccess()
	{
		// The hint shows the configured per-hit score, not the running total.
		uiHitResult.PlayAppearAni("+" + ShootPracticeCtrl.GetShootGameOriData().score.ToString(), 0.5f);
	}

	public void ShowHitMiss()
	{
		uiHitResult.PlayAppearAni("Miss", 0.5f);
	}

	public void UpdateShowingState()
	{
		// Refreshes only the shooting window's labels.
		uiSpShooting.UpdateState();
	}
}
