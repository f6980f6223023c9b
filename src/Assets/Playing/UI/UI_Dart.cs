/*
 * The container and state switch for the dart mini-game UI. It holds the entry, shooting and
 * game-over panels plus the floating hint labels. Show freezes time, stores a UIDartPara and calls
 * SetCurrentWindow, which deactivates every child and shows only the chosen panel. The panels call
 * back into it to open the store, toggle buttons and read bet data. Hide restores the time scale,
 * pops the Escape listener and closes panels according to the current state. Static DartCtrl
 * fields drive the round and score hints.
 */
using UnityEngine;

/// <summary>
/// The parameter passed to Show: which panel to display and which window opened the game.
/// </summary>
public class UIDartPara
{
	public DartWindows showWhich;
	public UIWindows 		whichCallMe;
	
	public UIDartPara(){}
	public UIDartPara(DartWindows _windows, UIWindows _whichCall)
	{
		showWhich=_windows;
		whichCallMe=_whichCall;
	}
}

public class UI_Dart : MonoInstance<UI_Dart>, UIBase
{
	public UI_DartEnter uiDartEnter;
	public UI_DartShooting uiDartShooting;
	public UI_DartGameOver uiDartGameOver;
	
	public UI_WordsHintAlpha uiRounding;
	public UI_WordsHintAlpha uiCurrentScore;
	public UI_WordsHintAlpha uiRoundScore;
	public UI_ForCameraRotate uiForDrag;
	private bool hasSetScale;
	
	[HideInInspector]
	public UIDartPara uiPara=new UIDartPara();
	
	/// <summary>
	/// Escape goes only to the current panel, and only while the container is active.
	/// </summary>
	public void KeyEscapeClicked()
	{
		if(this.gameObject.active)
		{
			switch (uiPara.showWhich)
			{
			case DartWindows.Ready2Enter:
				uiDartEnter.KeyEscapeClicked();
				break;
			case DartWindows.Shooting:
				uiDartShooting.KeyEscapeClicked();
				break;
			case DartWindows.GameOver:
				uiDartGameOver.KeyEscapeClicked();
				break;
			}
		}
	}
	
	public void SetCurrentWindow(DartWindows window, UIWindows whichCallMe)
	{
		// set variables
		uiPara.showWhich=window;
		uiPara.whichCallMe=whichCallMe;
		
		// reset
		this.gameObject.SetActiveRecursively(false);
		// All child panels are switched off while the container stays on; each panel's Show
		// reactivates itself.
		this.gameObject.active = true;
		
		switch(uiPara.showWhich)
		{
		case DartWindows.Ready2Enter:
			// The coin and gem bar appears only with the entry panel. Its add buttons route to
			// CommonButtonClicked.
			UI_Manage.GetInstance().uiCommon.Show(UICommonType.Coin_Gem, 
				new UI_Common_BackMoneyBlood.ButtonClickLisener(CommonButtonClicked)
				);
			uiDartEnter.Show(this);
			break;
		case DartWindows.Shooting:
			// Full-screen drag and press input is routed to the shooting panel.
			uiForDrag.SetDragDelegegate(CameraDragArea.Fullscreen, new DragWidget.OnDragDelegate(uiDartShooting.OnDrag));
			uiForDrag.SetPressDelegegate(CameraDragArea.Fullscreen, new DragWidget.OnPressDelegate(uiDartShooting.OnPress));
			// initialize or update
			uiDartShooting.Show(this);
			break;
		case DartWindows.GameOver:
			// Time is frozen for the result screen; UI_DartGameOver restores it on any click.
			GameCtrl.SetTimeScale(0.0f);
			
			// initialize or update
			uiDartGameOver.Show(this, uiPara.whichCallMe);
			break;
		}
	}

