/*
 * Runs the limited-time offer popup. Show builds one scroll item for each offer that is still
 * buyable and inside its time window. Update then works on a 0.1-second period and keeps the buy
 * button, price, countdown and arrows in step with whichever item the center-on-child scroller has
 * centered. UpdateState(int) fills in one offer's price and remaining time and records it in
 * curID, which the buy button bills against. Hide marks the screen as seen, which changes later
 * tutorial and scroll behavior, and the hide animation's callback deactivates the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_SpecialOffer : MonoInstance<UI_SpecialOffer>, UIBase
{
	public UI_AnimationCtrl		uiAnimationCtrl;
	public UIButton				buttonBack;
	public UIButton				buttonBuy;
	public UIButton				buttonLeft;
	public UIButton				buttonRight;
	public UILabel				labelCost;
	public UILabel				labelTimeLeft;

	public GameObject			specialOfferItemPrefab;
	public UICenterOnChild		uiCenterOnChild;
	public UIGrid				uiGrid;
	public UIScrollView			uiScrollView;
	public UIPanel				scrollViewPanel;

	public GameObject			objectForTutorial;
	
	/// <summary>
	/// Set after the first Show, so the root scale is forced to one only once.
	/// </summary>
	bool						hasSetScale		= false;

	/// <summary>
	/// Items in the grid, in creation order; Update and the arrow buttons treat neighbors in this
	/// list as the previous and next offer.
	/// </summary>
	List<UI_SpecialOffer_Item>	specialOfferList= new List<UI_SpecialOffer_Item>();

	/// <summary>
	/// Throttles the work in Update to once per period; Show sets the period to 0.1 seconds.
	/// </summary>
	FlexibleRealTimeRegulator	m_tTimeRegulator= new FlexibleRealTimeRegulator();
	
	/// <summary>
	/// Read only by CheckTutorial; while it is 0, the tutorial condition reduces to having at least
	/// two items.
	/// </summary>
	int							CurShowIndex	= 0;
	/// <summary>
	/// ID of the offer last accepted by UpdateState. It stays -1 until one is shown, and the buy
	/// branch requires it to be 0 or more.
	/// </summary>
	int							curID			= -1;

	// Use this for initialization
	void Start ()
	{
		// All four buttons share one handler, which tells them apart by GameObject.
		UIEventListener.Get(buttonBack.gameObject).onClick	= ButtonOnClicked;
		UIEventListener.Get(buttonBuy.gameObject).onClick	= ButtonOnClicked;
		UIEventListener.Get(buttonLeft.gameObject).onClick	= ButtonOnClicked;
		UIEventListener.Get(buttonRight.gameObject).onClick	= ButtonOnClicked;
	}
		
	public void Show(object param)
	{
		if (hasSetScale == false) {
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		
		// The object must be active before CreatItem, because Unity cannot start the centering
		// coroutine on an inactive object.
		gameObject.SetActiveRecursively(true);
		
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);

		// Items are rebuilt on every show, so bought or expired offers drop out.
		CreatItem();
		
		// CheckTutorial must follow CreatItem because it reads the new item count.
		CheckTutorial();
		
		m_tTimeRegulator.ResetPeriodTime(0.1f);

		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
	}
	
	public void CreatItem()
	{
		// DestroyImmediate removes old items at once, so the Reposition below does not lay them
		// out together with the new ones.
		for (int i = 0; i < specialOfferList.Count; i++)
			GameObject.DestroyImmediate(specialOfferList[i].gameObject);

		specialOfferList.Clear();
		
		List<int>  DisplayID = new List<int>();
		
		List<int>  AllID = LimitedOfferLoader.GetLimitedOfferKindIDs();
		
		LimitedOfferOriData		tOri;
		LimitedOfferRealtimeData tRealtime;
		
		// An offer qualifies only if it is unbought and the seconds since its StartTime do not
		// exceed tOri.time. For example, time 3600 with a start 4000 s ago is skipped.
		for (int i = 0; i < AllID.Count; i++)
		{
			tOri = LimitedOfferLoader.GetLimitedOfferOriDataID(AllID[i]);
			
			tRealtime = LimitedOfferLoader.GetLimitedOfferRealtimeData(AllID[i]);
			if (tRealtime.Buyed)
				continue;
			
			if ((MathfVec.GetNativeSeconds() - tRealtime.StartTime) > tOri.time)
				continue;
			
			DisplayID.Add(AllID[i]);
		}
		
		// When nothing qualifies, the first unbought offer is shown even if expired, so the list
		// is empty only when every offer is bought. Its countdown then reads 00:00:00.
		if (DisplayID.Count <= 0)
		{
			for (int i = 0; i < AllID.Count; i++)
			{
				tRealtime = LimitedOfferLoader.GetLimitedOfferRealtimeData(AllID[i]);
				if (tRealtime.Buyed)
					continue;
				DisplayID.Add(AllID[i]);
				break;
			}
		}
		
		for (int i = 0; i < DisplayID.Count; i++)
		{
			GameObject			specialOffer	= (GameObject)Instantiate(specialOfferItemPrefab);
			UI_SpecialOffer_Item so				= specialOffer.GetComponent<UI_SpecialOffer_Item>();
			so.Show(DisplayID[i]);
			specialOfferList.Add(so);
			// Each item is reparented under the grid and has its position and scale reset, so it
			// takes the grid's scale; Reposition then lays the items out.
			specialOffer.transform.parent		= uiGrid.transform;
			specialOffer.transform.localPosition= Vector3.zero;
			specialOffer.transform.localScale	= Vector3.one;
		}
		
		if (DisplayID.Count > 0)
		{
			// Fills in price and timer for the first item before any centering; Update switches to
			// the centered item's offer once it ticks.
			UpdateState(DisplayID[0]);
		}
		else
		{
			// With nothing to show, buy and both arrows are hidden. Update returns early on an
			// empty list, so they stay hidden.
			buttonBuy.gameObject.SetActiveRecursively	(false);
			buttonLeft.gameObject.SetActiveRecursively	(false);
			buttonRight.gameObject.SetActiveRecursively	(false);
		}
		
		uiGrid.Reposition();
		uiScrollView.ResetPosition();
		
		StartCoroutine(ScrollToFirstItem());
	}
	
	void Update()
	{
		if (m_tTimeRegulator.IsTimeEnd())
		{
			// Restarts the period so the next refresh comes one period later.
			m_tTimeRegulator.ReEnableRegulator();

			if (specialOfferList.Count <= 0)
				return;

			for (int i = 0; i < specialOfferList.Count; i++)
			{
				// Only the centered item drives the state; if no item matches, nothing changes on
				// this tick.
				if (specialOfferList[i].gameObject == uiCenterOnChild.centeredObject)
				{
					UpdateState(specialOfferList[i].ID);
					
					// Both arrows are turned on first, then the arrow at each end of the list is
					// turned off, so with a single item both end up hidden.
					buttonLeft.gameObject.SetActiveRecursively	(true);
					buttonRight.gameObject.SetActiveRecursively	(true);
					
					if (i == 0)
					{
						buttonLeft.gameObject.SetActiveRecursively	(false);
						if (specialOfferList.Count == 1)
						{
							buttonRight.gameObject.SetActiveRecursively	(false);
							
							// The tutorial hint is cleared once the last item is centered or only
							// one item exists.
							if (objectForTutorial.active == true)
								objectForTutorial.SetActiveRecursively(false);
						}
					}
					else if (i == specialOfferList.Count - 1)
					{
						buttonRight.gameObject.SetActiveRecursively	(false);
						
						if (objectForTutorial.active == true)
							objectForTutorial.SetActiveRecursively(false);
							
						if (specialOfferList.Count == 1)
							buttonLeft.gameObject.SetActiveRecursively	(false);
					}

					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Refreshes the offer already shown, used by the creator; it is ignored while the popup is
	/// inactive.
	/// </summary>
	public void UpdateState()
	{
		if (gameObject.active == false)
			return;
		UpdateState(curID);
	}
	
	void UpdateState(int ID)
	{
		// Unknown IDs, including the initial -1, are ignored and leave curID unchanged.
		if (LimitedOfferLoader.GetLimitedOfferKindIDs().Contains(ID) == false)
			return;
		
		LimitedOfferOriData		ori = LimitedOfferLoader.GetLimitedOfferOriDataID(ID);
		LimitedOfferRealtimeData tRealtime = LimitedOfferLoader.GetLimitedOfferRealtimeData(ID);
		
		if (tRealtime.Buyed)
		{
			buttonBuy.gameObject.SetActiveRecursively(false);
			
			labelTimeLeft.text = "00:00:00";
		}
		else
		{
			if (buttonBuy.gameObject.active == false)
				buttonBuy.gameObject.SetActiveRecursively(true);
				
			// The price text is rewritten only when the offer changes, since this runs every 0.1
			// s.
			if (curID != ID)
			{
				labelCost.text = "$" + ori.price.ToString("#0.00");
			}
				
			// For example, ori.time 7200 with a start 3725 s ago leaves 3475 s: 0 hours, 57
			// minutes and 55 seconds, shown as 00:57:55.
			long RemainSeconds = ori.time - (MathfVec.GetNativeSeconds() - tRealtime.StartTime);
			
			if (RemainSeconds <= 0)
			{
				labelTimeLeft.text = "00:00:00";
				// Returns before curID is assigned, so curID keeps the last offer that still had
				// time left or was bought.
				return;
			}
			else
			{
				long Hour = RemainSeconds / 3600;
				long Minu = (RemainSeconds % 3600) / 60;
				long Seco = RemainSeconds % 60;

				string TimeString = string.Empty;

				// Each part is padded to two digits; hours of 100 or more print in full.
				if (Hour < 10)
					TimeString = "0" + Hour.ToString();
				else
					TimeString = Hour.ToString();

				TimeString += ":";

				if (Minu < 10)
					TimeString += ("0" + Minu.ToString());
				else
					TimeString += (Minu.ToString());

				TimeString += ":";

				if (Seco < 10)
					TimeString += ("0" + Seco.ToString());
				else
					TimeString += (Seco.ToString());
				
				
				labelTimeLeft.text = TimeString;
			}
		}

		curID = ID;
	}
	
	IEnumerator ScrollToFirstItem()
	{
		// Waits one frame so the grid's Reposition has taken effect before centering.
		yield return 0;
		
		if (GameDataSave.HasClickedSpecialOffer == true)
		{
			// Returning visitors land on a random offer. The integer Random.Range excludes the
			// maximum, and on an empty list it gives 0, which the bounds check rejects.
			int i = Random.Range(0, specialOfferList.Count);
			
			if ( i >= 0 && i < specialOfferList.Count)
			{
				uiScrollView.ResetPosition();
				uiCenterOnChild.Recenter();
				uiCenterOnChild.CenterOn(specialOfferList[i].transform);
			}
			else
			{	
				uiScrollView.ResetPosition();
				uiCenterOnChild.Recenter();
			}
		}
		else
		{
			// First-time visitors get a plain recenter onto the nearest item.
			uiScrollView.ResetPosition();
			uiCenterOnChild.Recenter();
		}
	}

	public void Hide(object param)
	{
		// Marks the screen as seen; later shows skip the tutorial hint and start on a random item.
		GameDataSave.HasClickedSpecialOffer = true;

		UI_Manage.GetInstance().uiMainMenuCreator.CheckSpecialOffer();

		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);

		// Deactivation waits for AnimationOutFinished, which runs after the hide animation.
		uiAnimationCtrl.Hide(false);
	}

	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void EnableButtons()
	{
		buttonBack.isEnabled 	= true;
		buttonBuy.isEnabled 	= true;
		buttonLeft.isEnabled 	= true;
		buttonRight.isEnabled 	= true;
	}
	
	public void DisableButtons()
	{
		buttonBack.isEnabled 	= false;
		buttonBuy.isEnabled 	= false;
		buttonLeft.isEnabled 	= false;
		buttonRight.isEnabled 	= false;
	}
	
	public void KeyEscapeClicked()
	{
		if (gameObject.active == false)
			return;
		
		// Escape behaves exactly like the back button.
		ButtonOnClicked(buttonBack.gameObject);
	}
	
	void ButtonOnClicked(GameObject button)
	{
		if ( button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			
			// Back closes through a UI_Manage message rather than calling Hide directly.
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_SpecialOffer_Hide, null);
		}
		else if (button == buttonBuy.gameObject && curID >= 0)
		{
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.LTO_buy, curID);

			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			
			// The billing index is curID plus 12, so offer 0 bills index 12.
			BillingManager.instance.callBilling(curID + 12); //forLimitedOffer
			
			// Refreshes right away so the buy button and timer reflect any change in the offer's
			// purchase state.
			UpdateState(curID);
		}
		else if (button == buttonLeft.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			
			// Finds the centered item and centers its left neighbor; at the first item nothing
			// moves.
			for (int i = 0; i < specialOfferList.Count; i++)
			{
				if (specialOfferList[i].gameObject == uiCenterOnChild.centeredObject)
				{
					if (i > 0)
					{
						uiCenterOnChild.CenterOn(specialOfferList[i - 1].transform);
					}

					break;
				}
			}
		}
		else if (button == buttonRight.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			
			// Same as for the left arrow, moving one item to the right; at the last item nothing
			// moves.
			for (int i = 0; i < specialOfferList.Count; i++)
			{
				if (specialOfferList[i].gameObject == uiCenterOnChild.centeredObject)
				{
					if (i < specialOfferList.Count - 1)
					{
						uiCenterOnChild.CenterOn(specialOfferList[i + 1].transform);
					}
					
					break;
				}
			}
		}
	}
	
	void CheckTutorial()
	{
		// The hint starts hidden and is turned on only for first-time visitors with at least two
		// items.
		objectForTutorial.SetActiveRecursively(false);
		
		if (GameDataSave.HasClickedSpecialOffer == true)
		{
			objectForTutorial.SetActiveRecursively(false);
		}
		else if ( specialOfferList.Count >= 2 && CurShowIndex < specialOfferList.Count - 1)	// keep the tutorial until click next item. it's a special case.
		{
			objectForTutorial.SetActiveRecursively(true);
		}
	}
}
