/*
 * Runs the quick-draw entry panel, where the player sets a bet and starts or leaves the game. Show
 * pauses time, resets the bet to initBet and enables the buttons. All four buttons share
 * ButtonOnClicked, which matches the clicked object against each button. Add and Sub move the bet
 * by addNum within minBet..maxBet. Accept deducts the bet from gems or gold and starts the game.
 * Back closes the mini-game and restores the window that opened it.
 */
using UnityEngine;

public class UI_QuickDrawEnter : MonoBehaviour {
    public UI_AnimationCtrl uiAnimationCtrl;

    private UI_QuickDraw uiQuickDraw;

    public UIButton buttonBack;
    public UIButton buttonAccept;
    public UIButton buttonSub;
    public UIButton buttonAdd;

    public UILabel lBetNum;
    public UISprite sBetType;

    public PriceType priceType = PriceType.Gold;
    public int initBet = 100;
    public int minBet = 50;
    public int maxBet = 500;
    public int addNum = 50;
    /// <summary>
    /// Current bet, shown in lBetNum and read through GetBetNumber.
    /// </summary>
    private int curBet = 100;

    private bool buttonEnable = true;

    void Start() {
        UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonAccept.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonSub.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonAdd.gameObject).onClick = ButtonOnClicked;
    }

    public void Show(UI_QuickDraw _uiSP) {
        GameCtrl.SetTimeScale(0);
        this.uiQuickDraw = _uiSP;
        this.gameObject.SetActiveRecursively(true);

        // The bet resets on every Show, so an earlier choice isn't kept.
        curBet = initBet;
        UpdateBet();

        EnableButtons();

        // AnimationOutFinished, given here as a callback, deactivates the whole panel.
        uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);

        //显示网络广告
        if (!AMenu.off_ctr)
        AMenu.mInstance.showInterstitial(8, 2);
    }

    /// <summary>
    /// enforce=true deactivates the panel at once; false plays the hide animation through
    /// uiAnimationCtrl.
    /// </summary>
    public void Hide(bool enforce) {
        if (enforce) {
            AnimationOutFinished();
        } else {
            uiAnimationCtrl.Hide(false);
        }
    }

    public void AnimationOutFinished() {
        gameObject.SetActiveRecursively(false);
    }

    #region Common
    public void EnableButtons() {
        buttonEnable = true;
        this.buttonBack.isEnabled = true;
        this.buttonAccept.isEnabled = true;
        this.buttonSub.isEnabled = true;
        this.buttonAdd.isEnabled = true;
    }

    public void DisableButtons() {
        buttonEnable = false;
        this.buttonBack.isEnabled = false;
        this.buttonAccept.isEnabled = false;
        this.buttonSub.isEnabled = false;
        this.buttonAdd.isEnabled = false;
    }

	public void KeyEscapeClicked(){
		// Escape acts as Back only while the back button's object is active.
		if (this.buttonBack.gameObject.active){
			this.ButtonOnClicked(this.buttonBack.gameObject);
		}
	}
    #endregion

    #region Event
    void ButtonOnClicked(GameObject button) {
        if (button == this.buttonBack.gameObject) {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1);
            // Order: hide the mini-game through the manager, hide the coin/gem bar, restore the
            // playing UI if it opened this screen, then tell GameCtrl the player left.
            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_QuickDraw_Hide, null);
            UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Coin_Gem);
            UIWindows whichCallMe = this.uiQuickDraw.uiPara.whichCallMe;
            switch (whichCallMe) {
                case UIWindows.PlayingUI:
                    UI_Manage.GetInstance().uiPlayingUICreator.ShowUICommon();
                    UI_Manage.GetInstance().uiPlayingUICreator.EnableButtons();
                    break;
            }
            GameCtrl.GetInstance().QdGameOverLeave();
        } else if (button == this.buttonAccept.gameObject) {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
            AcceptDrawGame();
        } else if (button == this.buttonAdd.gameObject) {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
            // Example: bet 480 plus 50 is clamped to 500. In the Sub branch, 50 minus 50 is
            // clamped back to 50.
            curBet = Mathf.Clamp(curBet + addNum, minBet, maxBet);
            UpdateBet();
        } else if (button == this.buttonSub.gameObject) {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
            curBet = Mathf.Clamp(curBet - addNum, minBet, maxBet);
            UpdateBet();
        }
    }
    #endregion

    #region Logic

    /// <summary>
    /// Refreshes the currency icon and the amount. Price types other than Gem and Gold leave the
    /// icon as it was.
    /// </summary>
    public void UpdateBet() {
        switch (priceType) {
            case PriceType.Gem:
                sBetType.spriteName = MyString.CommonGemName;
                break;
            case PriceType.Gold:
                sBetType.spriteName = MyString.CommonGoldName;
                break;
        }
        lBetNum.text = curBet.ToString();
    }

    private void AcceptDrawGame() {
        int myMoney = 0;
        switch (priceType) {
            case PriceType.Gem:
                myMoney = GameDataSave.Gem;
                // With too little money (e.g. 80 gems for a bet of 100), the store for that
                // currency opens and nothing is deducted or started.
                if (myMoney < curBet) {
                    this.uiQuickDraw.CommonButtonClicked(UICommonButtons.GemAdd);
                    return;
                } else {
                    GameDataSave.AddGem(-curBet);
                }
                break;
            case PriceType.Gold:
                myMoney = GameDataSave.Gold;
                if (myMoney < curBet) {
                    this.uiQuickDraw.CommonButtonClicked(UICommonButtons.GoldAdd);
                    return;
                } else {
                    GameDataSave.AddGold(-curBet);
                }
                break;
        }
        // Once paid, the buttons are disabled, the money display is refreshed and the game starts.
        uiQuickDraw.DisableButtons();
        UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
        GameCtrl.GetInstance().AcceptDrawGame();

        // Sends one play analytics event per known scene; other scenes send none.
        switch(GameSceneCtrl.GetCurrentScene()){
        case GameScenes.NoviceVillage:
            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.draw_gamea_play,1);
            break;
        case GameScenes.Canyon:
            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.draw_gameb_play,1);
            break;
        case GameScenes.Mine:
            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.draw_gamec_play,1);
            break;
        }
    }

    public int GetBetNumber() {
        return curBet;
    }

    public PriceType GetBetType() {
        return priceType;
    }
    #endregion



}
