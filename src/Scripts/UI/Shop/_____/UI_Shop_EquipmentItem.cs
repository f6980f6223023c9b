/*
 * Drives one shop list cell. Show reads name, icon and prices from the loader for the tab's item
 * kind and picks a single price type. UpdateSprite then uses ownership and equipped data to decide
 * whether the buy button, equip button or equipped mark shows, along with the price visuals. All
 * three buttons feed one handler that forwards to the owning UI_Shop_EquipmentList, and Show must
 * run first because it sets that list.
 */
using UnityEngine;

/// <summary>
/// 商店列表中的一格: 图标, 名称, 价格/购买按钮, 装备按钮或已装备标记, 选中时的背景框
/// </summary>
public class UI_Shop_EquipmentItem : MonoBehaviour
{
	//点击整格: 选中查看
	public UIButton buttonBack;
	public UISprite spriteBack;
	public UISprite spriteItem;
	public UILabel labelName;
	
	public UIButton buttonBuy;
	public UISprite spriteGem;
	public UISprite spriteGold;
	public UILabel labelMoney;
	public UILabel labelFree;
	
	public UIButton buttonEquip;
	public GameObject objectEquiped;
	
	/// <summary>
	/// These fields are filled by Show and read by the list when a click is forwarded.
	/// </summary>
	[HideInInspector] public int ID;
	[HideInInspector] public int uiIndex;
	/// <summary>
	/// For Null, Show's switch fills nothing, and IsOwned and IsEquiped both return false.
	/// </summary>
	[HideInInspector] public ShopWindow shopType = ShopWindow.Null;
	[HideInInspector] public WeaponType weaponType;
	[HideInInspector] public ClothesType clothesType;
	[HideInInspector] public SupplyType supplyType;
	[HideInInspector] public PriceType priceType = PriceType.Gold;
	[HideInInspector] public int priceCost;
	
	UI_Shop_EquipmentList uiList;
	
