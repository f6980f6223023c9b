/*
 * Runs the mission-failed popup. The UI_MissionRelate parent calls Show with a window kind and
 * parameters. Show fills in the mission title and the two special-objective markers, decides
 * whether today's continue is free, pauses the game and registers an escape handler. When the
 * in-animation ends, AnimationInFinished uses shared failure counters to choose between a
 * full-screen ad, a special offer or a tutorial step. Every button click goes through one handler
 * that retries, continues, gives up, opens the shop or plays an ad. Hide undoes the pause and the
 * escape registration, and Update periodically refreshes the ad button's look.
 */
using UnityEngine;

public class UI_MissionFailed : MonoInstance<UI_MissionFailed>, UIBase
{
    public UI_AnimationCtrl uiAnimationCtrl;
    private UI_MissionRelate uiMissionRelate;

    public UIButton buttonRetry;
	public UIButton buttonContinue;
	public UIButton buttonGiveUp;
	public UIButton buttonRetry2;
    public UIButton buttonStore;
    public UILabel lMissionName;

    public GameObject objectRetry;
    public GameObject objectRetryContinue;

    public UIButton btUnityAds;
    public UISprite sUnityAds;

    public GameObject ExtraDescibe1;
    public GameObject ExtraDescibe2;
    public UISprite spriteExtra1;
    public UISprite spriteExtra2;
    public UILabel labelExtra1;
    public UILabel labelExtra2;
	
	public GameObject objectCost;
    public UISprite spriteCost;
    public UILabel labelCost;

    public GameObject objectFreeContinue;
    public UILabel lFreeTimes;

    /// <summary>
    /// Cost of a continue. Show resets it to 5 and sets it to 0 when a free continue is available,
    /// and the click handler reads 0 as "this continue uses up a free one".
    /// </summary>
    private int price = 5;
	/// <summary>
	/// Currency charged by ContinueMission; it selects between the gem balance check and the gold
	/// balance check.
	/// </summary>
	private PriceType priceType;
	/// <summary>
	/// Makes Show force the local scale to one on the first call only.
	/// </summary>
	private bool hasSetScale = false;

    private bool buttonEnable = true;

    private UIMissionRelatePara uiMissionRelPara;

    /// <summary>
    /// Timer for the ad-readiness poll in Update; Show sets its period to 0.2.
    /// </summary>
    private FlexibleRealTimeRegulator m_tTimeRegular = new FlexibleRealTimeRegulator();

    /// <summary>
    /// Static, so the count carries across every showing of this window. AnimationInFinished
    /// increments it and resets it to 0 after case 3 or any unexpected value.
    /// </summary>
    public static int MissionFailedTimesForAds;

    /// <summary>
    /// The previous failed mission, used to count consecutive failures. lastMissionID starts at -1,
    /// so the first failure never matches and starts the count at 1.
    /// </summary>
    private MissionUnlockType lastMissionType = MissionUnlockType.Daily;
    private int lastMissionID = -1;
    private int sameMissionFailedNum = 0;

    /// <summary>
    /// Filled by UpdateMission from the save data each time the window is shown.
    /// </summary>
    private MissionUnlockType missionType;
    private int missionID;
    
