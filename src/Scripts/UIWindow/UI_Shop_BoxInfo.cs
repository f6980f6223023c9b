/*
 * Shows one loot box's four current drop slots and a countdown to its next refresh, with a paid
 * early refresh and a help popup. Show stores the box ID, fills the slots through UpdateState and
 * starts a 0.2-second timer. Update then calls UpdateRefresh on each tick, which redraws the
 * countdown and cost and calls UpdateState again once the cooldown has run out. SetItemSpriteLabel
 * supplies each slot's icon, count and owned badge. The refresh section depends on server time and
 * is hidden when that is not ready.
 */
using UnityEngine;

public class UI_Shop_BoxInfo : MonoBehaviour
{
	public UI_Shop_BoxHelp uiHelp;
	
	public UIAtlas AtlasRgba1;
	public UIAtlas AtlasRgba2;
	
	public GameObject objectRefresh;
	public UIButton buttonRefresh;
	public UIButton buttonHelp;

	public UILabel lRefreshTime;
	public UISprite sRefreshCost;
	public UILabel lRefreshCost;
	
	public GameObject allItems;
	
	public GameObject objectItems1;
	public UISprite sItem1;
	public UILabel lItem1;
	public UISprite sOwned1;
	
	public GameObject objectItems2;
	public UISprite sItem2;
	public UILabel lItem2;
	public UISprite sOwned2;
	
	public GameObject objectItems3;
	public UISprite sItem3;
	public UILabel lItem3;
	public UISprite sOwned3;
	
	public GameObject objectItems4;
	public UISprite sItem4;
	public UILabel lItem4;
	public UISprite sOwned4;
	
	private PriceType priceType;
	/// <summary>
	/// Refresh cost computed by UpdateRefresh and checked and spent by the refresh button.
	/// </summary>
	private int priceInt;
	
	/// <summary>
	/// The box currently shown; UpdateRefresh and the refresh button both work on this ID.
	/// </summary>
	private int boxID;

	#region MonoBehaviour
    FlexibleRealTimeRegulator m_tTimeRegulator = new FlexibleRealTimeRegulator();

    void Update()
    {
        if (m_tTimeRegulator.IsTimeEnd())
        {
            m_tTimeRegulator.ReEnableRegulator();
            UpdateRefresh();
        }
    }
	void Start()
	{
		UIEventListener.Get(buttonRefresh.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonHelp.gameObject).onClick = ButtonOnClicked;
	}
	#endregion
	#region public function
	public void Show (int _BoxID)
	{
	    boxID = _BoxID;
		
		gameObject.SetActiveRecursively(true);
		uiHelp.Hide(true);
	
		UpdateState(_BoxID);
		EnableButtons();
		
        m_tTimeRegulator.ResetPeriodTime(0.2f);
		
		// On the first opening ever, the help popup opens automatically, and the saved flag stops
		// it from opening that way again.
		if(!GameDataSave.HasShowBoxHelp){
			ButtonOnClicked(buttonHelp.gameObject);
			GameDataSave.HasShowBoxHelp = true;
		}
		// Without server time the countdown cannot be computed, so the whole refresh section is
		// hidden.
		if(!MathfVec.ServeTimeReady()){
			objectRefresh.SetActiveRecursively(false);
		}
	}
	
	
	
