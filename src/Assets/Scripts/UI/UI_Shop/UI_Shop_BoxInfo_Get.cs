/*
 * Shows the reward a shop box yields and applies it to the player's data. Show activates the
 * panel, registers the Escape listener, then UpdateState either reuses a reward parked on the
 * shared BoxRealtimeData for this box type or rolls a rarity level and asks BoxLoader for an item.
 * Clothes, guns and knives are marked owned at once; goods are added only when GoodsLoader reports
 * enough space, otherwise they are parked for later. The three buttons close the panel, with Drop
 * also discarding a parked reward, and Hide should follow each Show so the listener pushed there
 * is popped again.
 */
using UnityEngine;

public class UI_Shop_BoxInfo_Get : MonoBehaviour {

    public UI_Shop uiShop;
    public UI_AnimationCtrl uiAnimationCtrl;
    public UI_Shop_BoxInfo uiBoxInfo;
    public UIAtlas AtlasRgba1;
    public UIAtlas AtlasRgba2;
    public UIButton 		buttonOk;
    public UIButton 		buttonDrop;
    public UIButton 		buttonLater;
    public UILabel			lTitle;
    public UILabel			lDescribe;
    public UILabel			lItemName;
    public UISprite			sItem1;
    public UILabel			lItem1;
    public GameObject objectRewardLater;
    public GameObject objectRewardNow;

    /// <summary>
    /// Box being shown; kept so the Drop button can look up the box type after UpdateState has
    /// returned.
    /// </summary>
    int boxID;

    // Use this for initialization
    void Start () {
        // All three buttons share one handler, which tells them apart by comparing the clicked
        // GameObject.
        UIEventListener.Get(buttonOk.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonDrop.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonLater.gameObject).onClick = ButtonOnClicked;
    }

    public void Show(int _BoxID){
        boxID = _BoxID;

        // The whole hierarchy is activated before UpdateState, so whichever of objectRewardLater
        // or objectRewardNow UpdateState switches off stays off for this showing.
        gameObject.SetActiveRecursively(true);
        UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
        UpdateState(_BoxID);
        // AnimationOutFinished is passed as the callback that deactivates the panel once the
        // animation's out phase ends.
        uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
    }
    
    /// <summary>
    /// With enforce true the panel is deactivated immediately; otherwise the animation plays out
    /// and its callback deactivates it. The Escape listener is popped in both cases.
    /// </summary>
    public void Hide(bool enforce){


        if(enforce){
            AnimationOutFinished();
        }else{
            uiAnimationCtrl.Hide(false);
        }
        UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
    }

