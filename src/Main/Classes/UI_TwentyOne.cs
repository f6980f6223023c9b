/*
 * Hosts the twenty-one screen and switches between an entry panel and a playing panel by the
 * TwentyOneWindows value in the UIToPara passed to Show. Show pauses time, activates only this
 * root, and lets SetCurrentWindow open the matching child. Ready2Enter also shows the shared coin
 * and gem bar, whose add buttons open the store tagged as called from this UI. Escape, button
 * enabling and score calls go to the relevant child, and Hide closes by window type and sets the
 * time scale to 1.
 */
using UnityEngine;

/// <summary>
/// Carries which sub-window to open and which window opened this one.
/// </summary>
public class UIToPara
{
	public TwentyOneWindows 	showWhich;
	public UIWindows			whichCallMe;
	
	public UIToPara(){}
	
	public UIToPara(TwentyOneWindows _windows, UIWindows _whichCall)
	{
		showWhich = _windows;
		whichCallMe = _whichCall;
	}
}

public class UI_TwentyOne : MonoInstance<UI_TwentyOne>, UIBase
{
	public UI_TwentyOneEnter	uiTwentyOneEnter;

	public UI_TwentyOnePlaying	uiTwentyOneShooting;
	
	public UI_WordsHintAlpha	uiBlackjack;
	public UI_WordsHintAlpha	uiBust;
	
	/// <summary>
	/// Replaced by Show's param; the default instance keeps Hide and escape from reading null
	/// before the first Show.
	/// </summary>
	[HideInInspector]
	public UIToPara				uiPara = new UIToPara();
	
	bool						hasSetScale			= false;
	
	/// <summary>
	/// Records the last EnableButtons or DisableButtons call.
	/// </summary>
	bool						buttonEnable 		= true;

	void Update ()
	{
		if (buttonEnable == false)
			return;
	}
	
	public void KeyEscapeClicked()
	{
		if (gameObject.active == false)
			return;
	
		// Ready2Enter routes escape to the entry panel; every other window goes to the playing
		// panel.
		switch (uiPara.showWhich)
		{
		case TwentyOneWindows.Ready2Enter:
			uiTwentyOneEnter.KeyEscapeClicked();
			break;
		default:
			uiTwentyOneShooting.KeyEscapeClicked();
			break;
		}
	}
	
	public void SetCurrentWindow(TwentyOneWindows window, UIWindows whichCallMe)
	{
		uiPara.showWhich = window;
		uiPara.whichCallMe = whichCallMe;
		
		switch (uiPara.showWhich)
		{
		case TwentyOneWindows.Ready2Enter:
			// Shows the coin and gem bar with CommonButtonClicked as its handler, so its add
			// buttons open the store.
			UI_Manage.GetInstance().uiCommon.Show(UICommonType.Coin_Gem, CommonButtonClicked);
			uiTwentyOneEnter.Show(this);
			break;
		default:
			uiTwentyOneShooting.Show(this, uiPara.showWhich);
			break;
		}
	}

	public void Show(object param)
	{
		if (hasSetScale == false)
		{
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		
		GameCtrl.SetTimeScale(0);
		
		// The param must be a UIToPara; any other type throws at this cast.
		uiPara = (UIToPara)param;
		
		// Deactivating the whole tree and then reactivating just the root leaves both panels off
		// until SetCurrentWindow shows one.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;

		SetCurrentWindow(uiPara.showWhich, uiPara.whichCallMe);

		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
	}
	
	public void Hide(object param)
	{
		// Ready2Enter hides through the entry panel if it is open, otherwise it deactivates at
		// once. Values without a case here only get the time scale and escape listener reset.
		switch (uiPara.showWhich)
		{	
		case TwentyOneWindows.Null:
			gameObject.SetActiveRecursively(false);
			break;
		case TwentyOneWindows.Ready2Enter:
			if (uiTwentyOneEnter.gameObject.active == true)
				uiTwentyOneEnter.Hide(null);
			else
				gameObject.SetActiveRecursively(false);

			if (uiTwentyOneShooting.gameObject.active == true)
				uiTwentyOneShooting.Hide();
			break;
		case TwentyOneWindows.Playing_Bet:
			gameObject.SetActiveRecursively(false);
			break;
		}

		// Unpauses by setting the time scale to 1 directly.
		GameCtrl.SetTimeScale(1);
		
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
	}
	
	public void EnableButtons()
	{
		buttonEnable = true;
		
		uiTwentyOneEnter.EnableButtons();
		
		uiTwentyOneShooting.EnableButtons();
	}
	
	public void DisableButtons()
	{
		buttonEnable = false;

		uiTwentyOneEnter.DisableButtons();

		uiTwentyOneShooting.DisableButtons();
	}
	
	public void CommonButtonClicked(UICommonButtons button)
	{
		switch (button)
		{
		case UICommonButtons.GemAdd:
			// Both add buttons open the store tagged with TwentyOneUI as the caller, differing
			// only in price type.
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gem, UIWindows.TwentyOneUI));
			break;
		case UICommonButtons.GoldAdd:
			 UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gold, UIWindows.TwentyOneUI));
			break;
		}
	}

	public void ShowBlackjack()
	{
		uiBlackjack.PlayAppearAni(1);
	}

	public void ShowBust()
	{
		uiBust.PlayAppearAni(1);
	}

	public void UpdateScore(bool Finish)
	{
		uiTwentyOneShooting.UpdateScore(Finish);
	}

	public void SetWindowState(TwentyOneWindowState state)
	{
		// Marks this UI as the caller once the playing panel's state changes.
		uiPara.whichCallMe = UIWindows.TwentyOneUI;
		uiTwentyOneShooting.SetWindowState(state);
	}

	public PriceType GetBetType()
	{
		return uiTwentyOneShooting.GetBetType();
	}
}
