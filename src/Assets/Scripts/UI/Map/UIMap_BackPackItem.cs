/*
 * Drives one backpack slot on the map screen. Show stores the owning backpack controller and the
 * slot's DropGoodsType, activates the slot and calls UpdateState. UpdateState fills the name,
 * count and max labels from loader data and GameDataSave counters, and decides which of the sell,
 * use and expand buttons appear. Clicks on all four buttons go to ButtonOnClicked, which branches
 * on the stored item type: it opens the sell or expand panel, points the map at an item, switches
 * the backpack's equipment page, opens the weapon shop or uses a blood vial. UseBloodClicked heals
 * the player, spends one vial and then asks the backpack controller to refresh.
 */
using UnityEngine;

public class UI_Map_BackPackItem : MonoBehaviour {
	
	/// <summary>
	/// Owning backpack controller, set by Show. The sell and expand panels, the map controller and
	/// the final refresh in UseBloodClicked are all reached through it, so it is null for any click
	/// that arrives before Show has run.
	/// </summary>
	UI_Map_BackPackCtrl uiBackPack;
	
	public UIButton buttonSell;
	public UIButton buttonExpand;
	public UIButton buttonUse;
	/// <summary>
	/// UpdateState never hides this button and sets its normal sprite to the item's icon, so it
	/// doubles as the slot's picture; clicking it locates the item on the map.
	/// </summary>
	public UIButton buttonAnimalSkin;
	public GameObject objectButtonUse;
	
	public UISprite spritItem;
	public UILabel labelCurNum;
	public UILabel labelMaxNum;
	public UILabel labelName;
	
	/// <summary>
	/// Item type of this slot, stored by Show. ButtonOnClicked and UseBloodClicked branch on this
	/// field rather than on a parameter.
	/// </summary>
	DropGoodsType dropGoodType;
	
