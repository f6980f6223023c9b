/*
 * Displays the combined stats of a head, body and pant piece of clothing. UpdateState sums the hp
 * of the three pieces into the defence label, and when ClothesLoader.IsSuit accepts the set it
 * shows the suit bonus taken from the head piece, choosing an icon, a value label and a
 * description from its specAddtype. It ends by refreshing the VIP defence label and, when a
 * GameCtrl instance exists, the player's properties.
 */
using UnityEngine;

public class UI_Shop_ClothesInfo : MonoBehaviour {

    public UISprite       sDefence;
    public UILabel      lDefence;
    
    public GameObject objectProperty;
    public UISprite     sProperty;
    public UILabel      lProperty;
    public UILabel      lPropertyDescribe;
    public UILabel      lPropertyNoSpeical;

    public UILabel lVipDefence;

    public void Show(int headID, int bodyID, int pantID){
        gameObject.SetActiveRecursively(true);
        UpdateState(headID, bodyID, pantID);
    }


    public void UpdateState(int headID, int bodyID, int pantID){
        
        ClothesOriData headOriData = ClothesLoader.GetClothesOriDataID(headID);
        
        // Example: pieces with hp 10, 20 and 15 give a displayed defence of 45.
        int defence = headOriData.hp;
        defence+=ClothesLoader.GetClothesOriDataID(bodyID).hp;
        defence+=ClothesLoader.GetClothesOriDataID(pantID).hp;
        lDefence.text = defence.ToString();
        // Only the head piece's specAddtype and spec_num are read for the bonus; the body and pant
        // pieces only add defence.
        if(ClothesLoader.IsSuit(headID, bodyID, pantID)){
            objectProperty.gameObject.SetActiveRecursively(true);
            lPropertyDescribe.gameObject.SetActiveRecursively(true);
            lPropertyNoSpeical.gameObject.SetActiveRecursively(false);
            // All three property objects were switched on just above and the Null case switches
            // them back, leaving only the no-special label. HpAdd shows a flat value, while every
            // other listed type appends a percent sign, so spec_num 10 gives "+10%".
            switch(headOriData.specAddtype){
                case PropertyAddType.Null:
                    objectProperty.gameObject.SetActiveRecursively(false);
                    lPropertyDescribe.gameObject.SetActiveRecursively(false);
                    lPropertyNoSpeical.gameObject.SetActiveRecursively(true);
                    lPropertyDescribe.text = "没有特殊能力.";
                    break;
                case PropertyAddType.HpAdd:
                    sProperty.spriteName = MyString.ClothesSuitIcon[0];
                    lProperty.text = "+"+headOriData.spec_num.ToString();
                    lPropertyDescribe.text = "生命增加:";
                    break;
                case PropertyAddType.KnifeUp:
                    sProperty.spriteName = MyString.ClothesSuitIcon[2];
                    lProperty.text = "+"+headOriData.spec_num.ToString()+"%";
                    lPropertyDescribe.text = "刀伤害增加:";
                    break;
                case PropertyAddType.HeadshotUp:
                    sProperty.spriteName = MyString.ClothesSuitIcon[1];
                    lProperty.text = "+"+headOriData.spec_num.ToString()+"%";
                    lPropertyDescribe.text = "爆头伤害增加:";
                    break;
                case PropertyAddType.GoldUp:
                    sProperty.spriteName = MyString.ClothesSuitIcon[6];
                    lProperty.text = "+"+headOriData.spec_num.ToString()+"%";
                    lPropertyDescribe.text = "获得更多金币 (任务 & 小游戏):";
                    break;
                case PropertyAddType.MoveUp:
                    sProperty.spriteName = MyString.ClothesSuitIcon[5];
                    lProperty.text = "+"+headOriData.spec_num.ToString()+"%";
                    lPropertyDescribe.text = "移动速度增加:";
                    break;
                case PropertyAddType.HumanUp:
                    sProperty.spriteName = MyString.ClothesSuitIcon[3];
                    lProperty.text = "+"+headOriData.spec_num.ToString()+"%";
                    lPropertyDescribe.text = "枪伤害增加 (人):";
                    break;
                case PropertyAddType.NonhumanUp:
                    sProperty.spriteName = MyString.ClothesSuitIcon[4];
                    lProperty.text = "+"+headOriData.spec_num.ToString()+"%";
                    lPropertyDescribe.text = "枪伤害增加 (非人):";
                    break;
                // Unlisted types keep the sprite and texts from the previous call.
                default:
                    break;
            }
        }else{
            // Outside a suit nothing about bonuses is shown, not even the no-special label.
            objectProperty.gameObject.SetActiveRecursively(false);
            lPropertyDescribe.gameObject.SetActiveRecursively(false);
            lPropertyNoSpeical.gameObject.SetActiveRecursively(false);
        }


        UpdateVipDefenceNum();
    }

    public void UpdateVipDefenceNum(){
        // The VIP bonus depends only on the current VIP level, not on the clothes passed in.
        int vipLevel = VipDailyBonusLoader.GetVipLevel();
        lVipDefence.text = "+" + VipDailyBonusLoader.GetVipDefence(vipLevel);

        // Player properties are recalculated only when a GameCtrl instance is present.
        if(GameCtrl.GetInstance() != null){
            GameCtrl.GetInstance().UpdatePlayerProperty();
        }
    }

    public void Hide(){
        gameObject.SetActiveRecursively(false);
    }

}