	public void UpdateState(int BoxID)
	{
		this.boxID = BoxID;
		
		// Gives the loader a chance to refresh this box before its indices are read below.
		BoxLoader.CheckShouldRefresh(BoxID);
		
		BoxRealtimeData br = BoxLoader.GetBoxRealtimeData();
		BoxOriData bo = BoxLoader.GetBoxOriData(BoxID);
		
		#region get type
		// The box type selects a block of four drop rows (offset 0, 4, 8 or 12) and the four
		// stored choice indices for that type; an unlisted type leaves the offset and the indices
		// at 0.
		int boxDropIDOffset = 0;
		int index1 = 0, index2 = 0, index3 = 0, index4 = 0;
		
		switch(bo.boxType){
		case BoxType.Wooden:
			boxDropIDOffset = 0;
			index1 = br.WoodenVeryRareIndex;
			index2 = br.WoodenRareIndex;
			index3 = br.WoodenUncommonIndex;
			index4 = br.WoodenCommonIndex;
			break;
		case BoxType.Bronze:
			boxDropIDOffset = 4;
			index1 = br.BronzeVeryRareIndex;
			index2 = br.BronzeRareIndex;
			index3 = br.BronzeUncommonIndex;
			index4 = br.BronzeCommonIndex;
			break;
		case BoxType.Silver:
			boxDropIDOffset = 8;
			index1 = br.SilverVeryRareIndex;
			index2 = br.SilverRareIndex;
			index3 = br.SilverUncommonIndex;
			index4 = br.SilverCommonIndex;
			break;
		case BoxType.Gold:
			boxDropIDOffset = 12;
			index1 = br.GoldVeryRareIndex;
			index2 = br.GoldRareIndex;
			index3 = br.GoldUncommonIndex;
			index4 = br.GoldCommonIndex;
			break;
		}
		#endregion
		
		#region item1
		BoxDropOriData b;
		
		// Slot n reads drop row offset + n - 1, and its index picks one of that row's four
		// entries. For example, a Silver box's third slot reads row 10, and index 2 shows that
		// row's third entry. Any index outside 0 to 3 hides the slot, which stays hidden until
		// Show reactivates the whole hierarchy.
		b = BoxDropLoader.GetBoxDropOriData(boxDropIDOffset + 0);
		switch(index1){
		case 0:
			SetItemSpriteLabel(b.boxDropType1,b.item1_id,b.item1_num,sItem1,lItem1,sOwned1);
			break;
		case 1:
			SetItemSpriteLabel(b.boxDropType2,b.item2_id,b.item2_num,sItem1,lItem1,sOwned1);
			break;
		case 2:
			SetItemSpriteLabel(b.boxDropType3,b.item3_id,b.item3_num,sItem1,lItem1,sOwned1);
			break;
		case 3:
			SetItemSpriteLabel(b.boxDropType4,b.item4_id,b.item4_num,sItem1,lItem1,sOwned1);
			break;
		default:
			objectItems1.SetActiveRecursively(false);
			break;
		}
		
		#endregion
		
		#region item2
		b = BoxDropLoader.GetBoxDropOriData(boxDropIDOffset + 1);
		switch(index2){
		case 0:
			SetItemSpriteLabel(b.boxDropType1,b.item1_id,b.item1_num,sItem2,lItem2,sOwned2);
			break;
		case 1:
			SetItemSpriteLabel(b.boxDropType2,b.item2_id,b.item2_num,sItem2,lItem2,sOwned2);
			break;
		case 2:
			SetItemSpriteLabel(b.boxDropType3,b.item3_id,b.item3_num,sItem2,lItem2,sOwned2);
			break;
		case 3:
			SetItemSpriteLabel(b.boxDropType4,b.item4_id,b.item4_num,sItem2,lItem2,sOwned2);
			break;
		default:
			objectItems2.SetActiveRecursively(false);
			break;
		}
		#endregion
		
		#region item3
		b = BoxDropLoader.GetBoxDropOriData(boxDropIDOffset+2);
		switch(index3){
		case 0:
			SetItemSpriteLabel(b.boxDropType1,b.item1_id,b.item1_num,sItem3,lItem3,sOwned3);
			break;
		case 1:
			SetItemSpriteLabel(b.boxDropType2,b.item2_id,b.item2_num,sItem3,lItem3,sOwned3);
			break;
		case 2:
			SetItemSpriteLabel(b.boxDropType3,b.item3_id,b.item3_num,sItem3,lItem3,sOwned3);
			break;
		case 3:
			SetItemSpriteLabel(b.boxDropType4,b.item4_id,b.item4_num,sItem3,lItem3,sOwned3);
			break;
		default:
			objectItems3.SetActiveRecursively(false);
			break;
		}
		#endregion
		
		#region item4
		b = BoxDropLoader.GetBoxDropOriData(boxDropIDOffset+3);
		switch(index4){
		case 0:
			SetItemSpriteLabel(b.boxDropType1,b.item1_id,b.item1_num,sItem4,lItem4,sOwned4);
			break;
		case 1:
			SetItemSpriteLabel(b.boxDropType2,b.item2_id,b.item2_num,sItem4,lItem4,sOwned4);
			break;
		case 2:
			SetItemSpriteLabel(b.boxDropType3,b.item3_id,b.item3_num,sItem4,lItem4,sOwned4);
			break;
		case 3:
			SetItemSpriteLabel(b.boxDropType4,b.item4_id,b.item4_num,sItem4,lItem4,sOwned4);
			break;
		default:
			objectItems4.SetActiveRecursively(false);
			break;
		}
		#endregion
		
		UpdateRefresh();
	}
	private void UpdateRefresh()
	{
		// Without server time nothing is recalculated, and the label keeps its last text.
		if(!MathfVec.ServeTimeReady()){
			return;	
		}
		BoxOriData bo = BoxLoader.GetBoxOriData(boxID);
		BoxRealtimeData br = BoxLoader.GetBoxRealtimeData();
		
		// Seconds since this box type was last refreshed, by the server clock.
		long timeDiff = 0;
		switch(bo.boxType){
		case BoxType.Wooden:
			timeDiff = MathfVec.GetServeSecondsTime() - br.WoodenRefreshTime;
			break;
		case BoxType.Bronze:
			timeDiff = MathfVec.GetServeSecondsTime() - br.BronzeRefreshTime;
			break;
		case BoxType.Silver:
			timeDiff = MathfVec.GetServeSecondsTime() - br.SilverRefreshTime;
			break;
		case BoxType.Gold:
			timeDiff = MathfVec.GetServeSecondsTime() - br.GoldRefreshTime;
			break;
		}
		
		// cd_time is in hours; the remaining seconds are the cooldown minus the elapsed time.
		int cooldown = bo.cd_time * 3600;
		long shouldRefresh = cooldown - timeDiff;
		// Once the cooldown is over, the slots are refilled. This relies on UpdateState (through
		// BoxLoader.CheckShouldRefresh) moving the refresh time forward, because UpdateState calls
		// back into UpdateRefresh.
		if(shouldRefresh <= 0){
			this.lRefreshTime.text = "00:00:00";
			UpdateState(boxID);
			return;
		}
		
		long hour, min, sec;
		
		// Splits the remaining seconds into hours, minutes and seconds: 3725 s gives 1, 2 and 5,
		// shown as 01:02:05. Each part is padded to two digits, and 100 hours or more show all
		// their digits.
		hour = shouldRefresh/3600;
		min = shouldRefresh % 3600 / 60;
		sec = shouldRefresh % 60;
		
		string time = string.Empty;
		if(hour < 10){
			time = "0" + hour.ToString();
		}
		else{
			time = hour.ToString();
		}
		time = time + ":";
		
		if(min < 10){
			time = time + "0" + min.ToString();
		}
		else{
			time = time + min.ToString();
		}
		time = time + ":";
			
		if(sec < 10){
			time = time + "0" + sec.ToString();
		}
		else{
			time = time + sec.ToString();
		}
		
		this.lRefreshTime.text = time;
		
		// The cost is 2 per started hour left. For 3725 s, the 1 whole hour gives 2, plus 2 for
		// the remaining 125 s, so 4. Exactly 7200 s gives 4 with no extra.
		this.priceInt = (int)(shouldRefresh / 3600 * 2);
		if(shouldRefresh % 3600 > 0){
			this.priceInt += 2;
		}
		
		lRefreshCost.text = priceInt.ToString();
	}
	
