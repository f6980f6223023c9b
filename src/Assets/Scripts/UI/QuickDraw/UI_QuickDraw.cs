/*
 * Hosts the quick-draw mini-game UI, a singleton screen that switches between the enter, shooting
 * and game-over sub-panels and plays word-hint overlays. Show pauses game time, stores the
 * UIQrPara and registers the escape handler. SetCurrentWindow hides all children and shows only
 * the requested sub-panel. Hide sets time scale back to 1, unregisters the escape handler and
 * closes whichever sub-panels are still active. Most of the other methods pass calls on to the
 * enter or shooting sub-panel.
 */
using UnityEngine;

/// <summary>
/// Passed to Show: which sub-panel to open and which window opened the mini-game. The enter panel's
/// back button reads whichCallMe to restore that window.
/// </summary>
public class UIQrPara {
    public QuickDrawWindows showWhich;
    public UIWindows whichCallMe;

    public UIQrPara() {

    }
    public UIQrPara(QuickDrawWindows _windows, UIWindows _whichCall) {
        this.showWhich = _windows;
        this.whichCallMe = _whichCall;
    }
}

public class UI_QuickDraw : MonoInstance<UI_QuickDraw>, UIBase {
    public UI_QuickDrawEnter uiQdReady;
    public UI_QuickDrawShooting uiQdShooting;
    public UI_QuickDrawGameOver uiQdGameOver;

    public UI_WordsHintAlpha uiRounding;
    public UI_WordsHintAlpha uiFire;
    public UI_WordsHintAlpha uiReady;
    public UI_WordsHintAlpha uiTouchResult;
    public UI_WordsHintAlpha uiShootMiss;

    [HideInInspector]
    public UIQrPara uiPara = new UIQrPara() ;

    /// <summary>
    /// Set by EnableButtons and DisableButtons. Update returns early while it is false.
    /// </summary>
    private bool buttonEnable = true;
	private bool hasSetScale = false;
    void Update() {
        if (!buttonEnable) {
            return;
        }

    }
	
    #region UIBase声明

