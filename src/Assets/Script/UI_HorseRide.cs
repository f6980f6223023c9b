/*
 * Hosts the horse-ride screens, switching between a ready-to-enter panel, a riding panel and a
 * game-over panel according to the HorseRideWindows value in a UIHrPara. Show pauses game time,
 * stores the parameter, shows the chosen panel and registers an Escape handler that forwards to
 * the panel uiPara.showWhich names. Hide sets time scale back to 1, hides the coin and gem bar,
 * and closes any panels still active. The bet, timing and sprint methods forward to the ready or
 * riding panel. The common bar's add buttons open the store with this screen as the caller.
 */
using UnityEngine;

/// <summary>
/// Show's parameter: which panel to show first and which window opened this screen.
/// </summary>
public class UIHrPara{
	public HorseRideWindows		showWhich;
	public UIWindows			whichCallMe;
	
	public UIHrPara(){}
	public UIHrPara(HorseRideWindows _windows,UIWindows _whichCall){
		showWhich = _windows;
		whichCallMe = _whichCall;
	}
}

public class UI_HorseRide : MonoInstance<UI_HorseRide>, UIBase {
	public UI_HorseRideEnter			uiHrReady;
	public UI_HorseRideRiding			uiHrRiding;
	public UI_HorseRideGameOver			uiHrGameOver;
	public UI_WordsHintAlpha			uiReady;
	public UI_WordsHintAlpha			uiGo;
	
	private bool hasSetScale = false;
	[HideInInspector]
	public UIHrPara		uiPara = new UIHrPara();
	
	//private
	private bool buttonEnable = true;
	
	// Update is called once per frame
	void Update () {
		if( !buttonEnable ) return;
	}
	
	public void KeyEscapeClicked() {
		if (gameObject.active) {
			switch(uiPara.showWhich) {
			case HorseRideWindows.Ready2Enter:
				uiHrReady.KeyEscapeClicked();
				break;
			case HorseRideWindows.Riding:
				uiHrRiding.KeyEscapeClicked();
				break;
			case HorseRideWindows.GameOver:
				uiHrGameOver.KeyEscapeClicked();
				break;
			}
		}
	}

	public void SetCurrentWindow( HorseRideWindows window, UIWindows whichCallMe){
		uiPara.showWhich = window;
		uiPara.whichCallMe = whichCallMe;
		// All children are deactivated and only the root is reactivated, so every switch starts
		// with all panels hidden before the chosen one is shown.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		switch(uiPara.showWhich) {
		case HorseRideWindows.Ready2Enter:
				// Only Ready2Enter shows the coin and gem bar, whose buttons are routed to
				// CommonButtonClicked.
				UI_Manage.GetInstance().uiCommon.Show(UICommonType.Coin_Gem,CommonButtonClicked);
				uiHrReady.Show(this);
			break;
		case HorseRideWindows.Riding:
				uiHrRiding.Show(this);
			break;
		case HorseRideWindows.GameOver:
				// Moving to GameOver closes the riding panel through its own Hide.
				uiHrRiding.Hide();
				uiHrGameOver.Show(this);
			break;
		}
	}

	public void Show( object param )
	{
		if(!hasSetScale) {
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		GameCtrl.SetTimeScale(0f);
		// Direct cast, so a param of any other type throws InvalidCastException.
		uiPara = (UIHrPara)param;
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		SetCurrentWindow(uiPara.showWhich,uiPara.whichCallMe);
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
	}
	
	public void Hide( object param )
	{
		GameCtrl.SetTimeScale(1f);
		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Coin_Gem);
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		// If the current window's panel is active it closes through its own Hide; otherwise the
		// whole screen is deactivated at once. Any other panels still active are then hidden too.
		// The Ready and GameOver panels get a different bool depending on which of them is
		// current.
		switch(uiPara.showWhich){
		case HorseRideWindows.Ready2Enter:
			if(uiHrReady.gameObject.active)	uiHrReady.Hide(null);
			else gameObject.SetActiveRecursively(false);
			if(uiHrGameOver.gameObject.active) uiHrGameOver.Hide(true);
			if(uiHrRiding.gameObject.active) uiHrRiding.Hide();
			break;
		case HorseRideWindows.Riding:
			gameObject.SetActiveRecursively(false);
			break;
		case HorseRideWindows.GameOver:
			if(uiHrGameOver.gameObject.active) uiHrGameOver.Hide(false);
			else gameObject.SetActiveRecursively(false);
			if(uiHrReady.gameObject.active) uiHrReady.Hide(true);
			if(uiHrRiding.gameObject.active) uiHrRiding.Hide();
			break;
		}
	}
	
	public void EnableButtons()
	{
		buttonEnable = true;
		uiHrReady.EnableButtons();
		uiHrRiding.EnableButtons();
		uiHrGameOver.EnableButtons();
	}
	
	public void DisableButtons()
	{
		buttonEnable = false;
		uiHrReady.DisableButtons();
		uiHrRiding.DisableButtons();
		uiHrGameOver.DisableButtons();
	}
	public void StartRideTime(){
		uiHrRiding.StartRideTime();
	}
	public float GetCostTime()
	{
		return uiHrRiding.GetCostTime();
	}
	public void ArriveDestination(){
		uiHrRiding.ArriveDestination();
	}
	
	/// <summary>
	/// Only the gem and gold add buttons react; any other button is ignored.
	/// </summary>
	public void CommonButtonClicked( UICommonButtons button)
	{
		switch(button){
		case UICommonButtons.GemAdd:
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show,new StoreParam(PriceType.Gem,UIWindows.HorseRideUI));
			break;
		case UICommonButtons.GoldAdd:
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show,new StoreParam(PriceType.Gold,UIWindows.HorseRideUI));
			break;
		}
	}
	
	public PriceType GetBetType()
	{
		return uiHrReady.GetBetType();
	}
	
	public int GetBetNumber()
	{
		return uiHrReady.GetBetNumber();
	}
	public void SetCurrentHorseSprint( float length)
	{
		uiHrRiding.SetCurrentHorseSprint(length);
	}
	public void ShowReady()
	{
		// "Ready" plays with 0.8 and "Go!" with 0.5 as the second argument.
		uiReady.PlayAppearAni("Ready",0.8f);
	}
	public void ShowGo()
	{
		uiGo.PlayAppearAni("Go!",0.5f);
	}
}
