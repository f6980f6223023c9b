/*
 * Shows a panel for raising the carry capacity of one item type (blood vials or an ammo type) by
 * spending a material from the backpack. Show stores the item type and calls UpdateState, which
 * asks BloodLoader or BulletLoader for the next tier and caches the material type, material count
 * and new capacity in fields. ClickedExpand later spends exactly those cached values, writes the
 * new capacity into GameDataSave and calls UpdateState again, so UpdateState must run before any
 * expand click. The material button closes the panel and asks the map to show where that material
 * is found. Show pushes an escape-key listener and Hide pops it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI_Common下的UI_Map_Pack扩展容量界面,扩容界面也是这里
/// </summary>
public class UI_Map_PackExpand : MonoInstance<UI_Map_PackExpand>, UIBase
{
    /// <summary>
    /// Owning backpack panel: ClickedExpand calls its UpdateState after a capacity change, and its
    /// uiMap.uiMapCtrl is used to show where a needed material can be found.
    /// </summary>
    public UI_Map_BackPackCtrl uiMapPack;

    public UI_AnimationCtrl uiAnimationCtrl;

    //UI按钮
    public UIButton buttonExpand;
    public UIButton buttonBack;
    public UIButton buttonNeedGood;

    public UILabel lNeedGoodName;

    //UI Label
    public UILabel labelItemName;
    public UISprite spriteItem;
    public UILabel labelCurOwned;
    public UILabel labelUpgradeDescribe;
    public UISprite spriteNeedPart;
    public UILabel labelNeedNum;
    public UILabel labelHaveNum;
    public UILabel labelCapacityBefore;
    public UILabel labelCapacityAfter;


    public GameObject CostPart;
    public GameObject ExpandLabel;
    public GameObject MaxLabel;

    /// <summary>
    /// Item whose capacity is being raised; set only by Show and used to pick the branch in both
    /// UpdateState and ClickedExpand.
    /// </summary>
    private DropGoodsType expandType;

    /// <summary>
    /// These three fields are filled by reference from GetExpandDropItem inside UpdateState and are
    /// what ClickedExpand charges and applies, so they always describe the tier last shown on
    /// screen.
    /// </summary>
    private DropGoodsType needDropGoodType;
    private int needDropGoodNum;
    private int nextExpand;

    public List<GameObject> NotShowList;
    #region /**************** 更新 *****************/

    /// <summary>
    /// Set by EnableButtons and DisableButtons; the only reader is Update, whose body does nothing
    /// further either way.
    /// </summary>
    private bool buttonEnable = true;//Button能否被点击

    void Start()
    {
        // All three buttons share one handler, which tells them apart by comparing the clicked
        // GameObject.
        UIEventListener.Get(buttonBack.gameObject).onClick = this.ButtonOnClicked; 
        UIEventListener.Get(buttonExpand.gameObject).onClick = this.ButtonOnClicked; 
        UIEventListener.Get(buttonNeedGood.gameObject).onClick = this.ButtonOnClicked; 
    }

    void Update()
    {
        if (!buttonEnable)
        {
            return;
        }
        
    }

    #endregion/**************** 更新 *****************/

    
    #region /**************** 界面基本操作 *****************/

    /// <param name="expandGoodType">要扩容的物品类型</param>
    public void Show(DropGoodsType expandGoodType)
    {
        // Must be stored before UpdateState runs, because every branch there switches on
        // expandType.
        expandType = expandGoodType;

        this.gameObject.SetActiveRecursively(true);
        // Paired with PopInputEscapeLisener in Hide, so each Show should be matched by exactly one
        // Hide.
        UI_Manage.GetInstance().PushInputEscapeLisener(this.KeyEscapeClicked);

        // Labels and costs are filled before the appear animation starts, so the panel opens with
        // current numbers.
        UpdateState();

        // AnimationOutFinished is handed to the animation controller here; it is the method that
        // finally deactivates the panel.
        uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
        //开始界面出现动画
    }

    public void Hide(bool enforce)
    {
        // enforce = true deactivates the panel at once; otherwise the hide animation plays and
        // deactivation is left to the animation controller.
        if (enforce)
        {
            //强制隐藏
            AnimationOutFinished();
        }
        else
        {
            uiAnimationCtrl.Hide(false);
        }


        // The escape listener is removed in both branches, so the key stops reaching this panel
        // even while the hide animation is still playing.
        UI_Manage.GetInstance().PopInputEscapeLisener(this.KeyEscapeClicked); 
    }
    //界面消失动画完成后回调
    public void AnimationOutFinished()
    {
        // Called directly by Hide(true) and handed to uiAnimationCtrl by Show.
        this.gameObject.SetActiveRecursively(false);
    }

    //使Button可以点击
    public void EnableButtons()
    {
        // Re-enables what DisableButtons turned off; the two methods touch the same three buttons.
        buttonEnable = true;
        buttonBack.isEnabled = true;
        buttonExpand.isEnabled = true;
        buttonNeedGood.isEnabled = true;
    }

    //使Button不可被点击
    public void DisableButtons()
    {
        buttonEnable = false;
        buttonBack.isEnabled = false;
        buttonExpand.isEnabled = false;
        buttonNeedGood.isEnabled = false;
    }

    //手机逃脱键被按下
    public void KeyEscapeClicked()
    {
        // Escape follows the back button's path (close sound, animated hide), and does nothing
        // while the back button's object is inactive.
        if(buttonBack.gameObject.active)
        {
            ButtonOnClicked(buttonBack.gameObject);
        }
    }   

    #endregion/**************** 界面基本操作 *****************/

    #region /**************** 按钮Button消息响应 *****************/

    private void ButtonOnClicked(GameObject button)
    {
        // Back closes with the close sound, expand plays the normal sound before trying the
        // purchase, and the material button jumps to the map.
        if (button == buttonBack.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
            Hide(false);
        }
        else if (button == buttonExpand.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
            ClickedExpand();
        }
        else if (button == buttonNeedGood.gameObject)
        {
            // Each material type hides this panel and then asks the map to show where that
            // material drops; CheetahSkin maps to AnimalSkinMapType.JaguarSkin. Any other material
            // type hits no case, so nothing happens and the panel stays open.
            switch (needDropGoodType)
            {
                case DropGoodsType.DeerSkin:
                    Hide(false);
                    uiMapPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.DeerSkin);
                    break;
                case DropGoodsType.CheetahSkin:
                    Hide(false);
                    uiMapPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.JaguarSkin);
                    break;
                case DropGoodsType.BearSkin:
                    Hide(false);
                    uiMapPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.BearSkin);
                    break;
                case DropGoodsType.WolfSkin:
                    Hide(false);
                    uiMapPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.WolfSkin);
                    break;
                case DropGoodsType.FoxSkin:
                    Hide(false);
                    uiMapPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.FoxSkin);
                    break;
                case DropGoodsType.GunPart1:
                    Hide(false);
                    uiMapPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.GunPart1);
                    break;
                case DropGoodsType.GunPart2:
                    Hide(false);
                    uiMapPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.GunPart2);
                    break;
                case DropGoodsType.GunPart3:
                    Hide(false);
                    uiMapPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.GunPart3);
                    break;
                case DropGoodsType.GunPart4:
                    Hide(false);
                    uiMapPack.uiMap.uiMapCtrl.ShowAnimalSkinPos(AnimalSkinMapType.GunPart4);
                    break;

            }
        }
        
    }

    #endregion/**************** 按钮Button消息响应 *****************/
    
    #region ==================辅助函数

    //点击了扩容按钮
    private void ClickedExpand()
    {
        //判断是否有足够的材料进行扩容

        int haveNum = GoodsLoader.GetDropGoodNumber(needDropGoodType);
        // Example: owning 3 of a material when 5 are needed shows the hint and returns with
        // nothing spent; owning 7 leaves 2 after the deduction below, and the capacity becomes
        // nextExpand.
        if (haveNum < needDropGoodNum)
        {
            //材料不够
            UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni("你没有足够的材料!");
            return;
        }

        //扣除材料，并完成对应的扩容
        GoodsLoader.SetDropGoodNumber(needDropGoodType, haveNum - needDropGoodNum);


        // Writes the cached nextExpand into the GameDataSave maximum for the chosen item and
        // reports a matching event through AndroidUnityInteract.FlurryTouched.
        switch (expandType)
        {
            case DropGoodsType.BloodVial:
                AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.blood_expand);
                    GameDataSave.MinBloodMaxNum = nextExpand;
                break;
            case DropGoodsType.BigBloodVial:
                AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.bigblood_expand);
                    GameDataSave.MaxBloodMaxNum = nextExpand;
                break;
            case DropGoodsType.PistolAmmo:
                AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.pistol_expand);
                    GameDataSave.PistolBulletMax = nextExpand;
                break;
            case DropGoodsType.ShotgunAmmo:
                AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.shotgun_expand);
                    GameDataSave.ShotgunBulletMax = nextExpand;
                break;
            case DropGoodsType.RifleAmmo:
                AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.rifle_expand);
                    GameDataSave.RilfeBulletMax = nextExpand;
                break;
        }
        // Reloads the next tier into the cached fields, or switches to the max-level view when no
        // further expansion exists; the backpack panel is refreshed after this.
        UpdateState();
        //更新背包那里的UI状态
        uiMapPack.UpdateState();
    }

    //依据当前开局环境更新UI
    private void UpdateState()
    {
        // Each case fills the item name, owned count, icon and current capacity, then either shows
        // the next tier's cost and capacity or, at the last tier, shows MaxLabel and hides the
        // expand button, ExpandLabel and CostPart. An expandType not listed here changes nothing
        // on screen. The expandable branch hides MaxLabel but leaves the expand button,
        // ExpandLabel and CostPart in whatever active state they already have.
        switch (expandType)
        {
            case DropGoodsType.BloodVial:
                {
                    labelUpgradeDescribe.text = "Expand the capactiy to bring more Blood Vial.";
                    labelItemName.text = BloodLoader.GetBloodOriData(false).name;
                    labelCurOwned.text = "x" + GameDataSave.MinBloodCurNum.ToString();
                    spriteItem.spriteName = MyString.GetDropItemUIName(expandType);
                    // The capacity before expansion comes straight from the saved maximum; the
                    // value after comes from nextExpand below.
                    labelCapacityBefore.text = GameDataSave.MinBloodMaxNum.ToString();

                    //继续设置下一步扩容的数量
                    if (BloodLoader.CanExpand(false))
                    {
                        // Fills needDropGoodType, needDropGoodNum and nextExpand for the small
                        // vial; false selects the small vial here and in the calls above.
                        BloodLoader.GetExpandDropItem(false, ref needDropGoodType, ref needDropGoodNum, ref nextExpand);
                        MaxLabel.SetActiveRecursively(false);
                        labelCapacityAfter.text = nextExpand.ToString();
                        spriteNeedPart.spriteName = MyString.GetDropItemUIName(needDropGoodType);
                        // The material button uses the material's icon as its normal sprite, so
                        // the button that opens the map looks like the material it points to.
                        buttonNeedGood.normalSprite = spriteNeedPart.spriteName;
                        GoodsOriData goodData = GoodsLoader.GetGoodsOriData(needDropGoodType);
                        // When no data is found for the material, the name label is blanked
                        // instead of keeping the previous name.
                        if(goodData != null)
                        {
                            lNeedGoodName.text = goodData.name;
                        }
                        else
                        {
                            lNeedGoodName.text = string.Empty;
                        }
                        
                        labelNeedNum.text = needDropGoodNum.ToString();

                        // Shows how many of the material the player owns, next to the required
                        // count, so the player can compare them before pressing expand.
                        labelHaveNum.text = GoodsLoader.GetDropGoodNumber(needDropGoodType).ToString();
                    }
                    else
                    {
                        // Last tier reached: the cost area and the expand button are hidden, and
                        // the cached need fields keep their previous values.
                        MaxLabel.SetActiveRecursively(true);
                        buttonExpand.gameObject.SetActiveRecursively(false);
                        ExpandLabel.gameObject.SetActiveRecursively(false);
                        CostPart.gameObject.SetActiveRecursively(false);
                    }
                    break;
                }
            case DropGoodsType.BigBloodVial:
                {
                    labelUpgradeDescribe.text = "Expand the capactiy to bring more Big Blood Vial.";
                    // true selects the big vial for every BloodLoader call in this case.
                    labelItemName.text = BloodLoader.GetBloodOriData(true).name;
                    labelCurOwned.text = "x" + GameDataSave.MaxBloodCurNum.ToString();
                    spriteItem.spriteName = MyString.GetDropItemUIName(expandType);
                    labelCapacityBefore.text = GameDataSave.MaxBloodMaxNum.ToString();

                    if (BloodLoader.CanExpand(true))
                    {
                        BloodLoader.GetExpandDropItem(true, ref needDropGoodType, ref needDropGoodNum, ref nextExpand);
                        MaxLabel.SetActiveRecursively(false);
                        labelCapacityAfter.text = nextExpand.ToString();


                        spriteNeedPart.spriteName = MyString.GetDropItemUIName(needDropGoodType);
                        buttonNeedGood.normalSprite = spriteNeedPart.spriteName;
                        GoodsOriData goodData = GoodsLoader.GetGoodsOriData(needDropGoodType);
                        if (goodData != null)
                        {
                            lNeedGoodName.text = goodData.name;
                        }
                        else
                        {
                            lNeedGoodName.text = string.Empty;
                        }
                        labelNeedNum.text = needDropGoodNum.ToString();

                        labelHaveNum.text = GoodsLoader.GetDropGoodNumber(needDropGoodType).ToString();
                    }
                    else
                    {
                        MaxLabel.SetActiveRecursively(true);
                        buttonExpand.gameObject.SetActiveRecursively(false);
                        ExpandLabel.gameObject.SetActiveRecursively(false);
                        CostPart.gameObject.SetActiveRecursively(false);
                    }
                    break;
                }
            case DropGoodsType.PistolAmmo:
                {
                    labelUpgradeDescribe.text = "Expand the capactiy to bring more Pistol Ammo.";
                    // Ammo cases use BulletLoader with the matching BulletType in place of
                    // BloodLoader, but fill the same fields in the same order.
                    labelItemName.text = BulletLoader.GetBulletOriData(BulletType.Pistol).name;
                    labelCurOwned.text = "x" + GameDataSave.PistolBullet.ToString();
                    spriteItem.spriteName = MyString.GetDropItemUIName(expandType);
                    labelCapacityBefore.text = GameDataSave.PistolBulletMax.ToString();

                    if (BulletLoader.CanExpand(BulletType.Pistol))
                    {
                        //能否继续扩容
                        BulletLoader.GetExpandDropItem(BulletType.Pistol, ref needDropGoodType, ref needDropGoodNum, ref nextExpand);
                        MaxLabel.SetActiveRecursively(false);
                        labelCapacityAfter.text = nextExpand.ToString();


                        spriteNeedPart.spriteName = MyString.GetDropItemUIName(needDropGoodType);
                        buttonNeedGood.normalSprite = spriteNeedPart.spriteName;
                        GoodsOriData goodData = GoodsLoader.GetGoodsOriData(needDropGoodType);
                        if (goodData != null)
                        {
                            lNeedGoodName.text = goodData.name;
                        }
                        else
                        {
                            lNeedGoodName.text = string.Empty;
                        }
                        labelNeedNum.text = needDropGoodNum.ToString();

                        labelHaveNum.text = GoodsLoader.GetDropGoodNumber(needDropGoodType).ToString();
                    }
                        //不能再扩容
                    else
                    {
                        MaxLabel.SetActiveRecursively(true);
                        buttonExpand.gameObject.SetActiveRecursively(false);
                        ExpandLabel.gameObject.SetActiveRecursively(false);
                        CostPart.gameObject.SetActiveRecursively(false);
                    }
                    break;
                }
            case DropGoodsType.RifleAmmo:
                {
                    labelUpgradeDescribe.text = "Expand the capactiy to bring more Rifle Ammo.";
                    // Rifle data and save fields are read through the names BulletType.Rilfe,
                    // GameDataSave.RilfeBullet and RilfeBulletMax.
                    labelItemName.text = BulletLoader.GetBulletOriData(BulletType.Rilfe).name;
                    labelCurOwned.text = "x" + GameDataSave.RilfeBullet.ToString();
                    spriteItem.spriteName = MyString.GetDropItemUIName(expandType);
                    labelCapacityBefore.text = GameDataSave.RilfeBulletMax.ToString();

                    if (BulletLoader.CanExpand(BulletType.Rilfe))
                    {
                        //能否继续扩容
                        BulletLoader.GetExpandDropItem(BulletType.Rilfe, ref needDropGoodType, ref needDropGoodNum, ref nextExpand);
                        MaxLabel.SetActiveRecursively(false);
                        labelCapacityAfter.text = nextExpand.ToString();


                        spriteNeedPart.spriteName = MyString.GetDropItemUIName(needDropGoodType);
                        buttonNeedGood.normalSprite = spriteNeedPart.spriteName;
                        GoodsOriData goodData = GoodsLoader.GetGoodsOriData(needDropGoodType);
                        if (goodData != null)
                        {
                            lNeedGoodName.text = goodData.name;
                        }
                        else
                        {
                            lNeedGoodName.text = string.Empty;
                        }
                        labelNeedNum.text = needDropGoodNum.ToString();

                        labelHaveNum.text = GoodsLoader.GetDropGoodNumber(needDropGoodType).ToString();
                    }
                    else
                    {
                        MaxLabel.SetActiveRecursively(true);
                        buttonExpand.gameObject.SetActiveRecursively(false);
                        ExpandLabel.gameObject.SetActiveRecursively(false);
                        CostPart.gameObject.SetActiveRecursively(false);
                    }
                    break;
                }
            case DropGoodsType.ShotgunAmmo:
                {
                    labelUpgradeDescribe.text = "Expand the capactiy to bring more Shotgun Ammo.";
                    labelItemName.text = BulletLoader.GetBulletOriData(BulletType.Shotgun).name;
                    labelCurOwned.text = "x" + GameDataSave.ShotgunBullet.ToString();
                    spriteItem.spriteName = MyString.GetDropItemUIName(expandType);
                    labelCapacityBefore.text = GameDataSave.ShotgunBulletMax.ToString();

                    if (BulletLoader.CanExpand(BulletType.Shotgun))
                    {
                        //能否继续扩容
                        BulletLoader.GetExpandDropItem(BulletType.Shotgun, ref needDropGoodType, ref needDropGoodNum, ref nextExpand);
                        MaxLabel.SetActiveRecursively(false);
                        labelCapacityAfter.text = nextExpand.ToString();


                        spriteNeedPart.spriteName = MyString.GetDropItemUIName(needDropGoodType);
                        buttonNeedGood.normalSprite = spriteNeedPart.spriteName;
                        GoodsOriData goodData = GoodsLoader.GetGoodsOriData(needDropGoodType);
                        if (goodData != null)
                        {
                            lNeedGoodName.text = goodData.name;
                        }
                        else
                        {
                            lNeedGoodName.text = string.Empty;
                        }
                        labelNeedNum.text = needDropGoodNum.ToString();

                        labelHaveNum.text = GoodsLoader.GetDropGoodNumber(needDropGoodType).ToString();
                    }
                    else
                    {
                        MaxLabel.SetActiveRecursively(true);
                        buttonExpand.gameObject.SetActiveRecursively(false);
                        ExpandLabel.gameObject.SetActiveRecursively(false);
                        CostPart.gameObject.SetActiveRecursively(false);
                    }
                    break;
                }
        }
        
    }
    
    #endregion/**************** 辅助函数 *****************/
}
