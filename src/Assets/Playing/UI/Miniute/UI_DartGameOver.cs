/*
 * The result panel shown after a dart game. Show pays out the winnings in the bet currency, fills
 * in the bet, win and title labels, and updates daily-mission, achievement and mission counters.
 * It may also schedule a free-reward prompt and a full-screen ad. The outcome is read from static
 * DartCtrl fields: betNumber, winNumber, currentRound, GiveUp and currentScoreState. Leave hands
 * control back to GameCtrl. Retry returns UI_Dart to the entry panel before asking GameCtrl to
 * retry. Each click first sets the time scale back to 1, since UI_Dart sets it to 0 when it opens
 * this panel.
 */
using UnityEngine;
using System.Collections;

public class UI_DartGameOver : MonoBehaviour
{
	public UI_AnimationCtrl	uiAnimationCtrl;
	private UI_Dart			uiDart;
	
	public UIButton	buttonLeave;						// leave the game
	public UIButton	buttonRetry;						// play the game again
	public UILabel	lBetNum;
	public UISprite	sBetType;
	public UILabel	lWinNum;
	public UISprite	sWinType;
	public UILabel	lTitle;
	public UILabel lDescribe;
	/// <summary>
	/// Tracks the state set by EnableButtons and DisableButtons.
	/// </summary>
	private bool buttonEnable = true;
	
	/// <summary>
	/// Shared by both coroutines; each one resets it when it starts.
	/// </summary>
	float startTime;
	
