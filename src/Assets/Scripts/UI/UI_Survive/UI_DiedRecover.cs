/*
 * Death screen offering several ways back. The player can return to the bar scene with a little
 * health, revive on the spot for a price or free from a daily VIP allowance, or revive by watching
 * a video; another button opens the weapon shop. Show pauses time, picks free or paid mode in
 * UpdateSate and plays the open animation. Hide restores the time scale, removes the escape
 * listener and plays the close animation. Each in-place revival ends in ContinueGame.
 */
using UnityEngine;

public class UI_DiedRecover : MonoInstance<UI_DiedRecover>, UIBase
{
    public UI_AnimationCtrl uiAnimationCtrl;

    public UIButton buttonRest;//回酒吧复活
    public UIButton buttonContinue;//付费复活
    public UIButton buttonStore;//武器店插Image_arrow

    public UILabel LabelDescribe1;//Label_Describe1玩家死亡描述1
    public UILabel LabelDescribe2;//Label_Describe2玩家死亡描述2

    public GameObject objectMoneyCost;//复活付费提示
    public UISprite spriteMoney;//Sprite显示金币图片
    public UILabel labelMoney;//金币数量

    public GameObject objectFree;//复活免费提示
    public UILabel lFreeTime;

    public UIButton btUnityAds;
    public UISprite sUnityAds;

    /// <summary>
    /// Revival cost, set by UpdateSate to 0 for a free revival or 5 otherwise, and charged in the
    /// currency held in priceType.
    /// </summary>
    private int price = 5;
    private PriceType priceType;
    private UIWindows whichCallMe;

    public void EnableButtons()
    {
        buttonRest.isEnabled = true;
        buttonContinue.isEnabled = true;
        buttonStore.isEnabled = true;
        btUnityAds.isEnabled = true;
    }

    public void DisableButtons()
    {
        buttonRest.isEnabled = false;
        buttonContinue.isEnabled = false;
        buttonStore.isEnabled = false;
        btUnityAds.isEnabled = false;
    }

    void Start()
    {
        UIEventListener.Get(buttonRest.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonContinue.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonStore.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(btUnityAds.gameObject).onClick = ButtonOnClicked;
    }

    public void Show(object param)
    {
        // param must be a boxed int or an int-backed enum value; null throws here. It records
        // which window opened this one, and Shop makes WaitingShowAds skip all ads.
        whichCallMe = (UIWindows)(int)param;

        GameCtrl.SetTimeScale(0.0f);
        gameObject.SetActiveRecursively(true);
        EnableButtons();
        UpdateSate();
        // WaitingShowAds goes in the first callback slot, and AnimationOutFinished, which
        // deactivates the window, goes in the second.
        uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, WaitingShowAds, AnimationOutFinished);

        UI_Manage.GetInstance().PushInputEscapeLisener(this.KeyEscapeClicked);

        // Update refreshes the ad button each time this 0.2-second period ends.
        m_tTimeRegular.ResetPeriodTime(0.2f);
        isUnityAdsReady = false;

        if (AMenu.off_ctr == false)
        {
            isUnityAdsReady = true;
            this.buttonRest.GetComponentInChildren<UILabel>().text = "复活";
            this.buttonContinue.GetComponentInChildren<UILabel>().text = "原地复活";
            this.btUnityAds.transform.FindChild("L_Free").GetComponent<UILabel>().text = "免费";
            this.btUnityAds.transform.FindChild("L_MissionDescribe").GetComponent<UILabel>().text = "原地复活";
        }
        SetUnityAdsButtonState(true);
    }

    public void KeyEscapeClicked()
    {

    }

    /// <summary>
    /// The counter is static, so the number of full-screen ads carries over between openings of
    /// this screen.
    /// </summary>
    static int HasShowFullScreenTimes = 0;

