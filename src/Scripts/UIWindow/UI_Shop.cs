/*
 * Runs the shop window as a singleton UIBase. Show freezes game time, hides every sub-panel, reads
 * a ShopParam to remember which window opened the shop, hands the chosen tab to the equipment list
 * and plays a fade-in. Hide disables input, restores time and fades out, and AnimationOutFinished
 * then frees the shop model and deactivates the object. Back in the shared top bar goes through
 * CommonButtonClicked, which hides the shop and reopens the window recorded in whichCallMe.
 * SetTutorialStep layers extra UIPanels over shop controls for the tutorial, and its steps must
 * run in order.
 */
using UnityEngine;

public class UI_Shop : MonoInstance<UI_Shop> ,UIBase
{
	
	public UI_AnimationCtrl uiAnimationCtrl;
	
    public UIButton btUnityAds;
    public UIButton btVip;
    public UISprite sUnityAds;

	public UI_Shop_EquipmentList uiEquipmentList; 
	public UI_Shop_Pentagon uiPentagon;
	public UI_Shop_ModelUI uiModelUI;
	public UI_Shop_Upgrade uiUpgrade;
	public UI_Shop_ClothesInfo uiClothesInfo;
	public UI_Shop_BoxInfo uiBoxInfo;
	public UI_Shop_BoxInfo_Get uiBoxGet;
	public UI_Shop_BoxOpen uiBoxOpen;
	public UI_Shop_WeaponLevelUp uiWeaponLevelUp;
	public UI_Shop_Supply uiSupply;
	public UI_Shop_HorseInfo uiHorseInfo;
	public UI_Shop_UnityAdsGet uiUnityAdsGet;
	public UI_Shop_KnifeInfo uiKnifeInfo;
	
	/// <summary>
	/// Window that opened the shop, taken from ShopParam in Show; CommonButtonClicked uses it to
	/// decide where Back returns to.
	/// </summary>
	private UIWindows whichCallMe;
	private ShopWindow window;
	/// <summary>
	/// Caller-specific payload from ShopParam; when the caller is MissionRelateUI_MissionFailed it
	/// must be a UIMissionRelatePara, because Back casts it to one.
	/// </summary>
	private object extraParam;
	
	private bool hasSetScale;
	
	public bool ShouldShowUprageWeapon;
	/// <summary>
	/// Scroll view panel depth saved by Step_ScrollWeapon and put back by Step_WaitingClickBack.
	/// </summary>
	private int beferoDepth;

    #region UnityAds   ---
    private FlexibleRealTimeRegulator m_tTimeRegular = new FlexibleRealTimeRegulator();
    
    bool isUnityAdsReady = false;
    #endregion 