    public void Show(object param) {
		// Scale is forced to one only on the first Show.
		if(!hasSetScale){
			this.transform.localScale = Vector3.one;
			hasSetScale = true;
		}
        GameCtrl.SetTimeScale(0);
        // param must be a UIQrPara; any other type throws at this cast.
        uiPara = (UIQrPara)param;
        // Deactivating the whole hierarchy and then reactivating only the root leaves every
        // sub-panel hidden until one is shown.
        this.gameObject.SetActiveRecursively(false);
        this.gameObject.active = true;
        SetCurrentWindow(uiPara.showWhich, uiPara.whichCallMe);

        // Pushed here and popped in Hide, so each Show must be matched by a Hide.
        UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);


    }
    public void SetCurrentWindow(QuickDrawWindows window, UIWindows whichCallMe) {
        uiPara.showWhich = window;
        uiPara.whichCallMe = whichCallMe;

        this.gameObject.SetActiveRecursively(false);
        this.gameObject.active = true;
        switch (uiPara.showWhich) {
            case QuickDrawWindows.Ready2Enter:
                // Only the enter panel also shows the coin/gem bar, wired to CommonButtonClicked.
                UI_Manage.GetInstance().uiCommon.Show(UICommonType.Coin_Gem, CommonButtonClicked);
                uiQdReady.Show(this);
                break;
            case QuickDrawWindows.Shooting:
                uiQdShooting.Show(this);
                break;
            case QuickDrawWindows.GameOver:
                uiQdGameOver.Show(this);
                break;
        }
    }


    public void Hide(object param) {
        GameCtrl.SetTimeScale(1);
        UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);

        switch (this.uiPara.showWhich) {
            // 注意：1, 如果它本身Enable(false)了，那么不会有OnHide动画
            // 2, 由于隐藏动画可能占用大量时间，需要第二个false使得直接禁用。
            case QuickDrawWindows.Ready2Enter:
                if (this.uiQdReady.gameObject.active) {
                    this.uiQdReady.Hide(false);
                } else {
                    // An already inactive enter panel has no hide animation, so the whole screen
                    // is deactivated directly.
                    this.gameObject.SetActiveRecursively(false);
                }
                if (this.uiQdGameOver.gameObject.active) {
                    this.uiQdGameOver.Hide(true);
                }
                if (this.uiQdShooting.gameObject.active) {
                    this.uiQdShooting.Hide();
                }
                break;
            case QuickDrawWindows.Shooting:
                // Leaving from shooting closes everything at once, with no animation.
                this.gameObject.SetActiveRecursively(false);
                break;
            case QuickDrawWindows.GameOver:
                if (this.uiQdGameOver.gameObject.active) {
                    this.uiQdGameOver.Hide(true);
                } else {
                    this.gameObject.SetActiveRecursively(false);
                }
                if (this.uiQdReady.gameObject.active) {
                    this.uiQdReady.Hide(true);
                }
                if (this.uiQdShooting.gameObject.active) {
                    this.uiQdShooting.Hide();
                }
                break;
        }
    }

    public void EnableButtons() {
        buttonEnable = true;
        this.uiQdReady.EnableButtons();
        this.uiQdShooting.EnableButtons();
        this.uiQdGameOver.EnableButtons();
    }

    public void DisableButtons() {
        buttonEnable = false;
        this.uiQdReady.DisableButtons();
        this.uiQdShooting.DisableButtons();
		this.uiQdGameOver.DisableButtons();
    }

    public void KeyEscapeClicked(){
		// Escape is handled only while the screen is active, and goes to the current sub-panel.
		if (this.gameObject.active){
			switch (this.uiPara.showWhich) {
            case QuickDrawWindows.Ready2Enter:
                this.uiQdReady.KeyEscapeClicked();
                break;
            case QuickDrawWindows.Shooting:
                this.uiQdShooting.KeyEscapeClicked();
                break;
            case QuickDrawWindows.GameOver:
                this.uiQdGameOver.KeyEscapeClicked();
                break;
		    }
		}
    }

    #endregion

    #region UIQrCommon
    /// <summary>
    /// Opens the store for the chosen currency, with this screen recorded as the caller.
    /// </summary>
    public void CommonButtonClicked(UICommonButtons button) {
        switch (button) {
            case UICommonButtons.GemAdd:
                UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gem, UIWindows.QuickDrawUI));
                break;
            case UICommonButtons.GoldAdd:
                UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gold, UIWindows.QuickDrawUI));
                break;
        }
    }
    #endregion

    #region UIQrEnter
    /// <summary>
    /// The bet queries pass through to the enter panel, which holds the current bet.
    /// </summary>
    public PriceType GetBetType() {
        return uiQdReady.GetBetType();
    }

    public int GetBetNumber() {
        return uiQdReady.GetBetNumber();
    }



    #endregion

    #region UIQdShooting


    /// <summary>
    /// The round label embeds QuickDrawCtrl.currentRound, e.g. round 3 shows 3 between the two
    /// characters.
    /// </summary>
    public void ShowShootingRound() {
        string word = "第" + QuickDrawCtrl.currentRound.ToString() + "轮";
        uiRounding.PlayAppearAni(word, 1f);
    }

    public void UpdateShowingState() {
        this.uiQdShooting.UpdateShowingState();
    }

    public void ShowShootingFire() {
        uiFire.PlayAppearAni(0.8f);
    }

    public void ShowReady() {
        uiReady.PlayAppearAni(0.5f);
    }

    public void ShowShootingSuccess() {
        uiTouchResult.PlayAppearAni("Fire", 1f);
    }

    public void ShowShootingFailed() {
        uiTouchResult.PlayAppearAni("Fail", 1f);
    }

    public void ShowShootMiss() {
        uiShootMiss.PlayAppearAni(1.5f);
    }

    /// <summary>
    /// The shooting-indicator and joystick calls below only pass through to the shooting panel.
    /// </summary>
    public void SetCanShootUiActive(bool enable) {
        this.uiQdShooting.SetCanShootUiActive(enable);
    }
    public void SetCanShootUiTarget(Transform target, Camera uiCamera, Camera mainCamera) {
        this.uiQdShooting.SetCanShootUiTarget(target, uiCamera, mainCamera);
    }
    public void SetCanShootUiCanShoot(bool canShoot) {
        this.uiQdShooting.SetCanShootUiCanShoot(canShoot);
    }

    public void SetMyJoystickEnable(bool enable) {
        this.uiQdShooting.SetMyJoystickEnable(enable);
    }
    #endregion

    
}