    public void AnimationOutFinished(){
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Picks the reward, grants or parks it, fills in the sprite and labels, then refreshes the box
    /// info panel and equipment list so they reflect the new ownership.
    /// </summary>
    void UpdateState(int _BoxID){
        boxID = _BoxID;
        BoxOriData boxOriData = BoxLoader.GetBoxOriData(boxID);
        BoxRealtimeData boxRealtimeData = BoxLoader.GetBoxRealtimeData();

        // These stay at false, Null and zero unless a parked reward exists for this box type; for
        // a type outside the four listed cases a new drop is always rolled.
        bool useLaterReward = false;
        BoxDropType gainDropType = BoxDropType.Null;
        int gainDropID = 0;
        int gainDropNum = 0;

        switch(boxOriData.boxType){
            case BoxType.Wooden:
                if(boxRealtimeData.HasLaterRewardWooden){
                    useLaterReward = true;
                    gainDropType = boxRealtimeData.boxDropTypeWooden;
                    gainDropID = boxRealtimeData.boxDropIDWooden;
                    gainDropNum = boxRealtimeData.boxDropNumWooden;
                }
                break;
            case BoxType.Bronze:
                if(boxRealtimeData.HasLaterRewardBronze){
                    useLaterReward = true;
					gainDropType = boxRealtimeData.boxDropTypeBronze;
					gainDropID = boxRealtimeData.boxDropIDBronze;
					gainDropNum = boxRealtimeData.boxDropNumBronze;
                }
                break;
            case BoxType.Silver:
                if(boxRealtimeData.HasLaterRewardSilver){
                    useLaterReward = true;
					gainDropType = boxRealtimeData.boxDropTypeSilver;
					gainDropID = boxRealtimeData.boxDropIDSilver;
					gainDropNum = boxRealtimeData.boxDropNumSilver;
                }
                break;
            case BoxType.Gold:
                if(boxRealtimeData.HasLaterRewardGold){
                    useLaterReward = true;
					gainDropType = boxRealtimeData.boxDropTypeGold;
					gainDropID = boxRealtimeData.boxDropIDGold;
					gainDropNum = boxRealtimeData.boxDropNumGold;
                }
                break;
            default:
                break;
        }

        // A true result from IsBoxDropOwend for a level is what sets that level's chance to zero
        // below.
        if(!useLaterReward){
            //not use laterReward ,drop new thing

            
            bool notOwendVeryRare = BoxLoader.IsBoxDropOwend(boxOriData.boxType, BoxDropLevel.VeryRare);
            bool notOwendRare = BoxLoader.IsBoxDropOwend(boxOriData.boxType, BoxDropLevel.Rare);

            float proVeryRare;
            float proRare;
            float proUncommon;

            // The three chances act as cumulative thresholds against one random draw, and Common
            // takes whatever is left. Example: with both checks false, very rare 0.04, rare 0.15
            // and uncommon 0.25 give cut points 0.04, 0.19 and 0.44, so d = 0.30 picks Uncommon
            // and d = 0.50 picks Common.
            if(notOwendVeryRare){
                
                proVeryRare = 0.00f;
                
                if(notOwendRare){
                    proRare = 0.00f;
                    proUncommon = 0.35f;
                }else{
                    proRare = 0.15f;
					proUncommon = 0.30f;
                }
            }else{
                proVeryRare = 0.04f;
                
                if(notOwendRare){
                    proRare = 0.00f;
                    proUncommon = 0.30f;
                }else{
                    proRare = 0.15f;
					proUncommon = 0.25f;
                }
            }


            BoxDropLevel boxDropLevel;
            float d = Random.Range(0f, 1.0f);
            if(d < proVeryRare){
                boxDropLevel = BoxDropLevel.VeryRare;
            }else if(d<proVeryRare+proRare){
                boxDropLevel = BoxDropLevel.Rare;
            }else if(d<proVeryRare+proRare+proUncommon){
                boxDropLevel = BoxDropLevel.Uncommon;
            }else{
                boxDropLevel = BoxDropLevel.Common;
            }
                
                
            // BoxLoader fills the three ref values with the concrete item for the chosen box type
            // and level.
            BoxLoader.GetBoxDropItem(boxOriData.boxType, boxDropLevel, 
                                     ref gainDropType, ref gainDropID, ref gainDropNum);
        }
        // Clothes, guns and knives are granted by setting own on their realtime data, hide the
        // later-reward part of the panel and show no count. Any other drop type leaves the sprite
        // and labels holding whatever they showed before.
        switch (gainDropType) {
            case BoxDropType.Clothes:
                objectRewardLater.SetActiveRecursively(false);
                // Icons for clothes, guns and knives come from the second atlas; goods use the
                // first.
                sItem1.atlas = AtlasRgba2;
            
                sItem1.spriteName = MyString.ClothesUIName[ClothesLoader.GetClothesOriDataID(gainDropID).src_index];
                sItem1.MakePixelPerfect();
                lItem1.text = string.Empty;
                lItemName.text = ClothesLoader.GetClothesOriDataID(gainDropID).name;
                
                ClothesLoader.GetClothesRealtimeData(gainDropID).own = true;
                break;
            case BoxDropType.Guns:
                objectRewardLater.SetActiveRecursively(false);
                sItem1.atlas = AtlasRgba2;
                sItem1.spriteName = MyString.UIShopWeaponName[gainDropID/11];
                sItem1.MakePixelPerfect();
                lItem1.text = string.Empty;
                lItemName.text = GunLoader.GetGunOriData(gainDropID).name;
                
                GunLoader.GetGunRealtimeData(gainDropID).own = true;
                break;
            case BoxDropType.Knifes:
                objectRewardLater.SetActiveRecursively(false);
                sItem1.atlas = AtlasRgba2;
                sItem1.spriteName = MyString.UIShopWeaponName[22+gainDropID];
                sItem1.MakePixelPerfect();
                lItem1.text = string.Empty;
                lItemName.text = KnifeLoader.GetKnifeOriData(gainDropID).name;
                
                KnifeLoader.GetKnifeRealtimeData(gainDropID).own = true;
                break;
            // Goods are the only drop with a count, shown for example as "x3" when gainDropNum is
            // 3.
            case BoxDropType.Goods:
                GoodsOriData goodsOriData = GoodsLoader.GetGoodsOriData(gainDropID);
                sItem1.atlas = AtlasRgba1;
                
                sItem1.spriteName = MyString.GetDropItemUIName(goodsOriData.dropGoodsType);
                sItem1.MakePixelPerfect();
                lItem1.text = "x"+gainDropNum.ToString();
                lItemName.text = goodsOriData.name;
                
                // With enough space the goods are added now and any parked reward for this box
                // type is cleared, which is what consumes a reward restored at the top. Without
                // space the drop is written to the per-type parked fields, so the next UpdateState
                // for the same box type shows it again instead of rolling.
                if(GoodsLoader.GetGoodHasEnooughSpace(goodsOriData.dropGoodsType, gainDropNum)){
                    objectRewardLater.SetActiveRecursively(false);
                    MissionCtrl.AddPlayerGoods(goodsOriData.dropGoodsType, gainDropNum);
                    // Within the drop-type switch, only this Goods branch touches the
                    // parked-reward flags.
                    switch(boxOriData.boxType){
                        case BoxType.Wooden:
                            boxRealtimeData.HasLaterRewardWooden = false;
                            break;
                        case BoxType.Bronze:
                            boxRealtimeData.HasLaterRewardBronze = false;
                            break;
                        case BoxType.Silver:
                            boxRealtimeData.HasLaterRewardSilver = false;
                            break;
                        case BoxType.Gold:
                            boxRealtimeData.HasLaterRewardGold = false;
                            break;
                        default:
                            break;
                    }
                }else{
                    // Only the now part of the panel is hidden, leaving the later part visible.
                    objectRewardNow.SetActiveRecursively(false);
                    switch(boxOriData.boxType){
                        case BoxType.Wooden:
                            boxRealtimeData.HasLaterRewardWooden = true;
                            boxRealtimeData.boxDropTypeWooden = gainDropType;
                            boxRealtimeData.boxDropIDWooden = gainDropID;
                            boxRealtimeData.boxDropNumWooden = gainDropNum;
                            break;
                        case BoxType.Bronze:
                            boxRealtimeData.HasLaterRewardBronze = true;
                            boxRealtimeData.boxDropTypeBronze = gainDropType;
                            boxRealtimeData.boxDropIDBronze = gainDropID;
                            boxRealtimeData.boxDropNumBronze = gainDropNum;
                            break;
                        case BoxType.Silver:
                            boxRealtimeData.HasLaterRewardSilver = true;
                            boxRealtimeData.boxDropTypeSilver = gainDropType;
                            boxRealtimeData.boxDropIDSilver = gainDropID;
                            boxRealtimeData.boxDropNumSilver = gainDropNum;
                            break;
                        case BoxType.Gold:
                            boxRealtimeData.HasLaterRewardGold = true;
                            boxRealtimeData.boxDropTypeGold = gainDropType;
                            boxRealtimeData.boxDropIDGold = gainDropID;
                            boxRealtimeData.boxDropNumGold = gainDropNum;
                            break;
                        default:
                            break;
                    }
                }
                break;
            default:
                break;
        }

        // Title and description are chosen per box type; an unlisted type keeps the previous text.
        switch(boxOriData.boxType){
            case BoxType.Wooden:
                lTitle.text = "木宝箱";
                lDescribe.text = "这是你在木宝箱中开出来的:";
                break;
            case BoxType.Bronze:
                lTitle.text = "青铜宝箱";
                lDescribe.text = "这是你在青铜宝箱中开出来的:";
                break;
            case BoxType.Silver:
                lTitle.text = "白银宝箱";
                lDescribe.text = "这是你在白银宝箱中开出来的:";
                break;
            case BoxType.Gold:
                lTitle.text = "黄金宝箱";
                lDescribe.text = "这是你在黄金宝箱中开出来的:";
                break;
            default:
                break;
        }

        // Runs after the ownership and goods changes so both panels display the updated state.
        uiBoxInfo.UpdateState(boxID);
        uiShop.uiEquipmentList.UpdateItemState();
    }

    /// <summary>
    /// All three buttons are toggled together.
    /// </summary>
    public void EnableButtons(){
        buttonOk.isEnabled     = true;
        buttonDrop.isEnabled   = true;
        buttonLater.isEnabled  = true;
    }
    public void DisableButtons(){
        buttonOk.isEnabled     = false;
        buttonDrop.isEnabled   = false;
        buttonLater.isEnabled  = false;
    }

    //键盘事件
    public void KeyEscapeClicked(){
        //按下Escape键时执行函数
    }
    //鼠标事件
    void ButtonOnClicked(GameObject button){
        // Ok only closes; a parked reward stays stored for the next opening of that box type.
        if(button == buttonOk.gameObject){
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1f);
            Hide(false);
        }else if(button == buttonDrop.gameObject){
            AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1f);
            // The box type is looked up again from the boxID kept by Show.
            BoxOriData boxOriData = BoxLoader.GetBoxOriData(boxID);
            BoxRealtimeData boxRealtimeData = BoxLoader.GetBoxRealtimeData();

        
            // Clearing the flag means the next opening of this box type rolls a new reward; the
            // stored type, ID and count fields are left as they are but are not read while the
            // flag is false.
            switch(boxOriData.boxType){
            case BoxType.Wooden:
                boxRealtimeData.HasLaterRewardWooden = false;
                break;
            case BoxType.Bronze:
                boxRealtimeData.HasLaterRewardBronze = false;
                break;
            case BoxType.Silver:
                boxRealtimeData.HasLaterRewardSilver = false;
                break;
            case BoxType.Gold:
                boxRealtimeData.HasLaterRewardGold = false;
                break;
            default:
                break;
            }
            // The box list is rebuilt before hiding so it reflects the changed state.
            uiShop.uiEquipmentList.SetEquipList(ShopWindow.Box);
            Hide(false);
        }else if(button == buttonLater.gameObject){
            // Later keeps any parked reward and only refreshes the box list and closes.
            AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1f);
            uiShop.uiEquipmentList.SetEquipList(ShopWindow.Box);
            Hide(false);
        }
    }
}