    #region MonoBehaviour
    void Start()
	{
		UIEventListener.Get(btUnityAds.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(btVip.gameObject).onClick = ButtonOnClicked;
	}

    /// <summary>
    /// Each time the regulator's period runs out, it is re-armed and the ads button is refreshed,
    /// so this runs once per period (0.2 seconds, set in Show).
    /// </summary>
    void Update()
    {
        #region UnitAds ---
        if (m_tTimeRegular.IsTimeEnd())
        {
            m_tTimeRegular.ReEnableRegulator();
            UpdateUnityAdsButton();
        }
        #endregion 
    }
	#endregion
	
	#region UIBase implementation
	
	public void Show (object param)
	{
		// Pauses gameplay while the shop is open; Hide undoes it with RecoverTimeScale.
		GameCtrl.SetTimeScale(0);
		
		if (!hasSetScale) {
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		
		gameObject.SetActiveRecursively(true);
		
		// Every sub-panel starts hidden, so that only the tab the equipment list opens below is
		// shown.
		uiPentagon.Hide();
		uiModelUI.Hide();
		uiUpgrade.Hide(true);
		uiKnifeInfo.Hide();
		uiSupply.Hide();
		uiBoxInfo.Hide();
		uiBoxGet.Hide(true);
		uiBoxOpen.Hide();
		uiWeaponLevelUp.Hide();
		uiHorseInfo.Hide();
		uiUnityAdsGet.Hide(true);
		
		UI_Manage.GetInstance().uiCommon.Show(UICommonType.Coin_Gem, CommonButtonClicked);
		UI_Manage.GetInstance().uiCommon.Show(UICommonType.Back, CommonButtonClicked);
		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Blood);
		
		// param must be a non-null ShopParam, or the cast or the field reads below throw.
		ShopParam p = (ShopParam)param;
		
		whichCallMe = p.whichCall;
		extraParam = p.extraParam;
		
		// The upgrade flag is set only for this one combination and cleared otherwise, so a value
		// from an earlier opening never carries over.
		if (whichCallMe == UIWindows.UIMap
			&& p.window == ShopWindow.Weapon
			&& GameDataSave.HasPlayedTutorial)
		{
			ShouldShowUprageWeapon = true;
		}else {
			ShouldShowUprageWeapon = false;
		}
		
		uiEquipmentList.Show(p.window, this);
		
		EnableButtons();
		
		uiAnimationCtrl.Show(
			UIAnimationType.Alpha,
			AnimationInFinished,
			AnimationOutFinished
		);
		
        // The free button shows the coloured sprite when AMenu.ads_ctr is false and the grey one
        // when it is true.
        m_tTimeRegular.ResetPeriodTime(0.2f);
        isUnityAdsReady = false;
        SetUnityAdsButtonState(!AMenu.ads_ctr);
		//google 在这里显示插屏
		if(!AMenu.off_ctr)
		{
            AMenu.mInstance.showInterstitial(6, 0);
		}
	}
	
	public void Hide (object param)
	{
		// Input is cut before the fade-out starts, so nothing can be clicked while the window
		// leaves.
		DisableButtons();
		
		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Coin_Gem);
		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Back);
		
		GameCtrl.RecoverTimeScale();
		