	public void Show(object param)
	{
		if(!hasSetScale){
			this.transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		GameCtrl.SetTimeScale(0.0f);
		
		// set variables
		uiPara=(UIDartPara)param;
		
		// reset
		this.gameObject.SetActiveRecursively(false);
		this.gameObject.active = true;
		
		// hide other windows
		SetCurrentWindow(uiPara.showWhich, uiPara.whichCallMe);
		
		// Pushed after the panel is shown; Hide pops the matching listener.
		UI_Manage.GetInstance().PushInputEscapeLisener(new UI_Manage.InputEscapeLisener(KeyEscapeClicked));
	}
		
	public void Hide(object param)
	{
		// hide self
		GameCtrl.SetTimeScale(1.0f);
		UI_Manage.GetInstance().PopInputEscapeLisener(new UI_Manage.InputEscapeLisener(KeyEscapeClicked));
		// In the Ready2Enter and GameOver states, the panel for that state animates out, or the
		// whole container is deactivated if it is already off, and the other panels are closed. In
		// the Shooting state everything is switched off at once.
		switch(uiPara.showWhich)
		{
		case DartWindows.Ready2Enter:
			if (this.uiDartEnter.gameObject.active)
			{
				this.uiDartEnter.Hide(null);
			}
			else
			{
				this.gameObject.SetActiveRecursively(false);
			}
			if (this.uiDartGameOver.gameObject.active)
			{
				this.uiDartGameOver.Hide(true);
			}
			if (this.uiDartShooting.gameObject.active)
			{
				this.uiDartShooting.Hide();
			}
			break;
		case DartWindows.Shooting:
			this.gameObject.SetActiveRecursively(false);
			break;
		case DartWindows.GameOver:
			if (this.uiDartGameOver.gameObject.active)
			{
				this.uiDartGameOver.Hide(false);
			}
			else
			{
				this.gameObject.SetActiveRecursively(false);
			}
			if (this.uiDartEnter.gameObject.active)
			{
				this.uiDartEnter.Hide(true);
			}
			if (this.uiDartShooting.gameObject.active)
			{
				this.uiDartShooting.Hide();
			}
			break;
		}
	}
	
	public void EnableButtons()
	{
		uiDartEnter.EnableButtons();
		uiDartShooting.EnableButtons();
		uiDartGameOver.EnableButtons();
	}
	
	public void DisableButtons()
	{
		uiDartEnter.DisableButtons();
		uiDartShooting.DisableButtons();
		uiDartGameOver.DisableButtons();
	}
	
	public void CommonButtonClicked(UICommonButtons button)
	{
		switch(button){
			case UICommonButtons.GemAdd:
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show,
			                                      new StoreParam(PriceType.Gem, UIWindows.DartUI));
			break;
			case UICommonButtons.GoldAdd:
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show,
			                                      new StoreParam(PriceType.Gold, UIWindows.DartUI));
			break;
		}
	}

	/// <summary>
	/// These read the entry panel's fields, so during shooting and game over they still report the
	/// last entry choices.
	/// </summary>
	public PriceType GetBetType()
	{
		return uiDartEnter.GetBetType();
	}

	public int GetBetNumber()
	{
		return uiDartEnter.GetBetNumber();
	}
	
	public int GetPlayerNumber()
	{
		return uiDartEnter.GetPlayerNumber();
	}
	
	public void ShowShootingRound()
	{
		string room="第"+((int)DartCtrl.currentRound).ToString()+"轮";
		uiRounding.PlayAppearAni(room,1.0f);
	}
	
	public void ShowCurrentScore()
	{
		string score=string.Empty;
		// Bust states show the bust text. Otherwise a score of 0 or less shows the miss text, and
		// anything else shows the number.
		switch(DartCtrl.currentScoreState)
		{
		case DartScoreState.red_Bust_Finish:
		case DartScoreState.blue_Bust_Finish:
			score="爆";
			break;
		default: 
			if(DartCtrl.CurrentScore<=0)
				score="失误";
			else
				score=DartCtrl.CurrentScore.ToString();
			break;
		}
		
		// Projects the dart's hit point to the screen through the dart camera and lifts it by 8%
		// of screen height. Example: a 1080 px screen gives 86.4 px. The point is then mapped into
		// the UI camera's world space, with z cleared first.
		Vector3 pos=DartPosCtrl.GetInstance().CamDart.WorldToScreenPoint(DartCtrl.shootTarget);
		pos.z=0;
		pos.y+=0.08f*Screen.height;
		uiCurrentScore.transform.position=UI_Manage.GetInstance().uiCamera.ScreenToWorldPoint(pos);
		uiCurrentScore.PlayAppearAni(score,0.5f);
	}
	
	public void UpdateShootingState()
	{
		uiDartShooting.UpdateState();
	}
	
	public void ShowRoundScore()
	{
		string score=string.Empty;
		switch(DartCtrl.currentScoreState)
		{
		case DartScoreState.red_Bust_Finish:
		case DartScoreState.blue_Bust_Finish:
			score="爆";
			break;
		default: 
			// The round hint shows the current team's total, unless the state is a bust.
			score=DartCtrl.GetCurrentTeamSumScore().ToString();
			break;
		}
		uiRoundScore.PlayAppearAni(score,1.0f);
	}
}