	/// <summary>
	/// Fills one slot by drop type. Clothes, guns and knives use the second atlas, show no count
	/// and take the owned badge from their realtime data. Goods use the first atlas, show the count
	/// and never show the badge. An unlisted type leaves the slot untouched.
	/// </summary>
	private void SetItemSpriteLabel(BoxDropType boxDropType, int boxDropID, int boxDropNum, UISprite sItem1, UILabel lItem1, UISprite sOwned1)
	{
		switch(boxDropType){
		case BoxDropType.Clothes:
			sItem1.atlas = this.AtlasRgba2;
			sItem1.spriteName = MyString.ClothesUIName[ClothesLoader.GetClothesOriDataID(boxDropID).src_index];
			sItem1.MakePixelPerfect();
			lItem1.text = string.Empty;
			if(ClothesLoader.GetClothesRealtimeData(boxDropID).own){
				sOwned1.gameObject.SetActiveRecursively(true);
			}else{
				sOwned1.gameObject.SetActiveRecursively(false);
			}
			break;
		case BoxDropType.Goods:
			sItem1.atlas = this.AtlasRgba1;
			sItem1.spriteName = MyString.GetDropItemUIName(GoodsLoader.GetGoodsOriData(boxDropID).dropGoodsType);
			sItem1.MakePixelPerfect();
			lItem1.text = boxDropNum.ToString();
			sOwned1.gameObject.SetActiveRecursively(false);
			break;
		case BoxDropType.Guns:
			sItem1.atlas = this.AtlasRgba2;
			// Integer division maps gun IDs to name entries in groups of eleven, e.g. IDs 0 to 10
			// go to entry 0 and ID 23 goes to entry 2.
			sItem1.spriteName = MyString.UIShopWeaponName[boxDropID/11];
			sItem1.MakePixelPerfect();
			lItem1.text = string.Empty;
			if(GunLoader.GetGunRealtimeData(boxDropID).own){
				sOwned1.gameObject.SetActiveRecursively(true);
			}else{
				sOwned1.gameObject.SetActiveRecursively(false);
			}
			break;
		case BoxDropType.Knifes:
			sItem1.atlas = this.AtlasRgba2;
			// Knife names start 22 entries into the same table.
			sItem1.spriteName = MyString.UIShopWeaponName[22+boxDropID];
			sItem1.MakePixelPerfect();
			lItem1.text = string.Empty;
			if(KnifeLoader.GetKnifeRealtimeData(boxDropID).own){
				sOwned1.gameObject.SetActiveRecursively(true);
			}else{
				sOwned1.gameObject.SetActiveRecursively(false);
			}
			break;
		}
	}
	
