/*
 * Drives the currency store popup, which fills the same UI_Store_Item slots with either gem or
 * gold packs depending on the StoreParam it is opened with. Show pauses the game with time scale
 * 0, gives each item this parent and its slot index, switches the price type and pushes an escape
 * listener; Hide restores the time scale and pops the listener. Buy clicks come back through
 * BuyClicked, which turns a slot index into a billing index for the current type.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passed boxed as Show's param; whichCall records which window opened the store.
/// </summary>
public struct StoreParam
{
	public PriceType	window;
	public UIWindows	whichCall;

	public StoreParam(PriceType win, UIWindows which)
	{
		window = win;
		whichCall = which;
	}
}

public class UI_Store : MonoInstance<UI_Store>, UIBase
{
	public UI_AnimationCtrl uiAnimationCtrl;

	public UIButton		buttonBack;

	public UILabel		labelName;

	bool				hasSetScale			= false;

	public List<UI_Store_Item> storeItems	= new List<UI_Store_Item>();

	/// <summary>
	/// Null until the first Show, so the first SetPriceType always fills the list.
	/// </summary>
	PriceType			currentPriceType	= PriceType.Null;
	UIWindows			whichCallStore		= UIWindows.PlayingUI;

	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(buttonBack.gameObject).onClick	= ButtonOnClicked;
	}
		
	public void Show(object param)
	{
		GameCtrl.SetTimeScale(0);
		
		if (hasSetScale == false)
		{
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		
		gameObject.SetActiveRecursively(true);

		for (int i = 0; i < storeItems.Count; i++)
			storeItems[i].Init(this, i);
		
		// The param must be a boxed StoreParam; any other type throws at this cast.
		StoreParam sp = (StoreParam)param;
		SetPriceType(sp.window);
		
		whichCallStore = sp.whichCall;
		
		EnableButtons();
		
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);

		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
	}

	public void Hide(object param)
	{
		DisableButtons();
		
		GameCtrl.RecoverTimeScale();
		
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);

		uiAnimationCtrl.Hide(false);
	}

	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void EnableButtons()
	{
		buttonBack.enabled = true;
	}
	
	public void DisableButtons()
	{
		buttonBack.enabled = false;
	}
	
	public void KeyEscapeClicked()
	{
		if (buttonBack.gameObject.active == false)
			return;
		
		ButtonOnClicked(buttonBack.gameObject);
	}
	
	void ButtonOnClicked(GameObject button)
	{
		if ( button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Hide, null);
		}	
	}

	public void BuyClicked(int index)
	{
		switch (currentPriceType)
		{
		case PriceType.Gem:
			// Gem slots are numbered after the gold slots for billing: gem slot 2 bills index 8,
			// and gold slot 2 bills 2.
			index += 6;
			break;
		case PriceType.Gold:
			break;
		}

		BillingManager.instance.callBilling(index);

		AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
	}

	void SetPriceType(PriceType window)
	{
		// Reopening with the same type skips refilling the item sprites, labels and title.
		if (window == currentPriceType)
			return;

		SetStoreList(window);

		switch (window)
		{
		case PriceType.Gem:
			labelName.text = "钻石";
			break;
		case PriceType.Gold:
			labelName.text = "金币";
			break;
		}

		currentPriceType = window;
	}	

	void SetStoreList(PriceType window)
	{
		for (int i = 0; i < storeItems.Count; i++)
			storeItems[i].UpdateSprite(window, i);
	}
}