	// Use this for initialization
	void Start () {
	
		// All four buttons share one handler, which tells them apart by comparing the clicked
		// GameObject.
		UIEventListener.Get(buttonSell.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonExpand.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonUse.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonAnimalSkin.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show(UI_Map_BackPackCtrl _uiBackPack, DropGoodsType _dropType){
		
		uiBackPack = _uiBackPack;
		dropGoodType = _dropType;
		
		// Activating recursively also re-enables every child button and label. UpdateState runs
		// next, hides the sell, use and expand buttons and re-shows only those that apply.
		this.gameObject.SetActiveRecursively(true);
			
		UpdateState(_dropType);
		
	}
	
	public void Hide(){
		
		this.gameObject.SetActiveRecursively(false);
		
	}
	
	/// <summary>
	/// Changes only isEnabled; which buttons are visible, as chosen by UpdateState, is left as it
	/// is.
	/// </summary>
	public void EnableButtons(){
		buttonSell.isEnabled = true;
		buttonExpand.isEnabled = true;
		buttonUse.isEnabled = true;
		buttonAnimalSkin.isEnabled = true;
	}
	
	public void DisableButtons(){
		buttonSell.isEnabled = false;
		buttonExpand.isEnabled = false;
		buttonUse.isEnabled = false;
		buttonAnimalSkin.isEnabled = false;
	}
	
	void ButtonOnClicked(GameObject button){
		
		// The item button asks the map controller to show where this item type can be found. Each
		// DropGoodsType maps to the AnimalSkinMapType of the same name, except CheetahSkin, which
		// maps to JaguarSkin; Gold, Diamond and any other type do nothing.
		if(button == buttonAnimalSkin.gameObject){
			switch(dropGoodType){
			case DropGoodsType.BearSkin:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.BearSkin);
				break;
			case DropGoodsType.CheetahSkin:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.JaguarSkin);
				break;
			case DropGoodsType.DeerSkin:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.DeerSkin);
				break;
			case DropGoodsType.WolfSkin:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.WolfSkin);
				break;
			case DropGoodsType.FoxSkin:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.FoxSkin);
				break;
			case DropGoodsType.BloodVial:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.BloodVial);
				break;
			case DropGoodsType.BigBloodVial:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.BigBloodVial);
				break;
			case DropGoodsType.PistolAmmo:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.PistolAmmo);
				break;
			case DropGoodsType.ShotgunAmmo:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.ShotgunAmmo);
				break;
			case DropGoodsType.RifleAmmo:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.RifleAmmo);
				break;
			case DropGoodsType.GunPart1:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.GunPart1);
				break;
			case DropGoodsType.GunPart2:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.GunPart2);
				break;
			case DropGoodsType.GunPart3:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.GunPart3);
				break;
			case DropGoodsType.GunPart4:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.GunPart4);
				break;
			case DropGoodsType.WHISKY:
				uiBackPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.WHISKY);
				break;
			}
		}else if(button == buttonSell.gameObject){
			
			// Sell and expand both play the click sound and open the matching backpack panel for
			// the stored type.
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			uiBackPack.uiPackSell.Show(dropGoodType);
			
		}else if(button == buttonExpand.gameObject){
			
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			uiBackPack.uiPackExpand.Show(dropGoodType);
			
		}else if(button == buttonUse.gameObject){
			
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			// Vials are used here, skins switch the backpack to its Blood or Bullet page and may
			// start a tutorial step, and gun parts open the weapon shop. Ammo, whisky, gold and
			// diamond have no case, so they only play the click sound.
			switch(dropGoodType){
			case DropGoodsType.BloodVial:
			case DropGoodsType.BigBloodVial:
				UseBloodClicked();
				break;
			// Fox and deer skins lead to the blood page, checked with CanExpand(false) and
			// CanExpand(true) respectively. For fox the page switch always happens and the
			// tutorial step depends on the check; for deer the page switch depends on the check
			// and the tutorial step always runs.
			case DropGoodsType.FoxSkin:
				uiBackPack.SetEquipmentType(PackWindow.Blood);
				if(BloodLoader.CanExpand(false)){
					UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapItem0_Expand);
				}
				break;
			case DropGoodsType.DeerSkin:
				if(BloodLoader.CanExpand(true)){
					uiBackPack.SetEquipmentType(PackWindow.Blood);
				}
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapItem1_Expand);
				break;
			// Cheetah, bear and wolf skins always open the bullet page. They show a tutorial step
			// only if rifle, shotgun or pistol bullets, respectively, can still be expanded.
			case DropGoodsType.CheetahSkin:
				uiBackPack.SetEquipmentType(PackWindow.Bullet);
				if(BulletLoader.CanExpand(BulletType.Rilfe)){
					UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapItem2_Expand);
				}
				break;
			case DropGoodsType.BearSkin:
				uiBackPack.SetEquipmentType(PackWindow.Bullet);
				if(BulletLoader.CanExpand(BulletType.Shotgun)){
					UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapItem1_Expand);
				}
				break;
			case DropGoodsType.WolfSkin:
				uiBackPack.SetEquipmentType(PackWindow.Bullet);
				if(BulletLoader.CanExpand(BulletType.Pistol)){
					UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapItem0_Expand);
				}
				break;
			// All four gun parts behave alike. On a device flagged as very weak a not-supported
			// hint is shown; otherwise the map is hidden first and the shop opens on its weapon
			// tab, with UIMap passed as the originating window.
			case DropGoodsType.GunPart1:
				if (GameSystemSetting.IsVeryBadPhone()) {
					UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
				}else{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Hide);
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, 
							new ShopParam(ShopWindow.Weapon, UIWindows.UIMap));
				}
				break;
			case DropGoodsType.GunPart2:
				if (GameSystemSetting.IsVeryBadPhone()) {
					UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
				}else{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Hide);
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, 
							new ShopParam(ShopWindow.Weapon, UIWindows.UIMap));
				}
				break;
			case DropGoodsType.GunPart3:
				if (GameSystemSetting.IsVeryBadPhone()) {
					UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
				}else{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Hide);
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, 
							new ShopParam(ShopWindow.Weapon, UIWindows.UIMap));
				}
				break;
			case DropGoodsType.GunPart4:
				if (GameSystemSetting.IsVeryBadPhone()) {
					UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
				}else{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Hide);
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, 
							new ShopParam(ShopWindow.Weapon, UIWindows.UIMap));
				}
				break;
				
			}
		}
	}
	
	public void UseBloodClicked(){
		// While neither the tutorial flag nor the map-tutorial flag is set, and a GameCtrl exists,
		// the game state machine is told that a vial was clicked. This message is sent even when
		// no vial is left.
		if(!GameDataSave.HasPlayedTutorial && !GameDataSave.TutorialMapFinshed){			
			if(GameCtrl.GetInstance() != null){
				MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.ClickedMapUseBlood);
			}
		}
		
		// isBig starts true, so any type other than BloodVial is handled as the big vial.
		bool isBig = true;
		switch(dropGoodType){
		case DropGoodsType.BloodVial:
			isBig = false;
			break;
		case DropGoodsType.BigBloodVial:
			isBig = true;
			break;
		}
		
		// && binds tighter than ||, so this reads as (big and a big vial left) or (small and a
		// small vial left). Example: current 80, max 100, recover 50 gives Mathf.Min(100, 130) =
		// 100, and the big-vial count drops by one.
		if(isBig && GameDataSave.MaxBloodCurNum > 0 || 
			!isBig && GameDataSave.MinBloodCurNum > 0){
			
			BloodOriData data = BloodLoader.GetBloodOriData(isBig);
			MyPlayerRealtimeData mspdata = MyPlayerLoader.GetMyPlayerRealtimeData();
			mspdata.current_blood = Mathf.Min(mspdata.max_blood, data.recover_blood + mspdata.current_blood);
		
			// The count is spent only after healing, and only when the check above passed.
			if(isBig)
				GameDataSave.MaxBloodCurNum --;
			else
				GameDataSave.MinBloodCurNum --;
			
			// Marks the current mission as having used blood, when a MissionCtrl exists.
			if(MissionCtrl.GetInstance() != null){
				MissionCtrl.GetInstance().m_dMissionSpecialData.SetUsedBlood(true);
			}
						
		} 
		
		// The money/blood display, the blood hints and the backpack controller are refreshed
		// whether or not a vial was actually used.
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateBlood();
		UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
		uiBackPack.UpdateState();
		
	}
	
	public void UpdateState(DropGoodsType dropType){
				
	// Sell, use and expand all start hidden, and each case below re-shows what applies. A type
	// with no case, or gold or diamond, leaves all three hidden.
	buttonSell.gameObject.SetActiveRecursively(false);
		buttonUse.gameObject.SetActiveRecursively(false);
		buttonExpand.gameObject.SetActiveRecursively(false);
		
		switch(dropType){
		case DropGoodsType.BloodVial:
		{
			BloodOriData data = BloodLoader.GetBloodOriData(false);
			
			MyPlayerRealtimeData mspdata = MyPlayerLoader.GetMyPlayerRealtimeData();
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.MinBloodCurNum.ToString();
			labelMaxNum.text = "MAX:"+GameDataSave.MinBloodMaxNum.ToString();
			
			// Use appears only with at least one small vial in stock and the player below full
			// health. At 100 of 100 health it stays hidden even with vials left.
			if(GameDataSave.MinBloodCurNum > 0 && 
				mspdata.current_blood < mspdata.max_blood){
				
				buttonUse.gameObject.SetActiveRecursively(true);
				
			} 
			
			// Expand appears only while the small-vial capacity can still be raised.
			if(BloodLoader.CanExpand(false)){
				buttonExpand.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.BloodVial);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		case DropGoodsType.BigBloodVial:
		{
			BloodOriData data = BloodLoader.GetBloodOriData(true);
			
			MyPlayerRealtimeData mspdata = MyPlayerLoader.GetMyPlayerRealtimeData();
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.MaxBloodCurNum.ToString();
			labelMaxNum.text = "MAX:"+GameDataSave.MaxBloodMaxNum.ToString();
			
			// Same rule as the small vial, checked against the big-vial count and BloodLoader data
			// for the big vial.
			if(GameDataSave.MaxBloodCurNum > 0 && 
				mspdata.current_blood < mspdata.max_blood){
				
				buttonUse.gameObject.SetActiveRecursively(true);
				
			} 
			
			if(BloodLoader.CanExpand(true)){
				buttonExpand.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.BigBloodVial);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		// Ammo shows its count and cap and can only be expanded; use and sell stay hidden.
		case DropGoodsType.PistolAmmo:
		{
			BulletOriData data = BulletLoader.GetBulletOriData(BulletType.Pistol);
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.PistolBullet.ToString();
			labelMaxNum.text = "MAX:"+GameDataSave.PistolBulletMax.ToString();
			
			if(BulletLoader.CanExpand(BulletType.Pistol)){
				buttonExpand.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.PistolAmmo);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		case DropGoodsType.ShotgunAmmo:
		{
			BulletOriData data = BulletLoader.GetBulletOriData(BulletType.Shotgun);
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.ShotgunBullet.ToString();
			labelMaxNum.text = "MAX:"+GameDataSave.ShotgunBulletMax.ToString();
			
			if(BulletLoader.CanExpand(BulletType.Shotgun)){
				buttonExpand.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.ShotgunAmmo);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		case DropGoodsType.RifleAmmo:
		{
			BulletOriData data = BulletLoader.GetBulletOriData(BulletType.Rilfe);
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.RilfeBullet.ToString();
			labelMaxNum.text = "MAX:"+GameDataSave.RilfeBulletMax.ToString();
			
			if(BulletLoader.CanExpand(BulletType.Rilfe)){
				buttonExpand.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.RifleAmmo);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		// Skins and gun parts take their name from GoodsOriData and hide the max label. They show
		// both sell and use once at least one is owned.
		case DropGoodsType.DeerSkin:
		{
			GoodsOriData data = GoodsLoader.GetGoodsOriData(dropType);
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.AniSkinDeer.ToString();
			labelMaxNum.gameObject.SetActiveRecursively(false);
			
			if(GameDataSave.AniSkinDeer > 0){
				buttonSell.gameObject.SetActiveRecursively(true);
				buttonUse.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.DeerSkin);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		case DropGoodsType.CheetahSkin:
		{
			GoodsOriData data = GoodsLoader.GetGoodsOriData(dropType);
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.AniSkinCheetah.ToString();
			labelMaxNum.gameObject.SetActiveRecursively(false);
			
			if(GameDataSave.AniSkinCheetah > 0){
				buttonSell.gameObject.SetActiveRecursively(true);
				buttonUse.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.CheetahSkin);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		case DropGoodsType.BearSkin:
		{
			GoodsOriData data = GoodsLoader.GetGoodsOriData(dropType);
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.AniSkinBeer.ToString();
			labelMaxNum.gameObject.SetActiveRecursively(false);
			
			if(GameDataSave.AniSkinBeer > 0){
				buttonSell.gameObject.SetActiveRecursively(true);
				buttonUse.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.BearSkin);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		case DropGoodsType.WolfSkin:
		{
			GoodsOriData data = GoodsLoader.GetGoodsOriData(dropType);
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.AniSkinWolf.ToString();
			labelMaxNum.gameObject.SetActiveRecursively(false);
			
			if(GameDataSave.AniSkinWolf> 0){
				buttonSell.gameObject.SetActiveRecursively(true);
				buttonUse.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.WolfSkin);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		case DropGoodsType.FoxSkin:
		{
			GoodsOriData data = GoodsLoader.GetGoodsOriData(dropType);
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.AniSkinFox.ToString();
			labelMaxNum.gameObject.SetActiveRecursively(false);
			
			if(GameDataSave.AniSkinFox> 0){
				buttonSell.gameObject.SetActiveRecursively(true);
				buttonUse.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.FoxSkin);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		case DropGoodsType.GunPart1:
		{
			GoodsOriData data = GoodsLoader.GetGoodsOriData(dropType);
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.GunPart1.ToString();
			labelMaxNum.gameObject.SetActiveRecursively(false);
			
			if(GameDataSave.GunPart1> 0){
				buttonSell.gameObject.SetActiveRecursively(true);
				buttonUse.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.GunPart1);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		case DropGoodsType.GunPart2:
		{
			GoodsOriData data = GoodsLoader.GetGoodsOriData(dropType);
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.GunPart2.ToString();
			labelMaxNum.gameObject.SetActiveRecursively(false);
			
			if(GameDataSave.GunPart2> 0){
				buttonSell.gameObject.SetActiveRecursively(true);
				buttonUse.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.GunPart2);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		case DropGoodsType.GunPart3:
		{
			GoodsOriData data = GoodsLoader.GetGoodsOriData(dropType);
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.GunPart3.ToString();
			labelMaxNum.gameObject.SetActiveRecursively(false);
			
			if(GameDataSave.GunPart3> 0){
				buttonSell.gameObject.SetActiveRecursively(true);
				buttonUse.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.GunPart3);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		case DropGoodsType.GunPart4:
		{
			GoodsOriData data = GoodsLoader.GetGoodsOriData(dropType);
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.GunPart4.ToString();
			labelMaxNum.gameObject.SetActiveRecursively(false);
			
			if(GameDataSave.GunPart4> 0){
				buttonSell.gameObject.SetActiveRecursively(true);
				buttonUse.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.GunPart4);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		// Whisky bottles show sell once at least one is owned, but never get a use button.
		case DropGoodsType.WHISKY:{
			GoodsOriData data = GoodsLoader.GetGoodsOriData(dropType);
			
			labelName.text = data.name;
			labelCurNum.text = "x" + GameDataSave.CollectableBottle;
			labelMaxNum.gameObject.SetActiveRecursively(false);
			
			if(GameDataSave.CollectableBottle> 0){
				buttonSell.gameObject.SetActiveRecursively(true);
			}
			
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.WHISKY);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		// Gold and diamond only set the icon; the labels keep whatever text the previous type left
		// there.
		case DropGoodsType.Gold:{
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.Gold);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
		case DropGoodsType.Diamond:{
			spritItem.spriteName = MyString.GetDropItemUIName(DropGoodsType.Diamond);
			buttonAnimalSkin.normalSprite = spritItem.spriteName;
		}
			break;
			
		}
	}
}