		uiAnimationCtrl.Hide(false);
	}

	/// <summary>
	/// Runs when the fade-in ends. The special offer pops up at most once per day in the store,
	/// tracked by storing today's value in LTO_ShowDay_InStore, and only after both tutorials are
	/// done and the offer loader allows it.
	/// </summary>
	public void AnimationInFinished()
	{
		if(GameDataSave.HasPlayedSevenDailyTutorial
			&& GameDataSave.HasPlayedTutorial
			&& LimitedOfferLoader.CanShowSpecialOffer()
			&& GameDataSave.LTO_ShowDay_InStore != MathfVec.GetNativeDayTime()) {
			
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_SpecialOffer_Show, UIWindows.Shop);
			GameDataSave.LTO_ShowDay_InStore = MathfVec.GetNativeDayTime();
		}
	}

	/// <summary>
	/// Runs when the fade-out ends: it clears the preview model, its texture and the gun pentagon
	/// before deactivating the hierarchy.
	/// </summary>
	public void AnimationOutFinished()
	{
		UI_Shop_Model.Instance.SetModelType(ShopModelType.Null);
		UI_Shop_Model.Instance.DestroyTexture();
		UI_Shop_GunPentagon.Instance.DestroyPentagon();
		gameObject.SetActiveRecursively(false);
	}

	public void EnableButtons ()
	{
		// Re-applies the current equipment type to the model view before input is re-enabled in
		// the shared bar, the list and the pentagon.
		uiEquipmentList.SetModelType(uiEquipmentList.currentEquipType);
		UI_Manage.GetInstance().uiCommon.EnableButtons();
		uiEquipmentList.EnableButtons();
		btUnityAds.isEnabled = true;
		btVip.isEnabled = true;
		uiPentagon.EnableButtons();
	}
	
	public void DisableButtons ()
	{
		btUnityAds.isEnabled = false;
		btVip.isEnabled = false;
		uiEquipmentList.DisableButtons();
		uiPentagon.DisableButtons();
	}
	#endregion

	#region public function
	public void ShowUpgradeWindow ()
	{
		uiUpgrade.Show (uiEquipmentList.GetCurItemID(), uiEquipmentList.GetCurItemUIindex());
	}
	#endregion

	#region private function
	private void ButtonOnClicked (GameObject button)
	{
		AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1f);

        #region unityAds
        if (button == btUnityAds.gameObject)
        {
            AMenu.mInstance.showVideo(10,0);
        }
        #endregion

		if (button == btVip.gameObject)
		{
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_VipWindow_Show,null);
		}
	}
	/// <summary>
	/// Gem and gold add open the store for that currency with the shop as caller, and blood add
	/// switches the list to the Supplies tab.
	/// </summary>
	public void CommonButtonClicked (UICommonButtons button)
	{
		switch (button)
		{
		case UICommonButtons.GemAdd:
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gem, UIWindows.Shop));
			break;
		case UICommonButtons.GoldAdd:
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gold, UIWindows.Shop));
			break;
        case UICommonButtons.BloodAdd:
            uiEquipmentList.SetEquipmentType(ShopWindow.Supplies,false);
            break;
		case UICommonButtons.Back:
			// The shop is hidden first, then the caller window is reopened; a caller with no case
			// below gets only the hide.
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Hide, null);
			switch (whichCallMe)
			{
			case UIWindows.MainMenu:
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MainMenu_Show, null);
				break;
			case UIWindows.PlayingUI:
				AudioController.GetInstance().ClearMusic(AudioName.music_main);
				AudioController.GetInstance().PlaySound(AudioName.env, 1f);
				UI_Manage.GetInstance().uiPlayingUICreator.ShowUICommon();
				// During the first tutorial, Back either notifies the game controller's state
				// machine or, once the store part is finished, restores the tutorial text.
				if (!GameDataSave.HasPlayedTutorial
					&& GameCtrl.GetInstance() != null)
				{
					if(!GameDataSave.TutorialStoreFinshed){
						MessageDispatcher.Instance.DispatchMsg(-1,GameCtrl.GetInstance().gameCtrlEntity.ID(),FSMMessageType.ClickedShopBack);
					}else
					{
						UI_Manage.GetInstance().uiCommon.uiTutorial.RecoverWordsList();
					}
				}
				break;
			case UIWindows.MissionRelateUI_MissionFailed:
				AudioController.GetInstance().ClearMusic(AudioName.music_main);
				AudioController.GetInstance().PlaySound(AudioName.env, 1f);
				if (UI_Manage.GetInstance().uiPlayingUICreator.IsShowing())
				{
					UI_Manage.GetInstance().uiPlayingUICreator.ShowUICommon();
				}
				// Marks the mission parameters so that the mission window knows it was reopened
				// from the shop.
				UIMissionRelatePara relatePara = (UIMissionRelatePara)extraParam;
				relatePara.IsShopCallMe = true;
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show, relatePara);
				break;
			case UIWindows.UIDieRecover:
				AudioController.GetInstance().ClearMusic(AudioName.music_main);
				AudioController.GetInstance().PlaySound(AudioName.env, 1f);
				if (UI_Manage.GetInstance().uiPlayingUICreator.IsShowing())
				{
					UI_Manage.GetInstance().uiPlayingUICreator.ShowUICommon();
				}
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_DiedRecover_Show, UIWindows.Shop);
				break;
			case UIWindows.UIMap:
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Show,null);
				break;
			}
			break;
		}
	}
	
	#region Tutorial
	/// <summary>
	/// Each step undoes the one before: Step_ScrollWeapon removes the panel added by
	/// Step_WaitingClickWeapon and saves the scroll depth, Step_WaitingClickBack removes the list
	/// panel and restores that depth, and Step_Recover removes the back button's panel.
	/// </summary>
	public void SetTutorialStep(UIShopTutorialStep tutorialStep)
	{
		switch(tutorialStep){
		case UIShopTutorialStep.Step_WaitingClickWeapon:
			// Gives the weapon tab button its own panel at depth 22, so it draws above lower-depth
			// panels.
			UIPanel dstPanel = uiEquipmentList.objectButtonWeapon.AddComponent<UIPanel>();
			dstPanel.depth = 22;
			dstPanel.SetDirty();
			break;
		case UIShopTutorialStep.Step_ScrollWeapon:
			dstPanel = uiEquipmentList.objectButtonWeapon.GetComponent<UIPanel>();
			Object.Destroy(dstPanel);
			GetComponent<UIPanel>().SetDirty();
			
			dstPanel = uiEquipmentList.gameObject.AddComponent<UIPanel>();
			dstPanel.depth = 22;
			dstPanel.SetDirty();
			
			dstPanel = uiEquipmentList.uiScrollView.gameObject.GetComponent<UIPanel>();
			this.beferoDepth = dstPanel.depth;
			// The scroll view goes one depth above the list's new panel (23 over 22).
			dstPanel.depth = 23;
			dstPanel.SetDirty();
			
			uiEquipmentList.HideBuyForTutorial();
			
			// Turning the component off and on makes it run its enable logic again.
			uiEquipmentList.uiCenterOnChild.enabled = false;
			uiEquipmentList.uiCenterOnChild.enabled = true;
			break;
		case UIShopTutorialStep.Step_WaitingClickBack:
			dstPanel = uiEquipmentList.gameObject.GetComponent<UIPanel>();
			Object.Destroy(dstPanel);
			
			dstPanel = uiEquipmentList.uiScrollView.gameObject.GetComponent<UIPanel>();
			dstPanel.depth = this.beferoDepth;
			dstPanel.SetDirty();
			
			
			UIButton backButton = UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.buttonBack;
			dstPanel = backButton.gameObject.AddComponent<UIPanel>();
			dstPanel.depth = 22;
			dstPanel.SetDirty();
			// Deactivating and reactivating the back button makes its widgets run their enable
			// logic again with the new panel in place.
			backButton.gameObject.SetActiveRecursively(false);
			backButton.gameObject.SetActiveRecursively(true);
			
			UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.gameObject.GetComponent<UIPanel>().SetDirty();
			
			GetComponent<UIPanel>().SetDirty();
			
			uiEquipmentList.uiCenterOnChild.enabled = false;
			break;
		case UIShopTutorialStep.Step_Recover:
			dstPanel = UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.buttonBack.gameObject.GetComponent<UIPanel>();
			Object.Destroy(dstPanel);
			
			UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.GetComponent<UIPanel>().SetDirty();
			break;
		}
	}	
	#endregion	
	#endregion
	
	#region sth about unity ads
	private void UpdateUnityAdsButton()
	{
	}
	/// <summary>
	/// Stores the readiness and swaps both the button's normal sprite and the separate sprite
	/// between the coloured and grey versions.
	/// </summary>
	private void SetUnityAdsButtonState(bool isReady)
	{
		this.isUnityAdsReady = isReady;
		if(isReady){
			btUnityAds.normalSprite = "UI_FREE";
			sUnityAds.spriteName = "UI_FREE";
		}
		else{
			btUnityAds.normalSprite = "UI_FREE_grey";
			sUnityAds.spriteName = "UI_FREE_grey";
		}
	}
	
	/// <summary>
	/// Called when a rewarded video completes. The button greys out, and the reward either appears
	/// in the popup if the shop is active or is paid here as 100 gold, then saved, with the money
	/// display refreshed.
	/// </summary>
	public void UnityAdsPlayedSuccessed()
	{
		SetUnityAdsButtonState(false);
		if(gameObject.active)
			uiUnityAdsGet.Show();
		else{
			GameDataSave.AddGold(100);
			GameDataSave.SaveGold(GameDataSave.Gold);
		
			UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		}
	}
	
	public void UpdateVipDefence()
	{
		uiClothesInfo.UpdateVipDefenceNum();
	}
	#endregion
}