    void Start()
    {
        // All six buttons share one handler, which tells them apart by GameObject; both retry
        // buttons do the same thing.
        UIEventListener.Get(buttonRetry.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonRetry2.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonContinue.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonGiveUp.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonStore.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(btUnityAds.gameObject).onClick = ButtonOnClicked;
    }

    /// <summary>
    /// Last ad state applied to the button, so the sprites change only when readiness flips.
    /// </summary>
    private bool isUnityAdsReady = false;

    private void Update()
    {
        // Each time the regulator's period elapses, it is restarted and the ad button is
        // rechecked.
        if (m_tTimeRegular.IsTimeEnd())
        {
            m_tTimeRegular.ReEnableRegulator();
            UpdateUnityAdsButton();
        }
    }
    public void Show(UI_MissionRelate uiParent, MissionRelateWindows window, UIMissionRelatePara para)
	{
        uiMissionRelate = uiParent;
        // Keeps its own copy of the parameters, so later edits to the parent's uiPara object do
        // not change this window's IsShopCallMe.
        uiMissionRelPara = new UIMissionRelatePara(para);

        if (!hasSetScale)
        {
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}

		gameObject.SetActiveRecursively(true);

		// Reset before the switch, so the Retry-only layout also starts at the default cost.
		this.price = 5;
		// Must run after uiMissionRelPara is assigned, because it reads IsShopCallMe.
		UpdateMission();
		
		switch (window)
		{
            case MissionRelateWindows.MissionFailed_Retry:
                objectRetryContinue.SetActiveRecursively(false);
                break;
			case MissionRelateWindows.MissionFailed_RetryContinue:
				objectRetry.SetActiveRecursively(false);
			
				// Example: FreeContinueTimes 2, same day, FreeRevivalTimesToday 1 gives free =
				// true and a label of "x1". On a new day the counter resets to 0, the continue is
				// free and the label shows "x2".
				bool free = false;
				int freeTimes = GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.FreeContinueTimes;
				if (freeTimes > 0)
				{
					// The daily counter is only reset here, the first time a free continue is
					// checked on a new day.
					if (GameDataSave.FreeRevivalDayTime != MathfVec.GetNativeDayTime())
					{
						GameDataSave.FreeRevivalDayTime  = MathfVec.GetNativeDayTime();
						GameDataSave.FreeRevivalTimesToday = 0;
						free = true;
					}
					else
					{
						if (GameDataSave.FreeRevivalTimesToday < freeTimes)
						{
							free = true;
						}
					}
				}
			
				if (free)
				{
					objectFreeContinue.SetActiveRecursively(true);
					objectCost.SetActiveRecursively(false);
					
					lFreeTimes.text = "x" + (freeTimes - GameDataSave.FreeRevivalTimesToday);
					
					// A price of 0 marks this continue as free for ButtonOnClicked.
					price = 0;
				}
				else
				{
					objectFreeContinue.SetActiveRecursively(false);
					objectCost.SetActiveRecursively(true);
					
					price = 5;
				}			
			
				break;
		}
		
		EnableButtons();
		
		// AnimationInFinished runs after the in-animation; AnimationOutFinished deactivates the
		// window after Hide's out-animation.
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, AnimationInFinished, AnimationOutFinished);	

		// The game stays paused while the popup is open; Hide calls RecoverTimeScale.
		GameCtrl.SetTimeScale(0.0f);
		
		// Hide pops this same delegate, so every Show must be matched by a Hide.
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);

        m_tTimeRegular.ResetPeriodTime(0.2f);

