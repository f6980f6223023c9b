/*
 * Drives the main menu: all seven buttons share one click handler, the panel shows and hides
 * through an animation, and Update runs a small startup state machine. On the first menu start of
 * a run, the menu waits out the fake loading screen. It may then show a small full-screen ad, and
 * once that closes, at most one of the seven-day bonus or the special offer. Static flags limit
 * the ad and the popup to one showing per run, even if the menu object is rebuilt. Show refreshes
 * badge points and button visibility, and Hide hands off to the animation, whose finish callback
 * deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class UI_MainMenu : MonoInstance<UI_MainMenu>,UIBase {
	/// <summary>
	/// These are the startup states that Update steps through. Only ShowingFakeLoading and
	/// ShowingFullScreen have cases there, so the other states leave the menu idle.
	/// </summary>
	enum MainMenuStates
	{
		ShowingFakeLoading = 0,
		Null,
		ShowingFullScreen,
		ShowingSevenDaily,
		ShowingSpecialOffer,
	}
	
	public enum UIMianMenuTutorialStep{
		Setp_ClickStart = 0,
		Finish,
	}
	
	public UI_AnimationCtrl uiAnimationCtrl;
	public UI_LogoScroll uiLogoScroll;
	public UIButton buttonSetting;
	public UIButton buttonDailyBonus;
	public UIButton buttonSpecialOffer;
	public UIButton buttonStart;
	public UIButton buttonMoreGame;
	public UIButton buttonAchievement;
	public UIButton buttonStore;
	
	public GameObject MoregamePoint;
	public GameObject AchievementPoint;
	public GameObject SevenBonusPoint;
	
	
	/// <summary>
	/// These flags are static so they survive the menu being destroyed and rebuilt; each is cleared
	/// after its first use in Update.
	/// </summary>
	static bool ShouldShowBigAds = true;
	static bool ShouldShowDailyBonues = true;
	
	/// <summary>
	/// Static, so only the first Start of the run enters the fake-loading state.
	/// </summary>
	static bool FirstLoadingGame = true;
	
	MainMenuStates curState = MainMenuStates.Null;
	private bool hasSetScale = false;
	/// <summary>
	/// Timer used to check every 0.4 whether the full-screen ad has closed.
	/// </summary>
	FlexibleRealTimeRegulator m_tTimeRegulator = new FlexibleRealTimeRegulator();
	public GameObject objectButtoNStart;
	/// <summary>
	/// Starts at -1 so the first click always passes the 0.1 debounce in ButtonOnClicked.
	/// </summary>
	float LastButtonClickedTime = -1;
	void Start () {
		UIEventListener.Get(buttonSetting.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonDailyBonus.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonSpecialOffer.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonStart.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonMoreGame.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonAchievement.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonStore.gameObject).onClick = ButtonOnClicked;
		// On a run before the tutorial, the start button is highlighted and the entry event is
		// logged.
		if(!GameDataSave.HasPlayedTutorial) {
			SetTutorialStep(UIMianMenuTutorialStep.Setp_ClickStart);
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_1_enter_game,1);
		}		
	
		curState = MainMenuStates.Null;
		if(FirstLoadingGame) {
			curState = MainMenuStates.ShowingFakeLoading;
		}
		FirstLoadingGame = false;
		
		// Server time is requested early so the daily-bonus checks can succeed later.
		if(!MathfVec.ServeTimeReady()) {
			AndroidUnityInteract.ResetServeTime();
		}
	}
	
	// Update is called once per frame
	void Update () {
		switch(curState) {
		case MainMenuStates.ShowingFakeLoading:
			// The state stays in fake loading until the run time reaches 5; after that the music
			// starts and the loader closes.
			if(AndroidUnityInteract.GetCurrentRunTime() < 5) {
				
			}
			else {
				AudioController.GetInstance().PlaySound(AudioName.music_main,1);
				// The coroutine disables the loader one frame later.
				StartCoroutine(CloseFakingLoading());
				curState = MainMenuStates.Null;
				// The ad is shown only to players who finished the tutorial. The flag is cleared
				// either way, so it is never offered again this run.
				if(ShouldShowBigAds) {
					if(GameDataSave.HasPlayedTutorial) {
						AndroidUnityInteract.showFullScreenSmall();
						curState = MainMenuStates.ShowingFullScreen;
						m_tTimeRegulator.ResetPeriodTime(0.4f);
					}
					ShouldShowBigAds = false;
				}
			}
			break;
		case MainMenuStates.ShowingFullScreen:
			// If the timer ends while the ad is still up, the regulator is re-armed and checked
			// again; once the ad is gone, one popup is chosen.
			if(m_tTimeRegulator.IsTimeEnd() ) {
				if(AndroidUnityInteract.isFullScreenSmallShowing()) {
					m_tTimeRegulator.ReEnableRegulator();
				}
				else {
					// The daily bonus comes first. The special offer is shown only if it was not
					// already shown on today's local day, and CheckSpecialOffer also updates the
					// offer button.
					if(ShouldShowDailyBonues && CanRewardDailyBonus()) {
						UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_SevenDaily_Show,UIWindows.MainMenu);
						curState = MainMenuStates.ShowingSevenDaily;
					}
					else if(ShouldShowDailyBonues && GameDataSave.LTO_ShowDay != MathfVec.GetNativeDayTime() && CheckSpecialOffer()) {
						GameDataSave.LTO_ShowDay = MathfVec.GetNativeDayTime();
						AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.LTO_show,1);			
						
						UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_SpecialOffer_Show,UIWindows.MainMenu);
						curState = MainMenuStates.ShowingSpecialOffer;
					}
					// Cleared even when neither popup was shown, so later ticks in this state do
					// nothing.
					ShouldShowDailyBonues = false;
				}
			}
			break;
		}
	}
	
	bool CanRewardDailyBonus() {
		// True only when server time is known and the bonus was not already claimed on the current
		// server day.
		return MathfVec.ServeTimeReady() && ! (GameDataSave.DailuBonusRewardDay == MathfVec.GetServeDayTime() );
	}
	
	
	public void Show(object param) {
		// The scale is reset to one on the first Show only.
		if(!hasSetScale) {
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		gameObject.SetActiveRecursively(true);
		
		// This must run after activation, because CheckSpecialOffer returns early on an inactive
		// object.
		CheckSpecialOffer();
		CheckMoreGames();
		UpdateAchievementPoint();
		UpdateSevenBonusPoint();
		// The hide animation later calls AnimationOutFinished through this listener.
		uiAnimationCtrl.Show(UIAnimationType.Alpha,null,new UI_AnimationCtrl.AnimationOutFinishListener(AnimationOutFinished));
		uiLogoScroll.ResetScrolling();
		EnableButtons();
		// Paired with the pop in Hide; both use the same delegate.
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		
		// This runs after CheckSpecialOffer, so when the flag is off these buttons stay hidden
		// whatever the offer state.
		if(!AMenu.off_ctr){
			buttonSpecialOffer.gameObject.SetActive(false);
			buttonMoreGame.gameObject.SetActive(false);
		}
		
	}
	
	public void Hide(object param) {
		DisableButtons();
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Hide(false);
	}
	
	public void AnimationOutFinished() {
		// Leaving the menu before the tutorial is done removes the start-button highlight.
		if(!GameDataSave.HasPlayedTutorial) {
			SetTutorialStep(UIMianMenuTutorialStep.Finish);
		}
		gameObject.SetActiveRecursively(false);
	}
	
	
	public void EnableButtons() {
		buttonSetting.isEnabled = true;
		buttonDailyBonus.isEnabled = true;
		buttonSpecialOffer.isEnabled = true;
		buttonStart.isEnabled = true;
		buttonMoreGame.isEnabled = true;
		buttonAchievement.isEnabled = true;
		buttonStore.isEnabled = true;
	}
	public void DisableButtons() {
		buttonSetting.isEnabled = false;
		buttonDailyBonus.isEnabled = false;
		buttonSpecialOffer.isEnabled = false;
		buttonStart.isEnabled = false;
		buttonMoreGame.isEnabled = false;
		buttonAchievement.isEnabled = false;
		buttonStore.isEnabled = false;
	}
	
	public void KeyEscapeClicked() {
		if(this.gameObject.active) {
			// Escape opens the exit dialog, except while the ad is visible or the fake loader
			// runs; in those cases it only hides the ad.
			if(!AndroidUnityInteract.isFullScreenSmallShowing() && curState != MainMenuStates.ShowingFakeLoading)
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Exit_Show,UIWindows.MainMenu);
			else
				AndroidUnityInteract.hideFullScreenSmall();
		}
	}
	
	void ButtonOnClicked(GameObject button) {
		// Clicks are debounced on real time. For clicks at 3.00 and 3.05 the gap is 0.05 < 0.1, so
		// the second is dropped and the stored time stays 3.00.
		if(Time.realtimeSinceStartup - LastButtonClickedTime < 0.1f)
			return;
		LastButtonClickedTime = Time.realtimeSinceStartup;
		
		
		if(button == buttonSetting.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Setting_Show,UIWindows.MainMenu);
		}
		else if(button == buttonDailyBonus.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			// Without server time the bonus window cannot open. A new time request is made
			// instead, and a hint shows for 2.5.
			if(MathfVec.ServeTimeReady())
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_SevenDaily_Show,UIWindows.MainMenu);
			else {
				AndroidUnityInteract.ResetServeTime();
				UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NeedNetwork,2.5f);
			}
		}
		else if(button == buttonSpecialOffer.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.LTO_show,1);			
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_SpecialOffer_Show,UIWindows.MainMenu);
		}
		else if(button == buttonStart.gameObject) {
			ButtonStartClicked();
		}
		else if(button == buttonMoreGame.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			// The badge is cleared once and the click is saved, so CheckMoreGames keeps it hidden
			// afterwards.
			if(MoregamePoint.active) {
				MoregamePoint.SetActiveRecursively(false);
				GameDataSave.ClickedMoregames = true;
			}
			
			AndroidUnityInteract.showMoreGames();
		}
		else if(button == buttonAchievement.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Achievement_Show,UIWindows.MainMenu);
		}
		else if(button == buttonStore.gameObject) {
			// Very weak devices get a hint instead of the shop. Otherwise the menu is hidden
			// before the shop opens.
			if(GameSystemSetting.IsVeryBadPhone()) {
				UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
			}
			else {
				AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MainMenu_Hide);
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show,new ShopParam(ShopWindow.Clothes,UIWindows.MainMenu));
			}
		}
	}
	
	/// <summary>
	/// Gem and gold open the store for that currency. Blood opens the supplies shop, with the same
	/// weak-device guard as the store button.
	/// </summary>
	void CommonButtonClicked(UICommonButtons button) {
		switch(button) {
		case UICommonButtons.GemAdd:
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show,new StoreParam(PriceType.Gem,UIWindows.MainMenu));
			break;
		case UICommonButtons.GoldAdd:
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show,new StoreParam(PriceType.Gold,UIWindows.MainMenu));
			break;
		case UICommonButtons.BloodAdd:
			if(GameSystemSetting.IsVeryBadPhone()) {
				UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
			}
			else {
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MainMenu_Hide);
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show,new ShopParam(ShopWindow.Supplies,UIWindows.MainMenu));
			}
			break;
		}
	}
	public void ButtonStartClicked() {
		// If the saved scene still needs downloading, the download window opens. Otherwise the
		// game is unpaused, the menu hidden and the loading overlay shown before the scene loads.
		GameScenes scene = GameSceneCtrl.GetSceneFromID(GameDataSave.CurrentSceneID);
		if(GameSceneDownload.NeedDownloadScene(scene)) {
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Downloading_Show,
				new UIDownloadPara(scene,SceneState.ForFighting,DownloadingCall.MainMenu));
		}
		else {
			if(!GameDataSave.HasPlayedTutorial) {
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_2_press_start,1);			
			}
			GameCtrl.SetTimeScale(1);
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MainMenu_Hide);
			UI_Manage.GetInstance().uiCommon.Show(UICommonType.Loading);
			
			// Weak devices load the Bar scene instead, with NoviceVillage recorded as the last
			// fighting scene.
			if(GameSystemSetting.IsVeryBadPhone()) {
				GameSceneCtrl.lastFightingScene = GameScenes.NoviceVillage;
				GameSceneCtrl.LoadingScene(GameScenes.Bar,SceneState.ForFighting);
			}
			else {
				GameSceneCtrl.LoadingScene(scene,SceneState.ForFighting);
			}
		}
	}

	
	public bool CheckSpecialOffer() {
		// While the menu is inactive, this returns false without touching the button. Otherwise
		// the button's visibility follows offer availability and the same result is returned to
		// Update.
		if(!this.gameObject.active)
			return false;
		if(LimitedOfferLoader.CanShowSpecialOffer()) {
			buttonSpecialOffer.gameObject.SetActiveRecursively(true);
			return true;
		}
		else {
			buttonSpecialOffer.gameObject.SetActiveRecursively(false);
			return false;
		}
	}
	
	public void CheckMoreGames() {
		// This only ever hides the badge: after a click, before the tutorial, or with no network.
		// It never turns the badge on.
		if(GameDataSave.ClickedMoregames) {
			MoregamePoint.SetActiveRecursively(false);
		}
		else if(!GameDataSave.HasPlayedTutorial) {
			MoregamePoint.SetActiveRecursively(false);
		}
		else if(Application.internetReachability == NetworkReachability.NotReachable) {
			MoregamePoint.SetActiveRecursively(false);
		}
	}
	
	public void SetTutorialStep(UIMianMenuTutorialStep tutorialStep) {
		switch(tutorialStep) {
		case UIMianMenuTutorialStep.Setp_ClickStart:
			UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MainMenuStart);
			// Giving the start button its own panel at depth 22 draws it apart from the menu
			// panel. Both panels are marked dirty and the button is toggled off and on so its
			// widgets re-register.
			UIPanel ButtonStartPanel = objectButtoNStart.gameObject.AddComponent<UIPanel>();
			ButtonStartPanel.depth = 22;
			ButtonStartPanel.SetDirty();
			gameObject.GetComponent<UIPanel>().SetDirty();
			objectButtoNStart.SetActiveRecursively(false);
			objectButtoNStart.SetActiveRecursively(true);
			break;
		case UIMianMenuTutorialStep.Finish:
			UI_Manage.GetInstance().uiCommon.uiTutorial.Hide();
			// Finish removes that extra panel so the button draws with the menu panel again.
			UIPanel panel = objectButtoNStart.GetComponent<UIPanel>();
			GameObject.Destroy(panel);
			gameObject.GetComponent<UIPanel>().SetDirty();
			objectButtoNStart.SetActiveRecursively(false);
			objectButtoNStart.SetActiveRecursively(true);
			break;
		}
	}
	
	IEnumerator CloseFakingLoading() {
		// Waits one frame before disabling the loader.
		yield return null;
		AndroidUnityInteract.disableFakeLoading();
	}
	
	public void UpdateAchievementPoint() {
		// Skipped while the achievement button is hidden.
		if(!buttonAchievement.gameObject.active) {
			return;
		}
		AchievementPoint.SetActiveRecursively(AchievementLoader.GetCanReward());
	}
	
	public void UpdateSevenBonusPoint() {
		if(!buttonDailyBonus.gameObject.active) {
			return;
		}
		// The badge shows only when a bonus can be claimed and the tutorial is finished.
		SevenBonusPoint.SetActiveRecursively(CanRewardDailyBonus() && GameDataSave.HasPlayedTutorial);
	}
}
