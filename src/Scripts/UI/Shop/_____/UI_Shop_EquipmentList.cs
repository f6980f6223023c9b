/*
 * Drives the shop's scrolling equipment list for five categories: weapons, clothes, horses,
 * supplies and boxes. A tab click goes through SetEquipmentType, which switches the preview
 * backdrop and model, restyles the tabs, refills the grid with pooled item widgets and selects the
 * player's current gear as the default. Each item widget calls back into ButtonItemBackClicked to
 * preview, ButtonItemEquipClicked to write the choice into the player's realtime data, or
 * ButtonItemBuyClicked to check and deduct gem or gold. Items move between equipmentList and
 * destroyedList instead of being destroyed. Items are shown with their list position, and
 * selection code indexes equipmentList by item.uiIndex, so the two must agree.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Shop_EquipmentList : MonoBehaviour 
{
	/// <summary>
	/// Set by Show. This is the parent shop whose info panels (pentagon, knife, clothes, supply,
	/// horse, box) this list opens, hides and refreshes.
	/// </summary>
	[HideInInspector] public UI_Shop uiShop;

	public GameObject objectButtonWeapon;

	/// <summary>
	/// The five category tabs. Start routes all their clicks to ButtonOnClicked, which tells them
	/// apart by GameObject.
	/// </summary>
	public UIButton buttonClothes;
	public UIButton buttonGun;
	public UIButton buttonHorse;
	public UIButton buttonSupplies;
	public UIButton buttonBox;
	public UILabel lTypeName;

	/// <summary>
	/// Tab front sprites that SetEquipButton tints with NormalColor, or with FocusColor for the
	/// open category.
	/// </summary>
	public UISprite clothesFront;
	public UISprite gunFront;
	public UISprite horseFront;
	public UISprite suppliesFront;
	public UISprite boxFront;

	/// <summary>
	/// Local y of an unselected tab and of the selected tab. SetEquipButton changes only each tab's
	/// y and keeps its x and z.
	/// </summary>
	public float NormalYpos;
	public float FocusYpos;
	public Color NormalColor = Color.gray;
	public Color FocusColor = Color.white;

	public GameObject ShopItemPrefab;

	public UICenterOnChild uiCenterOnChild;
	public UIGrid uiGrid;
	public UIScrollView uiScrollView;
	public UIPanel scrollViewPanel;
	/// <summary>
	/// Parent for pooled items that are out of use. Show deactivates it so those items stay hidden.
	/// </summary>
	public Transform DestroyedParent;
	/// <summary>
	/// Items now in the grid, in display order. GenerateItems grows or shrinks this list to the
	/// needed count, taking items from destroyedList and returning them to it.
	/// </summary>
	List<UI_Shop_EquipmentItem> equipmentList = new List<UI_Shop_EquipmentItem>();
	List<UI_Shop_EquipmentItem> destroyedList = new List<UI_Shop_EquipmentItem>();
	/// <summary>
	/// Category now shown, or Null after Hide. SetEquipmentType skips the rebuild when asked for
	/// this same type without MustUpdate.
	/// </summary>
	[HideInInspector] public ShopWindow currentEquipType = ShopWindow.Null;
	
	/// <summary>
	/// Selected item, read by GetCurItemID and GetCurItemUIindex. SetDefaultState and
	/// SetCenteredItem set it.
	/// </summary>
	UI_Shop_EquipmentItem curCenterItem;

	/// <summary>
	/// Backdrops switched by SetModelType. All four are hidden first, then the chosen category's
	/// ones are shown.
	/// </summary>
	public GameObject CommonModelBack;
	public GameObject ComonPictureBack;
	public GameObject WeaponModelBack;
	public GameObject SupplyBack;

	/// <summary>
	/// Equipped-weapon slot icons that UpdateItems refreshes for the weapon category.
	/// </summary>
	public UISprite WeaponKnife;
	public UISprite WeaponGunShort;
	public UISprite WeaponGunLong;

	/// <summary>
	/// Cleared by DisableButtons and set by EnableButtons. While it is false, Update skips the
	/// tutorial snap check.
	/// </summary>
	bool buttonEnable = true;

	int backFrameIndex = -1;
	
	/// <summary>
	/// Rest position of the scroll view, captured by ScrollToFirstItem one frame after a rebuild.
	/// OnDragFinished springs short lists back to it.
	/// </summary>
	Vector3 localPosition = Vector3.zero;
	/// <summary>
	/// Tutorial target set by HideBuyForTutorial. While it is null, the snap check in Update does
	/// nothing.
	/// </summary>
	UI_Shop_EquipmentItem WeaponItem;

	void Start () 
	{
		UIEventListener.Get(buttonClothes.gameObject).onClick 	= ButtonOnClicked;
		UIEventListener.Get(buttonGun.gameObject).onClick 		= ButtonOnClicked;
		UIEventListener.Get(buttonHorse.gameObject).onClick 	= ButtonOnClicked;
		UIEventListener.Get(buttonSupplies.gameObject).onClick 	= ButtonOnClicked;
		UIEventListener.Get(buttonBox.gameObject).onClick 		= ButtonOnClicked;
	}
	/// <summary>
	/// Runs only during the unfinished store tutorial, and only after HideBuyForTutorial has picked
	/// a target item.
	/// </summary>
	void Update()
	{
		if (!buttonEnable) return;
		
		if(!GameDataSave.HasPlayedTutorial && !GameDataSave.TutorialStoreFinshed && WeaponItem != null)
		{
			// The clip offset x is divided by this object's x scale and compared with the target
			// item's local x. Once they are within 150 units, the list is centered on the item.
			// Disabling the scroll view right after makes this condition false on later frames, so
			// the message goes out once until the scroll view is enabled again.
			if(uiScrollView.enabled && Mathf.Abs(new Vector3((scrollViewPanel.clipOffset.x) / (transform.localScale.x), (scrollViewPanel.clipOffset.y) / (transform.localScale.y), 0).x - WeaponItem.transform.localPosition.x) < 150)
			{
				uiCenterOnChild.CenterOn(WeaponItem.transform);

				uiScrollView.enabled = false;

				// The state-machine message is sent only when a GameCtrl instance exists.
				if (GameCtrl.GetInstance()!=null){
					MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.WeaponlistKnifeReached);
				}
			}
		}
	}
	/// <summary>
	/// Always rebuilds (MustUpdate true), even when window already equals currentEquipType.
	/// </summary>
	public void Show(ShopWindow window, UI_Shop uiParent)
	{
		uiShop = uiParent;
		DestroyedParent.gameObject.SetActiveRecursively(false);

		SetEquipmentType(window, true);
	}
	public void Hide()
	{
		// Resetting to Null means any later SetEquipmentType call rebuilds the list, even without
		// MustUpdate.
		currentEquipType = ShopWindow.Null;
		this.gameObject.SetActiveRecursively(false);
	}
	/// <summary>
	/// Re-enables the tabs and dragging. DisableButtons is the reverse and also stops the tutorial
	/// check in Update.
	/// </summary>
	public void EnableButtons()
	{
		uiScrollView.enabled = true;
		buttonEnable = true;
		buttonClothes.isEnabled 	= true;
		buttonGun.isEnabled 		= true;
		buttonHorse.isEnabled 		= true;
		buttonSupplies.isEnabled 	= true;
		buttonBox.isEnabled 		= true;
	}
	public void DisableButtons()
	{
		uiScrollView.enabled = false;
		buttonEnable = false;
		buttonClothes.isEnabled 	= false;
		buttonGun.isEnabled 		= false;
		buttonHorse.isEnabled 		= false;
		buttonSupplies.isEnabled 	= false;
		buttonBox.isEnabled 		= false;
	}
	/// <summary>
	/// Plays the click sound and switches to the clicked tab's category. Any other object does
	/// nothing. Clicking the tab that is already open refreshes only the model backdrop, because
	/// SetEquipmentType returns early.
	/// </summary>
	void ButtonOnClicked(GameObject button)
	{
		if (button == buttonClothes.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			SetEquipmentType(ShopWindow.Clothes, false);
		}
		else if(button == buttonGun.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			SetEquipmentType(ShopWindow.Weapon, false);
			
			// During the unfinished store tutorial, a weapon tab click is reported to the game
			// controller's state machine if a GameCtrl instance exists.
			if(!GameDataSave.HasPlayedTutorial && !GameDataSave.TutorialStoreFinshed && GameCtrl.GetInstance()!=null){
				MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.ClickedButtonWeapon);
			}
		}
		else if(button == buttonHorse.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			SetEquipmentType(ShopWindow.Horse, false);
		}
		else if(button == buttonSupplies.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			SetEquipmentType(ShopWindow.Supplies, false);
		}
		else if(button == buttonBox.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			SetEquipmentType(ShopWindow.Box, false);
		}
	}
	/// <summary>
	/// Previews an item without equipping or buying it. It frames the item, points the shop model
	/// at it and refreshes that category's info panel. Guns show the pentagon panel and hide knife
	/// info; knives do the reverse. ButtonItemBuyClicked also calls this first.
	/// </summary>
	public void ButtonItemBackClicked(UI_Shop_EquipmentItem item)
	{
		SetCenteredItem(item);

		switch (item.shopType)
		{
			case ShopWindow.Weapon:
				
				switch (item.weaponType)
				{
					case WeaponType.Gun_Short:
					case WeaponType.Gun_Long:
					
						UI_Shop_Model.Instance.WeaponChangeClicked(item.weaponType, item.ID);
						uiShop.uiPentagon.Show(item.ID);
						uiShop.uiKnifeInfo.Hide();
						break;
						
					case WeaponType.Knife:

						UI_Shop_Model.Instance.WeaponChangeClicked(item.weaponType, item.ID);
						uiShop.uiPentagon.Hide();
						uiShop.uiKnifeInfo.Show(item.ID);
						break;
				}
				break;
			case ShopWindow.Clothes:
				
				UI_Shop_Model.Instance.ClothesChangeClicked(item.clothesType, item.ID);
				// The clothes panel reads head, body and pant IDs back from the shop model after
				// the change. It therefore shows the previewed piece together with the other two
				// pieces the model holds.
				uiShop.uiClothesInfo.UpdateState(UI_Shop_Model.Instance.GetHeadID(), UI_Shop_Model.Instance.GetBodyID(), UI_Shop_Model.Instance.GetPantID());
				break;

			case ShopWindow.Supplies:

				UI_Shop_Model.Instance.SupplayChangeClicked(item.supplyType, item.ID);
				uiShop.uiSupply.UpdateState(item.supplyType, item.ID);
				break;
				
			case ShopWindow.Horse:
			
				UI_Shop_Model.Instance.HorseChangeClicked(item.ID);
				uiShop.uiHorseInfo.UpdateState((int)item.ID);
				break;
				
			case ShopWindow.Box:
			
				UI_Shop_Model.Instance.BoxChangeClicked(item.ID);
				uiShop.uiBoxInfo.UpdateState(item.ID);
				break;
		}

		backFrameIndex = item.uiIndex;
	}
	/// <summary>
	/// Makes the item the player's current choice by writing to MyPlayerRealtimeData, then
	/// refreshes all item sprites and weapon slot icons through UpdateItems. Supplies and boxes
	/// only update the preview and panel here, because they have no equipped slot.
	/// </summary>
	public void ButtonItemEquipClicked(UI_Shop_EquipmentItem item)
	{
		SetCenteredItem(item);

		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		
		switch (item.shopType)
		{
			case ShopWindow.Weapon:

				UI_Shop_Model.Instance.WeaponChangeClicked(item.weaponType, item.ID);

				switch (item.weaponType)
				{
					case WeaponType.Gun_Short:

						uiShop.uiKnifeInfo.Hide();
						uiShop.uiPentagon.Show(item.ID);
						
						// A short gun becomes the active weapon and fills the pistol slot. The
						// long gun slot is left as it was.
						data.isUsingGun = true;
						data.gun_kind_ID = item.ID;
						data.pistol_ID = item.ID;
						
						UI_Manage.GetInstance().uiPlayingUICreator.ShopWeaponChange(item.ID, true);

						break;
						
					case WeaponType.Gun_Long:

						uiShop.uiKnifeInfo.Hide();
						uiShop.uiPentagon.Show(item.ID);
						
						data.isUsingGun = true;
						data.gun_kind_ID = item.ID;
						data.long_gun_ID = item.ID;
						
						UI_Manage.GetInstance().uiPlayingUICreator.ShopWeaponChange(item.ID, true);

						break;
						
					case WeaponType.Knife:

						uiShop.uiKnifeInfo.Show(item.ID);
						uiShop.uiPentagon.Hide();

						// Equipping a knife only turns isUsingGun off. The gun slot IDs stay, so
						// the last gun is kept.
						data.isUsingGun = false;
						data.knife_ID = item.ID;
						
						UI_Manage.GetInstance().uiPlayingUICreator.ShopWeaponChange(item.ID, false);
						break;
				}
				
				break;
				
			case ShopWindow.Clothes:
				
				UI_Shop_Model.Instance.ClothesChangeClicked(item.clothesType, item.ID);

				switch (item.clothesType)
				{
					case ClothesType.Head:
					
						// The live character is redressed only when the piece actually changes and
						// a GameCtrl instance exists. Re-equipping the same piece only updates the
						// panel.
						if(data.head_ID != item.ID){
							
							data.head_ID = item.ID;

							if (GameCtrl.GetInstance()!=null) {
								GameCtrl.GetInstance().ChangeClothes(item.clothesType, item.ID);
							}
						}
						break;

					case ClothesType.Body:
						
						if(data.body_ID != item.ID){

							data.body_ID = item.ID;

							if (GameCtrl.GetInstance()!=null) {
                                GameCtrl.GetInstance().ChangeClothes(item.clothesType, item.ID);
							}
						}
						break;

					case ClothesType.Pants:
						
						if(data.pant_ID != item.ID){

							data.pant_ID = item.ID;

							if (GameCtrl.GetInstance()!=null) {
                                GameCtrl.GetInstance().ChangeClothes(item.clothesType, item.ID);
							}
						}
						break;
				}

				// The panel is rebuilt from the saved player data, so it shows all three equipped
				// pieces.
				uiShop.uiClothesInfo.UpdateState(data.head_ID, data.body_ID, data.pant_ID);
				break;
				
			case ShopWindow.Supplies:
			
				UI_Shop_Model.Instance.SupplayChangeClicked(item.supplyType, item.ID);
				
				uiShop.uiSupply.UpdateState(item.supplyType, item.ID);
				break;
				
			case ShopWindow.Horse:
			
				UI_Shop_Model.Instance.HorseChangeClicked(item.ID);
				
				// The horse ID is compared before it is overwritten below, so ChangeHorse runs
				// only on a real change.
				if(data.horse_ID != item.ID){

					if (GameCtrl.GetInstance()!=null) {
                        GameCtrl.GetInstance().ChangeHorse(item.ID);
					}	
				}

				data.horse_ID = item.ID;
				uiShop.uiHorseInfo.UpdateState((int)item.ID);
				break;
				
			case ShopWindow.Box:
			
				UI_Shop_Model.Instance.BoxChangeClicked(item.ID);
				uiShop.uiBoxInfo.UpdateState(item.ID);
				break;
		}
		
		// The refresh uses currentEquipType, the open tab, so the weapon slot icons change only
		// while the weapon tab is shown.
		UpdateItems(currentEquipType);
	}
	/// <summary>
	/// Selects and previews the item first, then tries the purchase. For weapons, clothes, horses
	/// and boxes, the listed price is checked with MoneyEnough and then deducted. On a shortfall,
	/// the store window opens for that price type with the shop as the window to return to. Bought
	/// weapons, clothes and horses are marked own, and their sprite is refreshed. Supplies add to
	/// counters instead of being owned.
	/// </summary>
	public void ButtonItemBuyClicked(UI_Shop_EquipmentItem item)
	{	
		ButtonItemBackClicked(item);
		
		switch (item.shopType)
		{
			case ShopWindow.Weapon:
				
				if(MoneyEnough(item.priceType, item.priceCost))
				{
					MoneyDeduct((PriceType)item.priceType, item.priceCost);

					// The money display is refreshed after the deduction so it shows the new
					// balance.
					UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();

					switch (item.weaponType)
					{
						case WeaponType.Gun_Short:
						case WeaponType.Gun_Long:

							// Short and long guns share one owned flag in the gun realtime data,
							// looked up by ID.
							GunLoader.GetGunRealtimeData(item.ID).own = true;
							AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.gun_buy, 1);
							break;
							
						case WeaponType.Knife:
							
							KnifeLoader.GetKnifeRealtimeData(item.ID).own = true;
							AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.knife_buy, 1);
							break;
					}

					item.UpdateSprite();
				}
				else
				{
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(item.priceType, UIWindows.Shop));
				}
				break;
				
			case ShopWindow.Clothes:
			
				if(MoneyEnough(item.priceType, item.priceCost))
				{
					MoneyDeduct((PriceType)item.priceType, item.priceCost);
					
					UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
					
					ClothesLoader.GetClothesRealtimeData(item.ID).own = true;

					item.UpdateSprite();

					AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.clothes_buy, 1);
				}
				else
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(item.priceType, UIWindows.Shop));
				}
				break;
				
			case ShopWindow.Supplies:
		
				SetCenteredItem(item);
				UI_Shop_Model.Instance.SupplayChangeClicked(item.supplyType, item.ID);
		
				switch (item.supplyType)
				{
					case SupplyType.Bullet:


						// The bullet tutorial flag is set as soon as a bullet item is tapped,
						// before any full-pack or money check.
						GameDataSave.HasShownBuyBulletTutorial = true;

						int BulletEasyId = item.ID;
						
						BulletOriData data = BulletLoader.GetBulletOriData(BulletEasyId);
						
						// bullet_type picks which counter pair to fill: 0 for pistol, 1 for
						// shotgun and 2 for rifle. Any other value changes no counter but still
						// runs the refresh steps after the switch.
						int bulletType = data.bullet_type;

						switch (bulletType)
						{
							case 0://pistol
						

								// Only the free room in the pack is sold, priced in proportion.
								// With price_gold 100, sell_num 50 and 20 free rounds, 20 rounds
								// cost 100/50*20 = 40 gold. A full pack shows the hint and
								// returns, which skips the refresh steps below.
								int canBuyBulletPistol = GameDataSave.PistolBulletMax - GameDataSave.PistolBullet;
								if (canBuyBulletPistol <= 0) {
									UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.PackageIsFull,1.5f);
									return;
								}
								
								int actuallyBuyBulletPistol = Mathf.Min(canBuyBulletPistol, data.sell_num);
								
								int ActuallyBuyBulletPistolPrice = (int)(data.price_gold/data.sell_num*actuallyBuyBulletPistol);
								// Bullets are always paid in gold and checked against the gold
								// balance directly. On a shortfall, though, the store window opens
								// with the item's price type.
								if (ActuallyBuyBulletPistolPrice > GameDataSave.Gold){
									UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show,new StoreParam(item.priceType, UIWindows.Shop));
									return;
								}
								else {
									
									MoneyDeduct (PriceType.Gold, ActuallyBuyBulletPistolPrice);
									
									GameDataSave.PistolBullet += actuallyBuyBulletPistol;
									// After adding, the counter is clamped to its maximum.
									GameDataSave.PistolBullet = Mathf.Min (GameDataSave.PistolBullet, GameDataSave.PistolBulletMax);
									
									AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.ammo_buy, 1);
								}
								break;
								
							case 1:	//shotgun
								
								int canBuyBulletShotgun = GameDataSave.ShotgunBulletMax - GameDataSave.ShotgunBullet;
								if (canBuyBulletShotgun <= 0) {
									UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.PackageIsFull,1.5f);
									return;
								}
								
								int actuallyBuyBulletShotgun = Mathf.Min(canBuyBulletShotgun, data.sell_num);
								
								int ActuallyBuyBulletShotgunPrice = (int)(data.price_gold/data.sell_num*actuallyBuyBulletShotgun);
								if (ActuallyBuyBulletShotgunPrice > GameDataSave.Gold){
									UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show,new StoreParam(item.priceType, UIWindows.Shop));
									return;
								}
								else {
									
									MoneyDeduct (PriceType.Gold, ActuallyBuyBulletShotgunPrice);
									
									GameDataSave.ShotgunBullet += actuallyBuyBulletShotgun;
									GameDataSave.ShotgunBullet = Mathf.Min (GameDataSave.ShotgunBullet, GameDataSave.ShotgunBulletMax);
									
									AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.ammo_buy, 1);
								}
								break;
								
							case 2:	//rifle
								
								int canBuyBulletRifle = GameDataSave.RilfeBulletMax - GameDataSave.RilfeBullet;
								if (canBuyBulletRifle <= 0) {
									UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.PackageIsFull,1.5f);
									return;
								}
								
								int actuallyBuyBulletRifle = Mathf.Min(canBuyBulletRifle, data.sell_num);
								
								int ActuallyBuyBulletRiflePrice = (int)(data.price_gold/data.sell_num*actuallyBuyBulletRifle);
								if (ActuallyBuyBulletRiflePrice > GameDataSave.Gold){
									UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show,new StoreParam(item.priceType, UIWindows.Shop));
									return;
								}
								else {
									
									MoneyDeduct (PriceType.Gold, ActuallyBuyBulletRiflePrice);
									
									GameDataSave.RilfeBullet += actuallyBuyBulletRifle;
									GameDataSave.RilfeBullet = Mathf.Min (GameDataSave.RilfeBullet, GameDataSave.RilfeBulletMax);
									
									AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.ammo_buy, 1);
								}
								break;
						}

						// Reached after a purchase or an unknown bullet type. The early returns
						// above skip all of these refreshes.
						if (GameCtrl.GetInstance()!=null) {
							GameCtrl.GetInstance().BuyedBullets();
						}

						UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
						UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
		
						uiShop.uiSupply.UpdateState(item.supplyType, item.ID);
						break;
						
					case SupplyType.Blood:
				
									// Blood ID 0 uses the MinBlood counters, and every other ID
									// uses the MaxBlood counters. A full pack stops here, before
									// any money check.
									if(item.ID == 0){
										if (GameDataSave.MinBloodCurNum >= GameDataSave.MinBloodMaxNum){
											UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.PackageIsFull,1.5f);
											return;
										}
									}
									else{
										if (GameDataSave.MaxBloodCurNum >= GameDataSave.MaxBloodMaxNum){
											UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.PackageIsFull,1.5f);
											return;
										}
									}
									// Each purchase adds exactly one unit at the listed price.
									if(MoneyEnough(item.priceType, item.priceCost))
									{
										
										MoneyDeduct((PriceType)item.priceType, item.priceCost);
										
										UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
										
										if(item.ID == 0)
										{
											GameDataSave.MinBloodCurNum++;
										}
										else
										{
											GameDataSave.MaxBloodCurNum++;
										}


										
										AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.blood_buy, 1);
									}
									else
									{
										UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show,new StoreParam(item.priceType, UIWindows.Shop));
									}

									// The blood hint and the supply panel are refreshed whether or
									// not the purchase went through.
									UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();
						
									uiShop.uiSupply.UpdateState(item.supplyType, item.ID);
									break;
				}
				break;
				
			case ShopWindow.Horse:
			
				if(MoneyEnough(item.priceType, item.priceCost))
				{
					MoneyDeduct((PriceType)item.priceType, item.priceCost);
					UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
					HorseLoader.GetHorseRealtimeData(item.ID).own = true;

					item.UpdateSprite();

					AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.horse_buy, 1);
				}
				else
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show,new StoreParam(item.priceType, UIWindows.Shop));
				}
				break;
				
			case ShopWindow.Box:
			
				// The box data is read up front for its boxType, which is used only when the
				// purchase succeeds.
				BoxOriData data1 = BoxLoader.GetBoxOriData(item.ID);
			
				if(MoneyEnough(item.priceType, item.priceCost))
				{
					MoneyDeduct((PriceType)item.priceType, item.priceCost);

					UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();

					DailyMissionLoader.GetDailyMissionRealtimeData().SetOpenBox(data1.boxType);
                    UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();//检测每日任务状态(完成与否)

					// A paid box counts toward the open-chest achievement, and then the opening
					// view is shown for that box.
					AchievementLoader.GetAchievementRealtimeData().open_chest_num ++;

					uiShop.uiBoxOpen.Show(item.ID);
					
					AudioController.GetInstance().PlaySound(AudioName.ui_chestopen);
					AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.chest_buy, 1);
				}
				else
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show,new StoreParam(item.priceType, UIWindows.Shop));
				}
				// Runs after both outcomes, so the box panel always reflects the current box.
				uiShop.uiBoxInfo.UpdateState(item.ID);
				break;
		}
	}
	/// <summary>
	/// SetModelType runs before the early return, so reselecting the open tab still resets the
	/// backdrops and the preview model. Tab styling, list contents and the default selection are
	/// rebuilt only for a new type or when MustUpdate is set. currentEquipType is updated last,
	/// after the rebuild.
	/// </summary>
	public void SetEquipmentType(ShopWindow type, bool MustUpdate)
	{
		SetModelType(type);
		
		if(currentEquipType == type && !MustUpdate){ return; }
		
		SetEquipButton(type);
		SetEquipList(type);
		SetDefaultState(type);
		
		currentEquipType = type;
	}
	/// <summary>
	/// Resets all five tabs to NormalColor at NormalYpos, then raises and brightens the chosen tab
	/// and sets the title label. For Null or any other type, no tab is highlighted and the label
	/// keeps its last text.
	/// </summary>
	void SetEquipButton(ShopWindow type)
	{
		clothesFront.color	= NormalColor;
		gunFront.color		= NormalColor;
		horseFront.color	= NormalColor;
		suppliesFront.color	= NormalColor;
		boxFront.color		= NormalColor;
		
		// This local has the same name as the field, so tab layout never touches the rest position
		// saved by ScrollToFirstItem.
		Vector3 localPosition = Vector3.zero;
		
		localPosition 					= buttonClothes.transform.localPosition;
		localPosition.y					= NormalYpos;
		buttonClothes.transform.localPosition 	= localPosition;
		
		localPosition 					= buttonGun.transform.localPosition;
		localPosition.y					= NormalYpos;
		buttonGun.transform.localPosition 		= localPosition;
		
		localPosition 					= buttonHorse.transform.localPosition;
		localPosition.y					= NormalYpos;
		buttonHorse.transform.localPosition 	= localPosition;
		
		localPosition 					= buttonSupplies.transform.localPosition;
		localPosition.y					= NormalYpos;
		buttonSupplies.transform.localPosition 	= localPosition;
		
		localPosition 					= buttonBox.transform.localPosition;
		localPosition.y					= NormalYpos;
		buttonBox.transform.localPosition 		= localPosition;
		
		switch (type)
		{
			case ShopWindow.Weapon	:	
				
				lTypeName.text		= "武器";
				gunFront.color		= FocusColor;

				localPosition 					= buttonGun.transform.localPosition;
				localPosition.y					= FocusYpos;
				buttonGun.transform.localPosition 		= localPosition;
				
				break;
			case ShopWindow.Clothes	:	
				
				lTypeName.text		= "衣服";
				clothesFront.color	= FocusColor;
				
				localPosition 					= buttonClothes.transform.localPosition;
				localPosition.y					= FocusYpos;
				buttonClothes.transform.localPosition 	= localPosition;
				
				break;
			case ShopWindow.Supplies:
				
				lTypeName.text		= "供给品";
				suppliesFront.color	= FocusColor;
				
				localPosition 					= buttonSupplies.transform.localPosition;
				localPosition.y					= FocusYpos;
				buttonSupplies.transform.localPosition 	= localPosition;
				
				break;
			case ShopWindow.Horse	:	
				
				lTypeName.text		= "马匹";
				horseFront.color	= FocusColor;
				
				localPosition 					= buttonHorse.transform.localPosition;
				localPosition.y					= FocusYpos;
				buttonHorse.transform.localPosition 	= localPosition;
				
				break;
			case ShopWindow.Box		:	
				
				lTypeName.text		= "宝箱";
				boxFront.color		= FocusColor;
				
				localPosition 					= buttonBox.transform.localPosition;
				localPosition.y					= FocusYpos;
				buttonBox.transform.localPosition 		= localPosition;
				
				break;
		}
	}
	/// <summary>
	/// Hides the knife and pentagon panels and resizes the grid to the category's item count. It
	/// then fills each slot through the item's Show with its index, ID and subtype, and finally
	/// refreshes sprites and slot icons through UpdateItems.
	/// </summary>
	public void SetEquipList(ShopWindow type)
	{
		uiShop.uiKnifeInfo.Hide();
		uiShop.uiPentagon.Hide();

		
		switch (type)
		{
			case ShopWindow.Weapon	:

				List<int> gunIDs 		= GunLoader.GetGunKindIDs();
				List<int> knifeIDs 		= KnifeLoader.GetKnifeKindIDs();
				// Guns fill the first slots and knives follow. With 5 guns and 3 knives, 8 items
				// are made, and slot 6 shows knifeIDs[1].
				int numberOfGuns 		= gunIDs.Count;
				
				GenerateItems(gunIDs.Count + knifeIDs.Count);
				
				for (int i = 0; i < equipmentList.Count; i++)
				{
					if (i < numberOfGuns)
					{
						GunType gunType = (GunType)GunLoader.GetGunOriData(gunIDs[i]).gun_type;

						// Pistol and DoubleGun count as short guns. Every other gun type is long.
						switch (gunType)
						{
							case GunType.Pistol		:
							case GunType.DoubleGun	:

								equipmentList[i].Show(this, i, gunIDs[i], ShopWindow.Weapon, WeaponType.Gun_Short);
								break;

							default:

								equipmentList[i].Show(this, i, gunIDs[i], ShopWindow.Weapon, WeaponType.Gun_Long);
								break;
						}
					}
					
					else
					{
						equipmentList[i].Show(this, i, knifeIDs[i - numberOfGuns], ShopWindow.Weapon, WeaponType.Knife);
					}
				}
				
				break;
				
			case ShopWindow.Clothes	:	
			
				List<int> clothesIDs 	= ClothesLoader.GetClothesKindIDs();

				GenerateItems(clothesIDs.Count);

				for (int i = 0; i < equipmentList.Count; i++)
				{
					ClothesType clothesType = ClothesType.Head;
					
					// The clothes subtype comes from the slot position, cycling head, body, pants.
					// Slot 4 gives 4 % 3 = 1, which is body. The IDs from ClothesLoader are paired
					// with subtypes in that repeating order.
					if(i%3==0){		clothesType = ClothesType.Head;		}
					else if(i%3==1){clothesType = ClothesType.Body;		}
					else{			clothesType = ClothesType.Pants;	}
					
					equipmentList[i].Show(this, i, clothesIDs[i], ShopWindow.Clothes, clothesType);
				}
				break;
				
			case ShopWindow.Supplies:
			
				List<int> bulletIDs 	= BulletLoader.GetBulletKindIDs();
				List<int> bloodIDs 		= BloodLoader.GetBloodKindIDs();
				int numberOfBullets 	= bulletIDs.Count;
				int numberOfBloods 		= bloodIDs.Count;
				
				GenerateItems(bulletIDs.Count+bloodIDs.Count);
				
				// Bullets take the even slots and blood the odd ones. With 3 of each, bullets sit
				// at 0, 2 and 4 and blood at 1, 3 and 5.
				for (int i = 0; i < bulletIDs.Count; i++)
				{
					equipmentList[2*i + 0].Show(this, 2*i + 0, bulletIDs[i], ShopWindow.Supplies, SupplyType.Bullet);
				}
				for (int i = 0; i < bloodIDs.Count; i++)
				{
					equipmentList[2*i + 1].Show(this, 2*i + 1, bloodIDs[i], ShopWindow.Supplies, SupplyType.Blood);
				}
				
				break;
				
			case ShopWindow.Horse	:	
			
				List<int> horseIDs 		= HorseLoader.GetHorseKindIDs();

				GenerateItems(horseIDs.Count);
				
				for (int i = 0; i < equipmentList.Count; i++)
				{
					// Horses and boxes have no subtype, so null is passed.
					equipmentList[i].Show(this, i, (int)horseIDs[i], ShopWindow.Horse, null);
				}
				break;
				
			case ShopWindow.Box		:	

				List<int> boxIDs		= BoxLoader.GetBoxKindIDs();

				GenerateItems(boxIDs.Count);
				
				for (int i = 0; i < equipmentList.Count; i++)
				{
					equipmentList[i].Show(this, i, boxIDs[i], ShopWindow.Box, null);
				}
				break;
		}

		UpdateItems(type);
	}
	/// <summary>
	/// Resizes equipmentList to exactly number items. Growing first takes items from the tail of
	/// destroyedList, then instantiates the prefab for the rest: going from 4 items to 9 with 3
	/// pooled reuses those 3 and creates 2. Shrinking moves the items past number into the pool:
	/// going from 9 to 5 deactivates items 5 to 8 and parents them under DestroyedParent.
	/// </summary>
	void GenerateItems(int number)
	{
		int numberOfItems = equipmentList.Count;
		
		if(numberOfItems < number)
		{
			int retrieveNumber = Mathf.Min(number - numberOfItems, destroyedList.Count);
			
			List<UI_Shop_EquipmentItem> retrieveItems = destroyedList.GetRange(destroyedList.Count - retrieveNumber, retrieveNumber);
			
			destroyedList = destroyedList.GetRange(0, destroyedList.Count - retrieveNumber);
			
			for (int i = 0; i < retrieveItems.Count; i++)
			{
				equipmentList.Add(retrieveItems[i]);
				GameObject itemObject = retrieveItems[i].gameObject;
				
				// A reused widget is reset to the grid origin at unit scale and told that its
				// parent changed, so it picks up the grid's panel.
				itemObject.transform.parent 		= uiGrid.transform;
				itemObject.transform.localPosition 	= Vector3.zero;
				itemObject.transform.localScale 	= Vector3.one;
				
				itemObject.SetActiveRecursively(true);
				itemObject.GetComponent<UIWidget>().ParentHasChanged();
			}
			
			numberOfItems = equipmentList.Count;
			
			for (int i = numberOfItems; i < number; i++)
			{
				GameObject item = Instantiate(ShopItemPrefab) as GameObject;
				equipmentList.Add(item.GetComponent<UI_Shop_EquipmentItem>());
				
				item.transform.parent 		= uiGrid.transform;
				item.transform.localPosition 	= Vector3.zero;
				item.transform.localScale 		= Vector3.one;
				
				item.GetComponent<UIWidget>().ParentHasChanged();
			}
		}
		else if (numberOfItems > number)
		{
			List<UI_Shop_EquipmentItem> destroyItems = equipmentList.GetRange(number, numberOfItems - number);
			
			equipmentList = equipmentList.GetRange(0, number);
			
			for (int i = 0; i < destroyItems.Count; i++)
			{
				destroyedList.Add(destroyItems[i]);
				GameObject itemObject = destroyItems[i].gameObject;
				
				itemObject.SetActiveRecursively(false);
				itemObject.transform.parent = DestroyedParent;
				itemObject.GetComponent<UIWidget>().ParentHasChanged();
			}
		}
		
		// Runs after every call, even when the count did not change. The grid is laid out again,
		// the scroll view is reset and the panel is marked dirty, and ScrollToFirstItem finishes
		// the reset a frame later.
		uiGrid.Reposition();
		
		uiScrollView.ResetPosition();
		
		StartCoroutine(ScrollToFirstItem());
		
		scrollViewPanel.SetDirty();
	}
	/// <summary>
	/// Resets the scroll position again one frame later. Lists of 1 to 6 items may be dragged past
	/// their bounds and are sprung back by OnDragFinished. Longer or empty lists are kept within
	/// bounds by the scroll view.
	/// </summary>
	IEnumerator ScrollToFirstItem()
	{
		yield return null;
		
		uiScrollView.ResetPosition();
		
		if (equipmentList.Count <= 6 && equipmentList.Count > 0) {
			uiScrollView.ShouldRestrictWithinBounds = false;
		} else {
			uiScrollView.ShouldRestrictWithinBounds = true;
		}
		
		uiScrollView.onDragFinished = OnDragFinished;

		// The rest position is captured only for a non-empty list. An empty list keeps the
		// previous value.
		if(equipmentList.Count > 0)
		{
			localPosition = uiScrollView.transform.localPosition;
		}
	}
	/// <summary>
	/// For lists of 1 to 6 items using MomentumAndSpring drag, springs the panel back to the
	/// position captured by ScrollToFirstItem, with strength 8. Longer lists rely on the bounds
	/// restriction instead.
	/// </summary>
	public void OnDragFinished()
	{
		if(equipmentList.Count <= 6 && equipmentList.Count > 0)
		{
			if(uiScrollView.dragEffect == UIScrollView.DragEffect.MomentumAndSpring)
			{
				SpringPanel.Begin(uiScrollView.GetComponent<UIPanel>().gameObject, localPosition, 13).strength = 8;
			}
		}
	}
	/// <summary>
	/// Hides all four backdrops, then shows the category's backdrops and switches the shop model's
	/// type. Null and any unlisted type show no backdrop and set the model to Null.
	/// </summary>
	public void SetModelType(ShopWindow type)
	{
		CommonModelBack.SetActiveRecursively(false);
		SupplyBack.SetActiveRecursively(false);
		WeaponModelBack.SetActiveRecursively(false);
		ComonPictureBack.SetActiveRecursively(false);
		
		switch (type)
		{
			case ShopWindow.Weapon	:	
				
				WeaponModelBack.SetActiveRecursively(true);
				UI_Shop_Model.Instance.SetModelType(ShopModelType.Weapon);
				// Game settings can turn off the weapon, clothes and horse previews, which hides
				// the model view. Supply and box previews always show it.
				if(GameSystemSetting.ShouldShowShopWeaponModel()) {
					uiShop.uiModelUI.Show(UI_Shop_Model.Instance.GetModelTexture());
				} else {
					uiShop.uiModelUI.Hide();
				}
				break;
				
			case ShopWindow.Clothes	:	
				
				CommonModelBack.SetActiveRecursively(true);
				ComonPictureBack.SetActiveRecursively(true);
				UI_Shop_Model.Instance.SetModelType(ShopModelType.Player);
				if(GameSystemSetting.ShouldShowShopPlayerModel())
				{
					uiShop.uiModelUI.Show(UI_Shop_Model.Instance.GetModelTexture());
				}
				else
				{
					uiShop.uiModelUI.Hide();
				}
				break;
				
			case ShopWindow.Supplies:
			
				CommonModelBack.SetActiveRecursively(true);
				SupplyBack.SetActiveRecursively(true);
				UI_Shop_Model.Instance.SetModelType(ShopModelType.Supply);
				uiShop.uiModelUI.Show(UI_Shop_Model.Instance.GetModelTexture());
				break;
				
			case ShopWindow.Horse	:	
			
				CommonModelBack.SetActiveRecursively(true);
				ComonPictureBack.SetActiveRecursively(true);
				UI_Shop_Model.Instance.SetModelType(ShopModelType.Horse);
				if(GameSystemSetting.ShouldShowShopHorseModel())
				{
					uiShop.uiModelUI.Show(UI_Shop_Model.Instance.GetModelTexture());
				}
				else
				{
					uiShop.uiModelUI.Hide();
				}
				break;
				
			case ShopWindow.Box		:	
			
				CommonModelBack.SetActiveRecursively(true);
				SupplyBack.SetActiveRecursively(true);
				UI_Shop_Model.Instance.SetModelType(ShopModelType.Box);
				uiShop.uiModelUI.Show(UI_Shop_Model.Instance.GetModelTexture());
				break;
				
			default					:	
				
				UI_Shop_Model.Instance.SetModelType(ShopModelType.Null);
				break;
		}
	}
	/// <summary>
	/// Compares the saved gem or gold balance with the cost. Any other price type counts as not
	/// enough.
	/// </summary>
	public bool MoneyEnough(PriceType priceType, int priceCost)
	{
		switch (priceType)
		{
			case PriceType.Gem:	return GameDataSave.Gem >= priceCost;
			case PriceType.Gold:return GameDataSave.Gold >= priceCost;
		}
		return false;
	}
	/// <summary>
	/// Subtracts by adding a negative amount. Other price types deduct nothing. Callers refresh the
	/// money display afterward.
	/// </summary>
	public void MoneyDeduct(PriceType priceType, int priceCost)
	{
		switch(priceType)
		{ 
			case PriceType.Gem: 
                GameDataSave.AddGem (-priceCost);
             
				break; 
			case PriceType.Gold: 

				GameDataSave.AddGold (-priceCost);

				break; 
		} 
	}
	/// <summary>
	/// Refreshes every item's sprite. On the weapon tab it also rebuilds the three equipped-slot
	/// icons; other categories have no slot icons.
	/// </summary>
	void UpdateItems(ShopWindow type)
	{

        for (int i = 0; i < equipmentList.Count; i++) 
		{
			equipmentList[i].UpdateSprite();
		}
		MyPlayerRealtimeData myPlayerData = MyPlayerLoader.GetMyPlayerRealtimeData();
		
		switch (type)
		{
			case ShopWindow.Weapon	:	
				
				WeaponGunShort.gameObject.SetActiveRecursively(false);
				WeaponGunLong.gameObject.SetActiveRecursively(false);
				WeaponKnife.gameObject.SetActiveRecursively(false);

				for (int i = 0; i < equipmentList.Count; i++)
				{
					switch (equipmentList[i].weaponType)
					{
						case WeaponType.Gun_Short:

							// The sprite name is looked up in MyString.UIPlayingWeaponName by the
							// item's list position i, not by its ID. That array's order therefore
							// follows the grid's guns-then-knives order.
							if(myPlayerData.pistol_ID == equipmentList[i].ID)
							{
								WeaponGunShort.gameObject.SetActiveRecursively(true);
								WeaponGunShort.spriteName = MyString.UIPlayingWeaponName[i];
							}
							break;
							
						case WeaponType.Gun_Long:
							
							if(myPlayerData.long_gun_ID == equipmentList[i].ID)
							{
								WeaponGunLong.gameObject.SetActiveRecursively(true);
								WeaponGunLong.spriteName = MyString.UIPlayingWeaponName[i];
							}
							break;
							
						case WeaponType.Knife:
							
							if(myPlayerData.knife_ID == equipmentList[i].ID)
							{
								WeaponKnife.gameObject.SetActiveRecursively(true);
								WeaponKnife.spriteName = MyString.UIPlayingWeaponName[i];
							}
                            break;
					}
				}
				// A slot with no equipped match falls back to a default icon, so all three icons
				// end up visible.
				if(!WeaponGunShort.gameObject.active)
				{
					WeaponGunShort.gameObject.SetActiveRecursively(true);
					WeaponGunShort.spriteName = "Icon_Pistol";
				}
				
				if(!WeaponGunLong.gameObject.active)
				{
					WeaponGunLong.gameObject.SetActiveRecursively(true);
					WeaponGunLong.spriteName = "Icon_Shotgun";
				}
				
				if(!WeaponKnife.gameObject.active)
				{
					WeaponKnife.gameObject.SetActiveRecursively(true);
					WeaponKnife.spriteName = "Icon_knige";
				}
				break;
		}
	}
	/// <summary>
	/// Refreshes item sprites only, without touching the weapon slot icons.
	/// </summary>
	public void UpdateItemState()
	{
        for (int i = 0; i < equipmentList.Count; i++) 
		{
			equipmentList[i].UpdateSprite();
		}
	}
	/// <summary>
	/// Hides the four category panels, then selects, frames and previews the player's current gear
	/// for the new category. It runs after SetEquipList, so it depends on the rebuilt
	/// equipmentList.
	/// </summary>
	void SetDefaultState(ShopWindow type)
	{
		uiShop.uiClothesInfo.Hide();
		uiShop.uiBoxInfo.Hide();
		uiShop.uiSupply.Hide();
		uiShop.uiHorseInfo.Hide();
		
		MyPlayerRealtimeData myPlayerData = MyPlayerLoader.GetMyPlayerRealtimeData();
		
		switch (type)
		{
			case ShopWindow.Weapon	:
				
				// The weapon tab always opens on the equipped pistol. If no short gun matches
				// pistol_ID, nothing is framed and curCenterItem keeps its previous item.
				UI_Shop_Model.Instance.WeaponChangeClicked(WeaponType.Gun_Short, myPlayerData.pistol_ID);
				
				uiShop.uiPentagon.Show(myPlayerData.pistol_ID);
				
				uiShop.uiKnifeInfo.Hide();
				
				for (int i = 0; i < equipmentList.Count; i++)
				{
					if (equipmentList[i].weaponType == WeaponType.Gun_Short && equipmentList[i].ID == myPlayerData.pistol_ID)
					{
						equipmentList[i].EnableBackFrame(true);
						curCenterItem = equipmentList[i];
					}
				}
				break;
				
			case ShopWindow.Clothes	:	
				
				UI_Shop_Model.Instance.ClothesChangeClicked(ClothesType.Head	, myPlayerData.head_ID);
				UI_Shop_Model.Instance.ClothesChangeClicked(ClothesType.Body	, myPlayerData.body_ID);
				UI_Shop_Model.Instance.ClothesChangeClicked(ClothesType.Pants	, myPlayerData.pant_ID);
				
				// All three equipped pieces get a frame, but curCenterItem is set to the head
				// item.
				for (int i = 0; i < equipmentList.Count; i++)
				{
					if (equipmentList[i].clothesType == ClothesType.Head  && equipmentList[i].ID == myPlayerData.head_ID)
					{
						equipmentList[i].EnableBackFrame(true);
						curCenterItem = equipmentList[i];
					}
					if (equipmentList[i].clothesType == ClothesType.Body  && equipmentList[i].ID == myPlayerData.body_ID)
					{
						equipmentList[i].EnableBackFrame(true);
					}
					if (equipmentList[i].clothesType == ClothesType.Pants && equipmentList[i].ID == myPlayerData.pant_ID)
					{
						equipmentList[i].EnableBackFrame(true);
					}
				}
				
				uiShop.uiClothesInfo.Show(myPlayerData.head_ID, myPlayerData.body_ID, myPlayerData.pant_ID);
				
				break;
				
			case ShopWindow.Supplies	:
				
				// Starts at slot 0. When a gun is in use, the bullet item whose ID equals the
				// gun's bullet_ID is chosen instead, and with no match the index stays 0. Slot 0
				// must exist, because it is read below.
				int bulletIndex = 0;
				
				MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
				
				if(data.isUsingGun)
				{
					GunOriData data1 = GunLoader.GetGunOriData(data.gun_kind_ID);
					
					for (int i = 0; i < equipmentList.Count; i++)
					{
						if (equipmentList[i].supplyType == SupplyType.Bullet && equipmentList[i].ID == data1.bullet_ID)
						{
							bulletIndex = i;
							break;
						}
					}
				}
				
				UI_Shop_Model.Instance.SupplayChangeClicked(equipmentList[bulletIndex].supplyType, equipmentList[bulletIndex].ID);
				
				equipmentList[bulletIndex].EnableBackFrame(true);
				curCenterItem = equipmentList[bulletIndex];
				
				uiShop.uiSupply.Show(equipmentList[bulletIndex].supplyType, equipmentList[bulletIndex].ID);
				break;
				
			case ShopWindow.Horse	:	
				
				UI_Shop_Model.Instance.HorseChangeClicked((int)(myPlayerData.horse_ID));
				for (int i = 0; i < equipmentList.Count; i++)
				{
					if (equipmentList[i].ID == myPlayerData.horse_ID)
					{
						equipmentList[i].EnableBackFrame(true);
						curCenterItem = equipmentList[i];
					}
				}

				uiShop.uiHorseInfo.Show((int)(myPlayerData.horse_ID));

				break;
				
			case ShopWindow.Box	:	
			
				// Boxes have no equipped state, so the first box is selected. The list must hold
				// at least one box.
				UI_Shop_Model.Instance.BoxChangeClicked(equipmentList[0].ID);

				equipmentList[0].EnableBackFrame(true);
				curCenterItem = equipmentList[0];

				uiShop.uiBoxInfo.Show(equipmentList[0].ID);
				break;
		}
	}
	/// <summary>
	/// Frames the item and makes it the current one. Clothes clear frames only among items of the
	/// same clothes type, so head, body and pants each keep one framed item. Every other category
	/// clears all frames first. item.uiIndex must be the item's position in equipmentList.
	/// </summary>
	void SetCenteredItem(UI_Shop_EquipmentItem item)
	{
		curCenterItem = item;

		switch (item.shopType)
		{
			case ShopWindow.Weapon	:	
				
					for(int i=0;i<equipmentList.Count;i++)
					{
						equipmentList[i].EnableBackFrame(false);
					}
					equipmentList[item.uiIndex].EnableBackFrame(true);
				
				break;
				
				
			case ShopWindow.Clothes	:	
				
					for(int i=0;i<equipmentList.Count;i++)
					{
						if(equipmentList[i].clothesType == item.clothesType)
							equipmentList[i].EnableBackFrame(false);
                            
					}
					equipmentList[item.uiIndex].EnableBackFrame(true);
				
				break;
				
			case ShopWindow.Supplies:
				
				for(int i=0;i<equipmentList.Count;i++)
				{
					equipmentList[i].EnableBackFrame(false);
				}
				equipmentList[item.uiIndex].EnableBackFrame(true);
				
				break;
				
			case ShopWindow.Horse	:	
				
					for(int i=0;i<equipmentList.Count;i++)
					{
						equipmentList[i].EnableBackFrame(false);
					}
					equipmentList[item.uiIndex].EnableBackFrame(true);
				
				break;
				
			case ShopWindow.Box	:	
				
					for(int i=0;i<equipmentList.Count;i++)
					{
						equipmentList[i].EnableBackFrame(false);
					}
					equipmentList[item.uiIndex].EnableBackFrame(true);
				
				break;
		}

		backFrameIndex = item.uiIndex;
	}
	/// <summary>
	/// Returns 0 when nothing has been selected yet.
	/// </summary>
	public int GetCurItemID()
	{
        if (curCenterItem != null)
		return curCenterItem.ID;

        return 0;
	}

	/// <summary>
	/// Returns 0 when nothing has been selected yet, the same as slot 0.
	/// </summary>
	public int GetCurItemUIindex()
	{
        if (curCenterItem != null)
		return curCenterItem.uiIndex;

        return 0;
	}

	/// <summary>
	/// Hides every buy button except the one on the long gun with ID 121. That gun is shown as
	/// free, with no gem or gold price, and stored in WeaponItem so Update can snap the list to it.
	/// It scans equipmentList as it stands, so it finds the gun only while the weapon list is
	/// built.
	/// </summary>
	public void HideBuyForTutorial()
	{
		for (int i = 0; i < equipmentList.Count; i++)
		{
			if(equipmentList[i].weaponType == WeaponType.Gun_Long && equipmentList[i].ID == 121)
			{
				equipmentList[i].buttonBuy.gameObject.SetActiveRecursively(true);
				equipmentList[i].spriteGem.gameObject.SetActiveRecursively(false);
				equipmentList[i].spriteGold.gameObject.SetActiveRecursively(false);
				equipmentList[i].labelMoney.gameObject.SetActiveRecursively(false);
				equipmentList[i].labelFree.gameObject.SetActiveRecursively(true);
				
				WeaponItem = equipmentList[i];
			}
			else
			{
				equipmentList[i].buttonBuy.gameObject.SetActiveRecursively(false);
			}
		}
	}
}