        // The ad button starts grey on every Show; Update switches it once the period elapses and
        // an ad is ready.
        isUnityAdsReady = false;
        SetUnityAdsButtonState(false);
    }

    public void Hide()
	{
		// Tutorial steps that belong to this popup are ended so they do not stay on screen after
		// it closes.
		if (UI_Manage.GetInstance().uiCommon.uiTutorial.GetCurStep() == TutorialStep.MissionFailedCloseGiveUp ||
			UI_Manage.GetInstance().uiCommon.uiTutorial.GetCurStep() == TutorialStep.MissionFailedBuyWeapon)
		{
			CloseTutorial();
		}
		
		// Buttons are disabled before the out-animation, so clicks during the hide are ignored.
		DisableButtons();
			
		GameCtrl.RecoverTimeScale();
		
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		
		uiAnimationCtrl.Hide();
	}

	public void AnimationInFinished()
	{
		// Nothing is counted or shown when full-screen content is unavailable or the window was
		// reopened from the shop.
		if (!AndroidUnityInteract.CanShowFullScreen() || (uiMissionRelPara != null && uiMissionRelPara.IsShopCallMe)) return;

        UI_MissionFailed.MissionFailedTimesForAds++;
        	
		// Only consecutive failures of the same branch mission accumulate. A main mission, or a
		// different mission, restarts the count at 1.
		if (lastMissionType == missionType && missionType == MissionUnlockType.Branch
			&& lastMissionID == missionID)
		{
			sameMissionFailedNum++;
		}
		else
		{
            lastMissionType = missionType;
            lastMissionID = missionID;
			sameMissionFailedNum = 1;
		}


		// For example, the fifth straight failure of the same branch mission shows the give-up
		// tutorial, once ever because of HasPlayedCloseGiveUp. The counter is then cleared.
		// MissionFailedTimesForAds has still been incremented above.
		if (sameMissionFailedNum >= 5 && GameDataSave.HasPlayedTutorial && !GameDataSave.HasPlayedCloseGiveUp && !uiMissionRelPara.IsShopCallMe)
		{
            sameMissionFailedNum = 0;
			
			Debug.Log("****************TutorialStep.MissionFailedCloseGiveUp");
			GameDataSave.HasPlayedCloseGiveUp = true;
			UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MissionFailedCloseGiveUp);
		}
		else 
		{
			if (uiMissionRelPara != null && !uiMissionRelPara.IsShopCallMe)
			{
				// Rotates by failure count. Case 1 shows an ad. Case 2 shows the special offer if
				// one is available, otherwise an ad. Case 3 shows the buy-weapon tutorial once, if
				// the player has at least 10000 gold and GunLoader.HasBuyedGoodWeapon(10000, 100)
				// is false, otherwise an ad, and then restarts the cycle. Any other count resets
				// the cycle and shows an ad.
				switch(MissionFailedTimesForAds)
				{
					case 1:
					  AndroidUnityInteract.showFullScreenSmall();
					  Debug.Log("****************1AndroidUnityInteract.showFullScreenSmall()");
					  break;
					case 2:
						if (LimitedOfferLoader.CanShowSpecialOffer())
						{
							UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_SpecialOffer_Show, UIWindows.MissionRelateUI);
							Debug.Log("****************LimitedOfferLoader.CanShowSpecialOffer()");
						}
						else
						{
							AndroidUnityInteract.showFullScreenSmall();
							Debug.Log("****************2AndroidUnityInteract.showFullScreenSmall()");
						}
					  break;
					case 3:
						if (GameDataSave.HasPlayedTutorial && !GameDataSave.HasPlayedBuyWeapon
							&& GameDataSave.Gold >= 10000 && !GunLoader.HasBuyedGoodWeapon(10000, 100))
						{
							GameDataSave.HasPlayedBuyWeapon = true;
							UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MissionFailedBuyWeapon);
							Debug.Log("****************TutorialStep.MissionFailedBuyWeapon");
						}
						else
						{
							AndroidUnityInteract.showFullScreenSmall();
							Debug.Log("****************3AndroidUnityInteract.showFullScreenSmall()");
						}
						MissionFailedTimesForAds = 0;
					  break;
					default:
						MissionFailedTimesForAds = 0;
					    AndroidUnityInteract.showFullScreenSmall();
					    Debug.Log("****************4AndroidUnityInteract.showFullScreenSmall()");
					  break;
				}

			}
		}
	}

	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}

	public void EnableButtons()
	{
		buttonEnable = true;
		
		buttonRetry.isEnabled = true;
		buttonRetry2.isEnabled = true;
		buttonContinue.isEnabled = true;
		buttonGiveUp.isEnabled = true;
        buttonStore.isEnabled = true;
        btUnityAds.isEnabled = true;
    }
	
	public void DisableButtons()
	{
		buttonEnable = false;
		
		buttonRetry.isEnabled = false;
		buttonRetry2.isEnabled = false;
		buttonContinue.isEnabled = false;
		buttonGiveUp.isEnabled = false;
        buttonStore.isEnabled = false;
        btUnityAds.isEnabled = false;
    }

    /// <summary>
    /// Escape dismisses a showing small full-screen ad and any tutorial step from this popup; it
    /// does not close the popup itself.
    /// </summary>
    public void KeyEscapeClicked()
	{
        if (AndroidUnityInteract.isFullScreenSmallShowing())
        {
            AndroidUnityInteract.hideFullScreenSmall();
        }

		if (UI_Manage.GetInstance().uiCommon.uiTutorial.GetCurStep() == TutorialStep.MissionFailedCloseGiveUp ||
			UI_Manage.GetInstance().uiCommon.uiTutorial.GetCurStep() == TutorialStep.MissionFailedBuyWeapon)
		{
			CloseTutorial();
		}		
	}
	
	private void ButtonOnClicked(GameObject button)
	{
		// Any click first ends a tutorial step from this popup.
		if (UI_Manage.GetInstance().uiCommon.uiTutorial.GetCurStep() == TutorialStep.MissionFailedCloseGiveUp ||
			UI_Manage.GetInstance().uiCommon.uiTutorial.GetCurStep() == TutorialStep.MissionFailedBuyWeapon)
		{
			CloseTutorial();
		}

		// Switches music to the main track, hides the popup and opens the weapon shop. The copied
		// parameters are passed along so the shop can return to this window.
		if (button == buttonStore.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			AudioController.GetInstance().ClearMusic(AudioName.env);
			AudioController.GetInstance().PlaySound(AudioName.music_main);

			Hide();

			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, new ShopParam(ShopWindow.Weapon, UIWindows.MissionRelateUI_MissionFailed, uiMissionRelPara));
			return;
		}
		else if (button == buttonRetry.gameObject || button == buttonRetry2.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);

			RetryMission();
		}
		else if (button == buttonContinue.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			
			// A free continue still calls ContinueMission(false). With price 0 the balance check
			// passes and AddGem(-0) or AddGold(-0) deducts nothing, so only the daily counter
			// changes.
			if (price <= 0)
			{
				GameDataSave.FreeRevivalTimesToday++;
			}
			
			ContinueMission(false);
		}
		else if (button == buttonGiveUp.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			
			// Asks the parent to switch to the give-up confirmation window instead of giving up
			// directly.
			uiMissionRelate.SetCurrentWindow(MissionRelateWindows.MissionGiveUp, UIWindows.MissionRelateUI);
		}
        else if (button == btUnityAds.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
            // The button is never disabled while grey, so readiness is checked again here.
            // UnityAdsPlayedSuccessed grants the free continue.
            if (AndroidUnityInteract.IsUnityAdsReady())
            {
                AndroidUnityInteract.ShowUnityAds(UnityAdsPlayedSuccessed);
            }
        }
		
		return;
	}
	
	/// <summary>
	/// Also reached from the give-up window through UI_MissionRelate. It restarts the mission,
	/// hides the popup, then sends MyCtrl_RecoverSuccess to the player's state machine.
	/// </summary>
	public void RetryMission()
	{
		MissionCtrl.GetInstance().RetryMission();

		Hide();
		
		MessageDispatcher.Instance.DispatchMsg(0, GameCtrl.GetInstance().m_pCtrlPlayer.ID(),
                                               FSMMessageType.MyCtrl_RecoverSuccess);
    }
	
	public void ContinueMission(bool IsFree)
	{
		// When the balance is short, the store opens and the method returns with the popup still
		// open, nothing charged and health unchanged.
		if (!IsFree)
		{
			switch(priceType)
			{
				case PriceType.Gem:
					if (GameDataSave.Gem < price)
					{
						UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gem, UIWindows.MissionRelateUI));
						return;
					}
					GameDataSave.AddGem(-price);
					break;
				case PriceType.Gold:
					if (GameDataSave.Gold < price)
					{
						UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gold, UIWindows.MissionRelateUI));
						return;
					}
					GameDataSave.AddGold(-price);
					break;
				default:
					break;
			}
		}

		MyPlayerRealtimeData p = MyPlayerLoader.GetMyPlayerRealtimeData();
		// A continue restores full health and refreshes the HUD before the player is told to
		// recover.
		p.current_blood = p.max_blood;
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateBlood();
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();

		MessageDispatcher.Instance.DispatchMsg(0, GameCtrl.GetInstance().m_pCtrlPlayer.ID(),
                                               FSMMessageType.MyCtrl_RecoverSuccess);
		
		Hide();
	}
    
	/// <summary>
	/// Called from the give-up window through UI_MissionRelate. It clears the failed mission and
	/// prepares the next one.
	/// </summary>
	public void GiveUpMission()
	{
		MissionCtrl.GetInstance().MissionFailedClear();
		MissionCtrl.GetInstance().InitNextMission();

        MyPlayerRealtimeData p = MyPlayerLoader.GetMyPlayerRealtimeData();
		// Guarantees at least 10 health: 0 becomes 10, while 35 stays 35.
		p.current_blood = Mathf.Max(10, p.current_blood);
		
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateBlood();
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
	
		MessageDispatcher.Instance.DispatchMsg(0, GameCtrl.GetInstance().m_pCtrlPlayer.ID(),
                                               FSMMessageType.MyCtrl_RecoverSuccess);
		
		Hide();
	}

	/// <summary>
	/// Selects the main mission when ReceivedCurMissionMain is set, otherwise the branch mission.
	/// It sets the title and loss event for that mission, then the marker sprites and descriptions
	/// for its two special objectives.
	/// </summary>
	private void UpdateMission()
	{
        // No loss sound when the popup is reopened after the shop.
        if (!uiMissionRelPara.IsShopCallMe)
        {
            AudioController.GetInstance().PlaySound(AudioName.lose);
        }

		if (GameDataSave.ReceivedCurMissionMain)
		{
			missionType = MissionUnlockType.Main;
			missionID = GameDataSave.MissionMainID;

            lMissionName.text = MissionString.MissionMainTitle[missionID];

            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.main_quest_lose, missionID);
		}
		else
		{
			missionType = MissionUnlockType.Branch;
			missionID = GameDataSave.MissionBranchID;
	
			lMissionName.text = MissionString.MissionBranchTitle[missionID];
			
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.side_quest_lose, missionID);
		}
        
		switch(missionType)
		{
			case MissionUnlockType.Main:
				MissionMainOriData o = MissionMainLoader.GetMissionOriData(missionID);
				MissionMainRealData d = MissionMainLoader.GetMissionMainRealData(missionID);
				// A marker shows finished when the objective is already recorded as done, or when
				// CheckSpecialFinished reports it done; an objective of None always shows the
				// not-achieved sprite.
				if (o.specialMission01 != MissionSpecialType.None)
				{
					if (d.hasFinishedSpecial1 || MissionCtrl.GetInstance().CheckSpecialFinished(o.specialMission01, o.special_01_para, true))
					{
						spriteExtra1.spriteName = MyString.SpecMisFinishedUIname;
					}
					else 
					{
						spriteExtra1.spriteName = MyString.SpecMisNoHaveUIname;
					}
				}
				else
				{
					spriteExtra1.spriteName = MyString.SpecMisNoHaveUIname;
				}
				if (o.specialMission02 != MissionSpecialType.None)
				{
					if (d.hasFinishedSpecial2 || MissionCtrl.GetInstance().CheckSpecialFinished(o.specialMission02, o.special_02_para, true))
					{
						spriteExtra2.spriteName = MyString.SpecMisFinishedUIname;
					}
					else
					{
						spriteExtra2.spriteName = MyString.SpecMisNoHaveUIname;
					}					
				}
				else
				{
					spriteExtra2.spriteName = MyString.SpecMisNoHaveUIname;
				}
				labelExtra1.text = MissionString.SpecialMissionMainDescibe1[missionID];
				labelExtra2.text = MissionString.SpecialMissionMainDescibe2[missionID];

				break;
			case MissionUnlockType.Branch:
				MissionBranchOriData ob = MissionBranchLoader.GetMissionBranchOriData(missionID);
				MissionBranchRealData db = MissionBranchLoader.GetMissionBranchRealData(missionID);
				// Same marker rules as for main missions, read from the branch tables.
				if (ob.specialMission01 != MissionSpecialType.None)
				{
					if (db.hasFinishedSpecial1 || MissionCtrl.GetInstance().CheckSpecialFinished(ob.specialMission01, ob.special_01_para, true))
					{
						spriteExtra1.spriteName = MyString.SpecMisFinishedUIname;
					}
					else
					{
						spriteExtra1.spriteName = MyString.SpecMisNoHaveUIname;
					}
				}
				else
				{
					spriteExtra1.spriteName = MyString.SpecMisNoHaveUIname;
				}
				if (ob.specialMission02 != MissionSpecialType.None)
				{
					if (db.hasFinishedSpecial2 || MissionCtrl.GetInstance().CheckSpecialFinished(ob.specialMission02, ob.special_02_para, true))
					{
						spriteExtra2.spriteName = MyString.SpecMisFinishedUIname;
					}
					else
					{
						spriteExtra2.spriteName = MyString.SpecMisNoHaveUIname;
					}					
				}
				else
				{
					spriteExtra2.spriteName = MyString.SpecMisNoHaveUIname;					
				}
				// Descriptions are indexed by missionID in the table for the mission's type.
				labelExtra1.text = MissionString.SpecialMissionBranchDescibe1[missionID];
				labelExtra2.text = MissionString.SpecialMissionBranchDescibe2[missionID];

				break;
		}
		
	}

    private void UpdateUnityAdsButton()
    {
        if (AndroidUnityInteract.IsUnityAdsReady())
        {
            if (!isUnityAdsReady)
            {
                SetUnityAdsButtonState(true);
            }
        }
        else
        {
            if (isUnityAdsReady)
            {
                SetUnityAdsButtonState(false);
            }
        }
    }

    /// <summary>
    /// Sets both the button's normal sprite and the separate sprite, so they always match. Only the
    /// look changes; the button stays clickable.
    /// </summary>
    private void SetUnityAdsButtonState(bool isReady)
    {
        isUnityAdsReady = isReady;

        if (isReady)
        {
            btUnityAds.normalSprite = "BT_shangDian";
            sUnityAds.spriteName = "BT_shangDian";
        }
        else
        {
            btUnityAds.normalSprite = "UI_FREE_greybackground";
            sUnityAds.spriteName = "UI_FREE_greybackground";
        }
    }

    /// <summary>
    /// The ad may finish after the popup has closed, so the free continue is granted only while it
    /// is still active.
    /// </summary>
    public void UnityAdsPlayedSuccessed()
    {
        SetUnityAdsButtonState(false);

        if (gameObject.active)
        {
            ContinueMission(true);
        }
    }

	/// <summary>
	/// Setting FinishedAll ends whichever tutorial step is showing.
	/// </summary>
	private void CloseTutorial()
	{
		UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
	}
}