	/// <summary>
	/// A static counter, so it persists across panel instances. It is reset to 0 only when an ad is
	/// actually shown. With the threshold at 1, every Show qualifies once CanShowFullScreen is
	/// true.
	/// </summary>
	public static int MiniGameFinishedTimesForAds=0;
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get(buttonLeave.gameObject).onClick=ButtonOnClicked;
		UIEventListener.Get(buttonRetry.gameObject).onClick=ButtonOnClicked;
	}
	
	// Update is called once per frame
	void Update () {
		// Escape closes a small full-screen ad that is showing, whatever the button state.
		if(Input.GetKeyDown(KeyCode.Escape) && AndroidUnityInteract.isFullScreenSmallShowing())
		{
			AndroidUnityInteract.hideFullScreenSmall();
		}
		if(!buttonEnable){
			return;
		}
	}
	
	public void Show(UI_Dart _uiSP, UIWindows whichCallMe)
	{
		uiDart = _uiSP;
		this.gameObject.SetActiveRecursively(true);

		// UpdateState runs before CheckMission because it may raise DartCtrl.winNumber by the gold
		// bonus. CheckMission then reports that raised amount.
		UpdateState();
		EnableButtons();
		CheckMission();
		
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, new UI_AnimationCtrl.AnimationOutFinishListener(AnimationOutFinished));
		
		// 低端机
		if(GameSystemSetting.IsVeryBadPhone())
		{
			// Only on very low-end phones: the free-reward check is queued if server time is ready
			// and the last reward day differs from today, or if fewer than 2 free rewards have
			// been given.
			if((MathfVec.ServeTimeReady() && GameDataSave.LastFreeRewardDay!=MathfVec.GetServeDayTime()) || GameDataSave.FreeRewardTimes<2)
			{
				StartCoroutine(WaitingToFreeReward());
			}
		}
		
		MiniGameFinishedTimesForAds++;
		if(MiniGameFinishedTimesForAds >= 1 && AndroidUnityInteract.CanShowFullScreen())
		{
			StartCoroutine(WaitingToShowAds());
		}
	}
	
	IEnumerator WaitingToFreeReward()
	{
		// Real time is used because the time scale is 0 while this panel is open. After 1 s the
		// prompt opens only if Gold is 100 or less.
		startTime=Time.realtimeSinceStartup;
		while(true)
		{
			if(Time.realtimeSinceStartup-startTime<1.0f)
			{
				yield return null;
			}
			else
			{
				if(GameDataSave.Gold<=100)
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_FreeReward_Show, null);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// enforce skips the out-animation and deactivates the panel immediately.
	/// </summary>
	public void Hide(bool enforce)
	{
		if(enforce){
			AnimationOutFinished();
		}else{
			uiAnimationCtrl.Hide();
		}
	}
	
	public void AnimationOutFinished()
	{
		this.gameObject.SetActiveRecursively(false);
	}
	
	public void EnableButtons()
	{
		buttonEnable = true;
		buttonLeave.isEnabled = true;
		buttonRetry.isEnabled = true;
	}
	
	public void DisableButtons()
	{
		buttonEnable=false;
		buttonLeave.isEnabled = false;
		buttonRetry.isEnabled = false;
	}
	
	IEnumerator WaitingToShowAds()
	{
		startTime=Time.realtimeSinceStartup;
		while(true)
		{
			// Waits 0.1 s of real time. The counter is cleared before the ad is requested.
			if(Time.realtimeSinceStartup-startTime<0.1f)
			{
				yield return null;
			}
			else
			{
				MiniGameFinishedTimesForAds = 0;
				AndroidUnityInteract.showFullScreenSmall();
				break;
			}
		}
	}

	public void KeyEscapeClicked()
	{
	}
	
	void ButtonOnClicked(GameObject button)
	{
		// The time scale is restored for every click, before the button is identified.
		GameCtrl.SetTimeScale(1.0f);
		if (button == buttonLeave.gameObject)
		{
			// play sound
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
			
			GameCtrl.GetInstance().DartGameOverLeave();
		}	
		else if (button == buttonRetry.gameObject)
		{
			// play sound
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
			
			// hide
			Hide(false);
			
			// for dart
			uiDart.SetCurrentWindow(DartWindows.Ready2Enter,
				UIWindows.DartUI);
			
			// At this point the entry panel has already been re-shown, so its bet is back at
			// initBet for the next game.
			GameCtrl.GetInstance().DartGameOverRetry();
		}
	}
	
	void CheckMission()
	{
		// Daily-mission and achievement counts advance only for a game that was not given up.
		// finish_dart_in_2_round counts rounds 1 and 2, for example a finish in round 2 but not
		// round 3.
		if (DartCtrl.GiveUp == false)
		{
			DailyMissionLoader.GetDailyMissionRealtimeData().hasPlayDart ++;
			UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
			AchievementLoader.GetAchievementRealtimeData().play_dart_num++;
			if(DartCtrl.currentRound<=2){
				AchievementLoader.GetAchievementRealtimeData().finish_dart_in_2_round++;
			}
		}
		AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.dart_game_result,DartCtrl.currentRound);
		
		// Win gold and finished round are recorded even for a given-up game.
		if (MissionCtrl.GetInstance() != null)
		{
			MissionCtrl.GetInstance().m_dMissionSpecialData.AddWinGoldNumber(DartCtrl.winNumber);
			MissionCtrl.GetInstance().m_dMissionSpecialData.AddFinishRound(DartCtrl.currentRound, true);
		}
		// DartFinishMinRound is assigned the current round directly. The win message is sent only
		// for a completed game while GameCtrl exists.
		if (DartCtrl.GiveUp == false && GameCtrl.GetInstance() != null)
		{
			if (MissionCtrl.GetInstance() != null)
				MissionCtrl.GetInstance().m_dMissionData.DartFinishMinRound = DartCtrl.currentRound;
			
			MessageDispatcher.Instance.DispatchMsg(
				-1,
				GameCtrl.GetInstance().m_MissionEntity.ID(),
				FSMMessageType.Mission_SmallGameWin,
				MiniGameType.Dart);
		}	
	}

	void UpdateState()
	{
		// give gold or gem
		switch(uiDart.GetBetType())
		{
		case PriceType.Gem:
			sBetType.spriteName=MyString.CommonGemName;
			sWinType.spriteName=MyString.CommonGemName;
			break;
		case PriceType.Gold:
			sBetType.spriteName=MyString.CommonGoldName;
			sWinType.spriteName=MyString.CommonGoldName;
			break;
		}
		
		// The label sprites come from uiDart, but the payout currency comes from UI_Manage's
		// uiDartCreator.
		switch(UI_Manage.GetInstance().uiDartCreator.GetBetType())
		{
		case PriceType.Gem:
			GameDataSave.AddGem(DartCtrl.winNumber);
			break;
		case PriceType.Gold:
			if (GameCtrl.GetInstance() != null)
			{
				float moreGold = GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.GetMoreGold;
				if (moreGold > float.Epsilon)
				{
					// Gold only. Example: a bonus of 0.2 on a win of 150 adds (int)30, giving 180.
					// The result is written back to DartCtrl.winNumber, so the labels and later
					// mission counts use 180.
					DartCtrl.winNumber += (int)(moreGold * DartCtrl.winNumber);
				}
			}
			
			GameDataSave.AddGold(DartCtrl.winNumber);
			break;
		}
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();

		// set window state
		lBetNum.text=DartCtrl.betNumber.ToString();
		lWinNum.text=DartCtrl.winNumber.ToString();
		
		// A break-even result, where win equals bet, plays the win sound.
		if (DartCtrl.winNumber >= DartCtrl.betNumber)
		{
			AudioController.GetInstance().PlaySound(AudioName.win, 1.0f);
		}
		else
		{
			AudioController.GetInstance().PlaySound(AudioName.lose, 1.0f);
		}
		
		// game over				
		
		if(DartCtrl.GiveUp == true)
		{
			lTitle.text="游戏结束";
			lDescribe.text="你放弃了游戏! 这是你的奖励!";
		}
		else
		{
			// Two-player titles depend on which side finished. Red gets the player-1 texts, blue
			// the player-2 texts, and any other state uses the single-player texts.
			if(DartCtrl.IsDoublePlayer()==false)
			{
				lTitle.text="飞镖";
				lDescribe.text="你在第"+((uint)DartCtrl.currentRound).ToString()+"轮完成! 这是你的奖励!";
			}
			else
			{
				switch(DartCtrl.currentScoreState)
				{
				case DartScoreState.red_Game_Finish:
					lTitle.text="1号胜出";
					lDescribe.text="1号在第"+((int)DartCtrl.currentRound).ToString()+"轮完成! 这是你的奖励!";
					break;
				case DartScoreState.blue_Game_Finish:
					lTitle.text="2号胜出";
					lDescribe.text="2号在第"+((int)DartCtrl.currentRound).ToString()+"轮完成! 这是你的奖励!";
					break;
				default:
					lTitle.text="飞镖";
					lDescribe.text="你在第"+((int)DartCtrl.currentRound).ToString()+"轮完成! 这是你的奖励!";
					break;
				}
			}
		}
	}
}