	void Start()
	{
		// All three buttons share one handler, which tells them apart by the clicked GameObject.
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonBuy.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonEquip.gameObject).onClick = ButtonOnClicked;
	}
	
	//itemType: 武器页是WeaponType, 衣服页是ClothesType, 供给品页是SupplyType, 其它页为null
	public void Show(UI_Shop_EquipmentList list, int index, int id, ShopWindow window, object itemType)
	{
		uiList = list;
		uiIndex = index;
		ID = id;
		shopType = window;
		
		int priceGold = 0;
		int priceGem = 0;
		
		switch (shopType)
		{
		case ShopWindow.Weapon:
			weaponType = (WeaponType)itemType;
			if (weaponType == WeaponType.Knife)
			{
				KnifeOriData knifeData = KnifeLoader.GetKnifeOriData(ID);
				labelName.text = knifeData.name;
				// Knife icons come after every gun icon in the same array. With 5 gun kinds, a
				// knife with knife_src_index 2 uses icon 7.
				spriteItem.spriteName = MyString.UIShopWeaponName[GunLoader.GetGunKindIDs().Count + knifeData.knife_src_index];
				priceGold = knifeData.price_gold;
				priceGem = knifeData.price_gem;
			}
			else
			{
				GunOriData gunData = GunLoader.GetGunOriData(ID);
				labelName.text = gunData.name;
				// Gun icons are picked by ID / 11, so IDs 0–10 share icon 0 and ID 23 uses icon 2.
				spriteItem.spriteName = MyString.UIShopWeaponName[ID / 11];
				priceGold = gunData.price_gold;
				priceGem = gunData.price_gem;
			}
			break;
		case ShopWindow.Clothes:
			clothesType = (ClothesType)itemType;
			ClothesOriData clothesData = ClothesLoader.GetClothesOriDataID(ID);
			labelName.text = clothesData.name;
			spriteItem.spriteName = MyString.ClothesUIName[clothesData.src_index];
			priceGold = clothesData.price_gold;
			priceGem = clothesData.price_gem;
			break;
		case ShopWindow.Supplies:
			supplyType = (SupplyType)itemType;
			if (supplyType == SupplyType.Bullet)
			{
				BulletOriData bulletData = BulletLoader.GetBulletOriData(ID);
				// Bullets are sold in batches, so the batch size is appended to the name. Bullets
				// have no gem price, so priceGem stays 0.
				labelName.text = bulletData.name + " x" + bulletData.sell_num;
				priceGold = bulletData.price_gold;
			}
			else
			{
				// The blood loader takes a bool: ID 0 passes false, and any other ID passes true.
				BloodOriData bloodData = BloodLoader.GetBloodOriData(ID != 0);
				labelName.text = bloodData.name;
				priceGold = bloodData.price_gold;
				priceGem = bloodData.price_gem;
			}
			// Supply icons follow the cell's list position uiIndex, not the item ID.
			spriteItem.spriteName = MyString.BulletsBloodUIName[uiIndex];
			break;
		case ShopWindow.Horse:
			HorseOriData horseData = HorseLoader.GetHorseOriDataID(ID);
			labelName.text = horseData.name;
			spriteItem.spriteName = MyString.HorsesUIName[horseData.src_index];
			priceGold = horseData.price_gold;
			priceGem = horseData.price_gem;
			break;
		case ShopWindow.Box:
			BoxOriData boxData = BoxLoader.GetBoxOriData(ID);
			labelName.text = boxData.name;
			spriteItem.spriteName = MyString.BoxsUIName[ID];
			priceGold = boxData.price_gold;
			priceGem = boxData.price_gem;
			break;
		}
		
		// Gems are used only when there is no gold price and the gem price is positive. Gold 0 and
		// gem 30 gives Gem 30; gold 100 and gem 30 gives Gold 100; both zero gives Gold 0, shown
		// as free.
		if (priceGold <= 0 && priceGem > 0)
		{
			priceType = PriceType.Gem;
			priceCost = priceGem;
		}
		else
		{
			priceType = PriceType.Gold;
			priceCost = priceGold;
		}
		
		gameObject.SetActiveRecursively(true);
		// Every newly shown cell starts unselected; the list turns the frame on for the selected
		// cell.
		EnableBackFrame(false);
		UpdateSprite();
	}
	
	//选中时显示背景框
	public void EnableBackFrame(bool enable)
	{
		// Index 0 is the selected frame sprite and index 1 the plain one.
		spriteBack.spriteName = MyString.ShopEquipButtonBack[enable ? 0 : 1];
	}
	
	//依据是否拥有/是否装备更新按钮
	public void UpdateSprite()
	{
		// Supplies and boxes can be bought again and again, so they never count as owned and
		// always show the buy button.
		bool alwaysBuy = shopType == ShopWindow.Supplies || shopType == ShopWindow.Box;
		bool owned = !alwaysBuy && IsOwned();
		bool equiped = owned && IsEquiped();
		
		buttonBuy.gameObject.SetActiveRecursively(!owned);
		// This gives three exclusive states: not owned shows buy, owned but not equipped shows
		// equip, and equipped shows the mark.
		buttonEquip.gameObject.SetActiveRecursively(owned && !equiped);
		objectEquiped.SetActiveRecursively(equiped);
		
		//价格: 未拥有时显示, 价格为0时显示"免费"
		bool free = priceCost <= 0;
		labelFree.gameObject.SetActiveRecursively(!owned && free);
		labelMoney.gameObject.SetActiveRecursively(!owned && !free);
		spriteGold.gameObject.SetActiveRecursively(!owned && !free && priceType == PriceType.Gold);
		spriteGem.gameObject.SetActiveRecursively(!owned && !free && priceType == PriceType.Gem);
		// The text is updated even while the label is hidden, so it is current whenever it next
		// shows.
		labelMoney.text = priceCost.ToString();
	}
	
	bool IsOwned()
	{
		switch (shopType)
		{
		case ShopWindow.Weapon:
			if (weaponType == WeaponType.Knife)
				return KnifeLoader.GetKnifeRealtimeData(ID).own;
			return GunLoader.GetGunRealtimeData(ID).own;
		case ShopWindow.Clothes:
			return ClothesLoader.GetClothesRealtimeData(ID).own;
		case ShopWindow.Horse:
			return HorseLoader.GetHorseRealtimeData(ID).own;
		}
		// Supplies, Box and Null fall through to false here.
		return false;
	}
	
	bool IsEquiped()
	{
		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		switch (shopType)
		{
		case ShopWindow.Weapon:
			switch (weaponType)
			{
			case WeaponType.Gun_Short:	return data.pistol_ID == ID;
			case WeaponType.Gun_Long:	return data.long_gun_ID == ID;
			case WeaponType.Knife:		return data.knife_ID == ID;
			}
			break;
		case ShopWindow.Clothes:
			switch (clothesType)
			{
			case ClothesType.Head:		return data.head_ID == ID;
			case ClothesType.Body:		return data.body_ID == ID;
			case ClothesType.Pants:		return data.pant_ID == ID;
			}
			break;
		case ShopWindow.Horse:
			return data.horse_ID == ID;
		}
		// A sub-type with no matching slot falls through to false.
		return false;
	}
	
	//新手教程中商店送的那把枪(HideBuyForTutorial 把它的价格换成了"免费")
	bool IsTutorialGift()
	{
		// This depends on UpdateSprite showing the free label only for an unowned cell with
		// priceCost of zero or less.
		return !GameDataSave.HasPlayedTutorial && !GameDataSave.TutorialStoreFinshed
			&& shopType == ShopWindow.Weapon && labelFree.gameObject.active;
	}
	
	void ButtonOnClicked(GameObject button)
	{
		if (button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			uiList.ButtonItemBackClicked(this);
		}
		else if (button == buttonBuy.gameObject)
		{
			// The gift sets own directly without going through the list's buy path, selects the
			// cell, then refreshes it so the equip button replaces buy.
			if (IsTutorialGift())
			{
				AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
				if (weaponType == WeaponType.Knife)
					KnifeLoader.GetKnifeRealtimeData(ID).own = true;
				else
					GunLoader.GetGunRealtimeData(ID).own = true;
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_8_buy_shotgun, 1);
				uiList.ButtonItemBackClicked(this);
				UpdateSprite();
			}
			else
			{
				// Any other purchase is handled by the list; this cell does not refresh itself
				// here.
				uiList.ButtonItemBuyClicked(this);
			}
		}
		else if (button == buttonEquip.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			uiList.ButtonItemEquipClicked(this);
			
			// During the store tutorial, this tells the game controller's entity about the equip
			// click so the tutorial can move on; it is skipped when there is no GameCtrl.
			if (!GameDataSave.HasPlayedTutorial && !GameDataSave.TutorialStoreFinshed && GameCtrl.GetInstance() != null)
			{
				MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.ClickedButtonEquiped);
			}
		}
	}
}
