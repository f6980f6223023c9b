/*
 * Sets how many parts each weapon upgrade needs, and runs the upgrade window that compares a gun's
 * current and next-level stats, price and required parts. Show stores the weapon and UI index,
 * activates the window and calls UpdateState to fill it, then plays the open animation.
 * UpdateState also caches the price type, cost and part requirement that ClickedUprade later
 * checks and deducts. A paid upgrade raises the gun's currentLevel and refreshes both this window
 * and the shop pentagon. At level 10 or above the window switches to a max-level layout.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds two parallel ten-entry tables indexed by a gun's current gun_level. UpgradeNeedType says
/// which part the next upgrade uses and UpgradeNeedNum says how many.
/// </summary>
public class WeaponUpgradeNeed
{
    /// <summary>
    /// Levels 0–2 use GunPart1, levels 3–5 use GunPart2, levels 6–8 use GunPart3, and level 9 uses
    /// GunPart4.
    /// </summary>
    public static DropGoodsType[] UpgradeNeedType = new DropGoodsType[]
        {
            DropGoodsType.GunPart1, DropGoodsType.GunPart1, DropGoodsType.GunPart1,
            DropGoodsType.GunPart2, DropGoodsType.GunPart2, DropGoodsType.GunPart2,
            DropGoodsType.GunPart3, DropGoodsType.GunPart3, DropGoodsType.GunPart3,
            DropGoodsType.GunPart4            
        };
        
     /// <summary>
     /// Within each part group the counts run 5, 15, 25, and entry i pairs with UpgradeNeedType[i].
     /// For example, gun_level 4 needs 15 GunPart2 and gun_level 9 needs 5 GunPart4. Both arrays
     /// must keep the same length.
     /// </summary>
     public static int[] UpgradeNeedNum = new int[]
     {
         5, 15, 25,
         5, 15, 25,
         5, 15, 25,
         5
     };
    
}

/// <summary>
/// weaponID is the key used for the GunLoader lookups. uiIndex is separate and only picks the gun
/// sprite from MyString.UIShopWeaponName.
/// </summary>
public class UI_Shop_Upgrade : MonoInstance<UI_Shop_Upgrade>,UIBase
{
	public UI_Shop uiShop;
	
	public UI_AnimationCtrl uiAnimationCtrl;
	
	public UIButton buttonUpgrade;
	
	public UIButton buttonBack;
	
	public UILabel labelGunName;
	
	public UISprite spriteGun;
	
	public UILabel labelCurLevel;
	
	public UISprite spritePrice;
	
	public UILabel labelPrice;
	
	public UISprite spriteNeedPart;
    
    public UILabel lNeedPartName;

	public UILabel labelNeedNum;

	public UILabel labelHaveNum;

	public UILabel labelPowerBefore;

	public UILabel labelPowerAfter;

	public UILabel labelAmmoBefore;

	public UILabel labelAmmoAfter;

	public UILabel labelRangeBefore;

	public UILabel labelRangeAfter;

	public UILabel labelFireRateBefore;

	public UILabel labelFireRateAfter;
	
	public UILabel labelReloadBefore;

	public UILabel labelReloadAfter;

    /// <summary>
    /// SetMaxLevelUI hides every entry, together with the upgrade button and the cost displays.
    /// </summary>
    public List<GameObject> spriteUps = new List<GameObject>();
	
	public GameObject MoneyObject;
	
	public GameObject CostPart;
	
	/// <summary>
	/// UpdateState sets these four fields from the next level's data, and ClickedUprade reads them
	/// when the player pays. priceType starts as Gold.
	/// </summary>
	private PriceType priceType = PriceType.Gold;

    private int priceCost;
    
    private DropGoodsType needDropGoodType;
    
    private int needDropGoodNum;
	
	private bool buttonEnable = true;
	
	/// <summary>
	/// Stays -1 until Show supplies a weapon. UpdateState and UpgradeGun both depend on it.
	/// </summary>
	private int weaponID = -1;
    
    private int uiIndex;
	
	void Start()
	{
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonUpgrade.gameObject).onClick = ButtonOnClicked;
	}
	
	void Update()
	{
		if (!buttonEnable)
		{
			return;
		}
	}
	
	/// <summary>
	/// Activating recursively re-enables every child, including the button and cost objects that
	/// SetMaxLevelUI may have hidden for an earlier gun. UpdateState must therefore run after
	/// activation so it can hide them again at max level.
	/// </summary>
	public void Show(int _ID, int _uiIndex)
	{
		weaponID = _ID;
        uiIndex = _uiIndex;
		gameObject.SetActiveRecursively(true);
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		UpdateState();
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
	}
	
	/// <summary>
	/// With enforce set, the window deactivates immediately. Otherwise the close animation runs and
	/// its finish callback deactivates the window. The escape listener is popped in both cases.
	/// </summary>
	public void Hide(bool enforce)
	{
		if (enforce)
		{
			AnimationOutFinished();
		}
		else
		{
			uiAnimationCtrl.Hide(false);
		}
		
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
	}
	
	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void EnableButtons()
	{
		buttonEnable = true;
		buttonBack.isEnabled = true;
		buttonUpgrade.isEnabled = true;
	}
	
	public void DisableButtons()
	{
		buttonEnable = false;
		buttonBack.isEnabled = false;
		buttonUpgrade.isEnabled = false;
	}
	
	/// <summary>
	/// Escape acts as the back button, but only while that button's object is active.
	/// </summary>
	public void KeyEscapeClicked()
	{
		if (buttonBack.gameObject.active)
		{
			ButtonOnClicked(buttonBack.gameObject);
		}
	}
	
	void ButtonOnClicked(GameObject button)
	{
		if (button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			Hide(false);
		}
		else if (button == buttonUpgrade.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			ClickedUprade();
		}
	}
	
	/// <summary>
	/// The currency is checked first; if the player is short, the store for that currency opens and
	/// the method returns before parts are checked. The needed part is checked next; a shortfall
	/// shows a hint and returns with nothing taken. Currency and parts are deducted, and UpgradeGun
	/// runs, only when both checks pass. For example, a 300 gold price with 500 gold, and 15
	/// GunPart2 needed with 20 held, leaves 200 gold and 5 GunPart2.
	/// </summary>
	void ClickedUprade()
	{
		switch (priceType)
		{
			case PriceType.Gem:
				if (GameDataSave.Gem < priceCost)
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gem, UIWindows.Shop));
					return;
				}
				break;
			case PriceType.Gold:
				if (GameDataSave.Gold < priceCost)
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gold, UIWindows.Shop));
					return;
				}
				break;
		}
        // The four cases differ only in which part counter they check and reduce. A type outside
        // these four deducts nothing and does not upgrade.
        switch (needDropGoodType)
        {
            case DropGoodsType.GunPart1:
                if (needDropGoodNum > GameDataSave.GunPart1)
                {
                    UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni("你没有足够的碎片!");
                    return;
                }
                switch (priceType)
                {
                    case PriceType.Gem:
                        GameDataSave.AddGem(-priceCost);
                        break;
                    case PriceType.Gold:
                        GameDataSave.AddGold(-priceCost);
                        break;
                }
                GameDataSave.GunPart1 -= needDropGoodNum;
                UpgradeGun();
                break;
            case DropGoodsType.GunPart2:
                if (needDropGoodNum > GameDataSave.GunPart2)
                {
                    UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni("You do not have enough spare parts!");
                    return;
                }
                switch (priceType)
                {
                    case PriceType.Gem:
                        GameDataSave.AddGem(-priceCost);
                        break;
                    case PriceType.Gold:
                        GameDataSave.AddGold(-priceCost);
                        break;
                }
                GameDataSave.GunPart2 -= needDropGoodNum;
                UpgradeGun();
                break;
            case DropGoodsType.GunPart3:
                if (needDropGoodNum > GameDataSave.GunPart3)
                {
                    UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni("You do not have enough spare parts!");
                    return;
                }
                switch (priceType)
                {
                    case PriceType.Gem:
                        GameDataSave.AddGem(-priceCost);
                        break;
                    case PriceType.Gold:
                        GameDataSave.AddGold(-priceCost);
                        break;
                }
                GameDataSave.GunPart3 -= needDropGoodNum;
                UpgradeGun();
                break;
            case DropGoodsType.GunPart4:
                if (needDropGoodNum > GameDataSave.GunPart4)
                {
                    UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni("You do not have enough spare parts!");
                    return;
                }
                switch (priceType)
                {
                    case PriceType.Gem:
                        GameDataSave.AddGem(-priceCost);
                        break;
                    case PriceType.Gold:
                        GameDataSave.AddGold(-priceCost);
                        break;
                }
                GameDataSave.GunPart4 -= needDropGoodNum;
                UpgradeGun();
                break;
            default:
                break;
        }

		
		// Refreshes the shared money display after the part switch. Both shortage paths return
		// before reaching this line.
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
	}
	
	/// <summary>
	/// Runs only after payment. It shows the level-up effect and plays the upgrade sound before the
	/// level changes.
	/// </summary>
	void UpgradeGun()
	{
		uiShop.uiWeaponLevelUp.Show();
		AudioController.GetInstance().PlaySound(AudioName.ui_upgrade);
		GunOriData gunOriData = GunLoader.GetGunOriData(weaponID);
		GunRealtimeData gunRealtimeData = GunLoader.GetGunRealtimeData(weaponID);
		// Raises currentLevel on the record returned by GetGunRealtimeData. UpdateState and the
		// pentagon refresh then read that record, so the next price and part requirement appear at
		// once, or the max layout once the level reaches 10. The new level is then passed to
		// FlurryTouched.
		gunRealtimeData.currentLevel ++;
		UpdateState();
		uiShop.uiPentagon.UpdatePentagon();
		AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.gun_upgrade, gunRealtimeData.currentLevel);
	}	
	
	void UpdateState()
	{
		GunOriData gunOriData = GunLoader.GetGunOriData(weaponID);
		GunRealtimeData gunRealtimeData = GunLoader.GetGunRealtimeData(weaponID);
		labelGunName.text = gunOriData.name;
		spriteGun.spriteName = MyString.UIShopWeaponName[uiIndex];
		spriteGun.MakePixelPerfect();
		// The label shows currentLevel + 1, so a stored level of 0 is displayed as 1.
		labelCurLevel.text = "等级 " + (gunRealtimeData.currentLevel + 1).ToString();
		
		// Max level could not be upgrade
		if (gunRealtimeData.currentLevel >= 10)
		{
			SetMaxLevelUI(weaponID);
			return;
		}
		
		// The "before" columns come from the gun's current owned level data, and the "after"
		// columns from the data for currentLevel + 1.
		GunOriData gunLastLevelData = GunLoader.GetOwnedGunLevelData(weaponID);
		GunOriData gunNextLevelData = GunLoader.GetOwnedGunLevelData(weaponID, gunRealtimeData.currentLevel + 1);
		
		labelPowerBefore.text = gunLastLevelData.gun_atk.ToString();
		labelPowerAfter.text = gunNextLevelData.gun_atk.ToString();
		labelAmmoBefore.text = gunLastLevelData.bullet_num.ToString();
		labelAmmoAfter.text = gunNextLevelData.bullet_num.ToString();
		labelRangeBefore.text = gunLastLevelData.gun_range.ToString();
		labelRangeAfter.text = gunNextLevelData.gun_range.ToString();
		labelFireRateBefore.text = gunLastLevelData.shoot_time.ToString();
		labelFireRateAfter.text = gunNextLevelData.shoot_time.ToString();
		// The displayed reload time is a per-stance base time from AnimationCtrl multiplied by
		// reload_time, shown with two decimals. For example, a base of 2 with reload_time 0.75
		// shows 1.50. The gun type comes from the base data, and any type not listed leaves both
		// reload labels unchanged.
		switch ((GunType)gunOriData.gun_type)
        {
				case GunType.DoubleGun :
						labelReloadBefore.text = (AnimationCtrl.bothHandReloadTime * gunLastLevelData.reload_time).ToString("#0.00");
						labelReloadAfter.text = (AnimationCtrl.bothHandReloadTime * gunNextLevelData.reload_time).ToString("#0.00");
					break;
				case GunType.RightGun:
						labelReloadBefore.text = (AnimationCtrl.rightHandReloadTime * gunLastLevelData.reload_time).ToString("#0.00");
						labelReloadAfter.text = (AnimationCtrl.rightHandReloadTime * gunNextLevelData.reload_time).ToString("#0.00");
					break;
				case GunType.LongGunRilfe:
				case GunType.LongGunShotgun:
						labelReloadBefore.text = (AnimationCtrl.longGunReloadTime * gunLastLevelData.reload_time).ToString("#0.00");
						labelReloadAfter.text = (AnimationCtrl.longGunReloadTime * gunNextLevelData.reload_time).ToString("#0.00");
					break;
		}
        // A positive gem price takes precedence, and gold is used only when the gem price is 0 or
        // less. If neither price is positive, priceType, priceCost and the price display keep
        // their earlier values.
        if (gunNextLevelData.price_gem > 0)
        {
            priceType = PriceType.Gem;
            priceCost = gunNextLevelData.price_gem;
            spritePrice.spriteName = MyString.CommonGemName;
            labelPrice.text = gunNextLevelData.price_gem.ToString();
        }
        else if (gunNextLevelData.price_gold > 0)
        {
            priceType = PriceType.Gold;
            priceCost = gunNextLevelData.price_gold;
            spritePrice.spriteName = MyString.CommonGoldName;
            labelPrice.text = gunNextLevelData.price_gold.ToString();
        }
        // The requirement is indexed by the current level data's gun_level, which must be 0 to 9
        // for both table lookups to succeed.
        needDropGoodType = WeaponUpgradeNeed.UpgradeNeedType[gunLastLevelData.gun_level];
        needDropGoodNum = WeaponUpgradeNeed.UpgradeNeedNum[gunLastLevelData.gun_level];

        GoodsOriData gd;
        // Each case takes its icon from DropGunTypeName[0..3] and its name from GoodsLoader,
        // leaving the name empty when no goods data is found. It then shows the needed count and
        // the player's current stock of that part.
        switch (needDropGoodType)
        {
            case DropGoodsType.GunPart1:
                spriteNeedPart.spriteName = MyString.DropGunTypeName[0];
                gd = GoodsLoader.GetGoodsOriData(needDropGoodType);
                if (gd != null)
                {
                    lNeedPartName.text = gd.name;
                }
                else
                {
                    lNeedPartName.text = string.Empty;
                }
                labelNeedNum.text = needDropGoodNum.ToString();
                labelHaveNum.text = GameDataSave.GunPart1.ToString();
                break;
            case DropGoodsType.GunPart2:
                spriteNeedPart.spriteName = MyString.DropGunTypeName[1];
                gd = GoodsLoader.GetGoodsOriData(needDropGoodType);
                if (gd != null)
                {
                    lNeedPartName.text = gd.name;
                }
                else
                {
                    lNeedPartName.text = string.Empty;
                }
                labelNeedNum.text = needDropGoodNum.ToString();
                labelHaveNum.text = GameDataSave.GunPart2.ToString();
                break;
            case DropGoodsType.GunPart3:
                spriteNeedPart.spriteName = MyString.DropGunTypeName[2];
                gd = GoodsLoader.GetGoodsOriData(needDropGoodType);
                if (gd != null)
                {
                    lNeedPartName.text = gd.name;
                }
                else
                {
                    lNeedPartName.text = string.Empty;
                }
                labelNeedNum.text = needDropGoodNum.ToString();
                labelHaveNum.text = GameDataSave.GunPart3.ToString();
                break;
            case DropGoodsType.GunPart4:
                spriteNeedPart.spriteName = MyString.DropGunTypeName[3];
                gd = GoodsLoader.GetGoodsOriData(needDropGoodType);
                if (gd != null)
                {
                    lNeedPartName.text = gd.name;
                }
                else
                {
                    lNeedPartName.text = string.Empty;
                }
                labelNeedNum.text = needDropGoodNum.ToString();
                labelHaveNum.text = GameDataSave.GunPart4.ToString();
                break;
            default:
                break;
        }
	}
	
	/// <summary>
	/// Hides the upgrade button, cost objects, price sprite and label, and every spriteUps entry.
	/// It fills the "before" column from the current owned level data and sets every "after" label
	/// to MAX.
	/// </summary>
	void SetMaxLevelUI(int ID)
	{
		buttonUpgrade.gameObject.SetActiveRecursively(false);
		MoneyObject.SetActiveRecursively(false);
		CostPart.SetActiveRecursively(false);
		spritePrice.gameObject.SetActiveRecursively(false);
		labelPrice.gameObject.SetActiveRecursively(false);
		for (int i = 0; i < spriteUps.Count; i++)
		{
			spriteUps[i].SetActiveRecursively(false);
		}
		GunOriData gunLastLevelData = GunLoader.GetOwnedGunLevelData(ID);
		labelPowerBefore.text = gunLastLevelData.gun_atk.ToString();
		labelPowerAfter.text = "MAX";
		labelAmmoBefore.text = gunLastLevelData.bullet_num.ToString();
		labelAmmoAfter.text = "MAX";
		labelRangeBefore.text = gunLastLevelData.gun_range.ToString();
		labelRangeAfter.text = "MAX";
		labelFireRateBefore.text = gunLastLevelData.shoot_time.ToString();
		labelFireRateAfter.text = "MAX";
		// The gun type here comes from the level data rather than the base data. A type not listed
		// leaves labelReloadBefore unchanged.
		switch ((GunType)gunLastLevelData.gun_type)
        {
				case GunType.DoubleGun:
						labelReloadBefore.text = (AnimationCtrl.bothHandReloadTime * gunLastLevelData.reload_time).ToString("#0.00");
					break;
				case GunType.RightGun:
						labelReloadBefore.text = (AnimationCtrl.rightHandReloadTime * gunLastLevelData.reload_time).ToString("#0.00");
					break;
				case GunType.LongGunShotgun:
				case GunType.LongGunRilfe:
						labelReloadBefore.text = (AnimationCtrl.longGunReloadTime * gunLastLevelData.reload_time).ToString("#0.00");
					break;
		}
		labelReloadAfter.text = "MAX";
	}
	
	
}