    /// <summary>
    /// Opened from the shop: no ad. During a mission: no full-screen ad. Otherwise the counter
    /// rises each time a full-screen ad is available. At 1 and 2 a small full-screen ad plays. From
    /// 3 on, the special offer is shown instead when possible and the counter resets to 0; if not,
    /// the ad plays and the counter keeps growing, so the offer is tried again next time.
    /// </summary>
    public void WaitingShowAds()
    {
        //如果从商店入口，则什么广告都不播放
        if (whichCallMe == UIWindows.Shop)
        {
            return;
        }

        //任务中不弹出全屏广告
        if (!MissionCtrl.IsInMission())
        {
            //播放全屏广告
            bool bCanShowFullScreenAD = AndroidUnityInteract.CanShowFullScreen();
            if (bCanShowFullScreenAD)
            {
                HasShowFullScreenTimes++;
                if (HasShowFullScreenTimes < 3)
                {
                    AndroidUnityInteract.showFullScreenSmall();
                }
                else
                {
                    if (LimitedOfferLoader.CanShowSpecialOffer())
                    {
                        UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_SpecialOffer_Show, UIWindows.UIDieRecover);
                        HasShowFullScreenTimes = 0;
                    }
                    else
                    {
                        AndroidUnityInteract.showFullScreenSmall();
                    }
                }
            }
        }
    }

    public void Hide(object param)
    {
        // Buttons are disabled at once so nothing can be clicked during the close animation. Time
        // scale is restored through GameCtrl.RecoverTimeScale rather than set to a fixed value.
        this.DisableButtons();

        GameCtrl.RecoverTimeScale();

        UI_Manage.GetInstance().PopInputEscapeLisener(this.KeyEscapeClicked);

        uiAnimationCtrl.Hide(false);
    }

    public void AnimationOutFinished()
    {
        gameObject.SetActiveRecursively(false);
    }

    void ButtonOnClicked(GameObject button)
    {
        if (button == buttonStore.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
            
            // Switches from the environment sound to the main music, then hides this window and
            // opens the weapon shop with UIDieRecover as the caller.
            AudioController.GetInstance().ClearMusic(AudioName.env);
            AudioController.GetInstance().PlaySound(AudioName.music_main);

            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_DiedRecover_Hide, null);
            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, new ShopParam(ShopWindow.Weapon,UIWindows.UIDieRecover));
        }
        else if (button == buttonRest.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);

            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_DiedRecover_Hide, null);
            GameCtrl.SetTimeScale(1.0f);

            // Going back to the bar sets health to 10, clears the failed mission and sets
            // ShouldRevival before the scene change.
            MyPlayerLoader.GetMyPlayerRealtimeData().current_blood = 10;
            MissionCtrl.GetInstance().MissionFailedClear();
            GameDataSave.ShouldRevival = true;
            GameCtrl.GetInstance().Quit(GameScenes.Bar, SceneState.ForFighting);
        }
        else if (button == buttonContinue.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);

            switch (priceType)
            {
                case PriceType.Gem:
                    {
                        // With too little currency, the store for that currency opens and the
                        // method returns, leaving this window open and the player unrevived. With
                        // price 0 the check passes and nothing is deducted.
                        if (GameDataSave.Gem < price)
                        {
                            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gem, UIWindows.UIDieRecover));
                            return;
                        }
                        else
                        {
                            GameDataSave.AddGem(-price);
                        }
                    }
                    break;
                case PriceType.Gold:
                    {
                        if (GameDataSave.Gold < price)
                        {
                            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gold, UIWindows.UIDieRecover));
                            return;
                        }
                        else
                        {
                            GameDataSave.AddGold(-price);
                        }
                    }
                    break;
            }

            // A revival at price 0 uses up one of today's free revivals.
            if (price <= 0)
            {
                GameDataSave.FreeRevivalTimesToday++;
            }

            ContinueGame();
        }
        else if (button == btUnityAds.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
            if (!AMenu.off_ctr)
            {
                // This click does not revive; ContinueGame runs later from
                // UnityAdsPlayedSuccessed.
                AMenu.mInstance.showVideo(13, 0);
            } 
        }
    }

    private void ContinueGame()
    {
        MyPlayerRealtimeData ctrlPlayerData = MyPlayerLoader.GetMyPlayerRealtimeData();
        // Continuing in place refills health to max_blood, unlike the fixed 10 given on the return
        // to the bar.
        ctrlPlayerData.current_blood = ctrlPlayerData.max_blood;

        UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateBlood();
        UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();

        UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_DiedRecover_Hide, null);

        // The controlled player's state machine is told with MyCtrl_RecoverSuccess, addressed by
        // its ID.
        MessageDispatcher.Instance.DispatchMsg(0, GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_RecoverSuccess);
    }

    void UpdateSate()
    {
        LabelDescribe1.gameObject.SetActiveRecursively(false);//Label_Describe1玩家死亡描述1
        LabelDescribe2.gameObject.SetActiveRecursively(false);//Label_Describe2玩家死亡描述2
        objectMoneyCost.SetActiveRecursively(false);
        objectFree.SetActiveRecursively(false);

        // A free revival needs a VIP FreeContinueTimes above 0. On a new day the day is saved, the
        // used count is reset to 0 and the revival is free. On the same day it is free while fewer
        // revivals than the allowance have been used. Example with 2 allowed: used 0 shows x2,
        // used 1 shows x1, and used 2 falls to the paid branch at price 5.
        bool isFreeRevival = false;
        int VipFreeChance = GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.FreeContinueTimes;
        if (VipFreeChance > 0)
        {
            if (GameDataSave.FreeRevivalDayTime != MathfVec.GetNativeDayTime())
            {
                GameDataSave.FreeRevivalDayTime = MathfVec.GetNativeDayTime();
                GameDataSave.FreeRevivalTimesToday = 0;
                isFreeRevival = true;
            }
            else if (GameDataSave.FreeRevivalTimesToday < VipFreeChance)
            {
                isFreeRevival = true;
            }
        }

        if (isFreeRevival)
        {
            LabelDescribe1.gameObject.SetActiveRecursively(true);//Label_Describe1玩家死亡描述1
            LabelDescribe2.gameObject.SetActiveRecursively(true);//Label_Describe2玩家死亡描述2
            objectFree.SetActiveRecursively(true);

            lFreeTime.text = "x" + (VipFreeChance - GameDataSave.FreeRevivalTimesToday);

            price = 0;

            // One random index picks matching lines from both description arrays, so
            // PlayerDieDescribe2 must be at least as long as PlayerDieDescribe1.
            int Describe = Random.Range(0, MyString.PlayerDieDescribe1.Length);
            LabelDescribe1.text = MyString.PlayerDieDescribe1[Describe];
            LabelDescribe2.text = MyString.PlayerDieDescribe2[Describe];
        }
        else
        {
            LabelDescribe1.gameObject.SetActiveRecursively(true);//Label_Describe1玩家死亡描述1
            LabelDescribe2.gameObject.SetActiveRecursively(true);//Label_Describe2玩家死亡描述2
            objectMoneyCost.SetActiveRecursively(true);//复活付费提示

            price = 5;

            int Describe = Random.Range(0, MyString.PlayerDieDescribe1.Length);
            LabelDescribe1.text = MyString.PlayerDieDescribe1[Describe];
            LabelDescribe2.text = MyString.PlayerDieDescribe2[Describe];
        }
    }


    #region Unity Ads

    FlexibleRealTimeRegulator m_tTimeRegular = new FlexibleRealTimeRegulator();
    private bool isUnityAdsReady = false;

    void Update()
    {
        // Each time the period ends the regulator is re-armed before the ad button is refreshed.
        if (m_tTimeRegular.IsTimeEnd())
        {
            m_tTimeRegular.ReEnableRegulator();

            UpdateUnityAdsButton();
        }
    }

    void UpdateUnityAdsButton()
    {
    }

    void SetUnityAdsButtonState(bool isReady)
    {
        // Ready shows the shop button sprite and not ready shows a grey background. Show always
        // sets ready, and a played video sets not ready.
        this.isUnityAdsReady = isReady;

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

    public void UnityAdsPlayedSuccessed()
    {
        SetUnityAdsButtonState(false);

        // After a video the revival runs only if this window is still active.
        if (this.gameObject.active)
        {
            ContinueGame();
        }
    }

    #endregion
}