	/// <summary>
	/// Deactivates at once, with no animation.
	/// </summary>
	public void Hide ()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void EnableButtons ()
	{
		buttonRefresh.enabled = true;
		buttonHelp.enabled = true;
	}
	
	public void DisableButtons ()
	{
		buttonRefresh.enabled = false;
		buttonHelp.enabled = false;
	}
	#endregion
	#region private function
	private void ButtonOnClicked (GameObject button)
	{
		if (button == buttonRefresh.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1f);
			
			// If the balance in the chosen currency is below the cost, the store opens for that
			// currency. Otherwise the cost is deducted, the box contents are refreshed, the slots
			// and the money display are redrawn, and an analytics counter is incremented.
			switch(priceType){
			case PriceType.Gem:
				if(this.priceInt > GameDataSave.Gem){
					UI_Manage.GetInstance().HandleMessage(
						UI_Manage_Message.UMM_Store_Show,
						new StoreParam(priceType, UIWindows.Shop)
					);
				}else{
					GameDataSave.AddGem(-priceInt);
					BoxLoader.GetBoxRealtimeData().RefreshBox(BoxLoader.GetBoxOriData(boxID).boxType);
					UpdateState(boxID);
					UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.chest_refresh, 1);
				}
				break;
			case PriceType.Gold:
				if(this.priceInt > GameDataSave.Gold){
					UI_Manage.GetInstance().HandleMessage(
						UI_Manage_Message.UMM_Store_Show,
						new StoreParam(priceType, UIWindows.Shop)
					);
				}else{
					GameDataSave.AddGold(-priceInt);
					BoxLoader.GetBoxRealtimeData().RefreshBox(BoxLoader.GetBoxOriData(boxID).boxType);
					UpdateState(boxID);
					UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
                    AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.chest_refresh, 1);
				}
				break;
			}
		}
		else if (button == buttonHelp.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1f);
			
			// The help popup registers its own Escape listener in Show.
			uiHelp.Show();
		}
	}
	#endregion
}
