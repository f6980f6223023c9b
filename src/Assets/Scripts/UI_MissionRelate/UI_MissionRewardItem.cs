/*
 * Displays one reward entry. Show activates it and sets the icon for the drop type and a count
 * label, for example "x3" for 3; Hide deactivates it.
 */
using UnityEngine;

public class UI_MissionRewardItem : MonoBehaviour
{
    public UISprite spriteReward;
    public UILabel labelRewardNum;
    
    public void Show(DropGoodsType goodType, int Num)
    {
        gameObject.SetActiveRecursively(true);
        
        spriteReward.spriteName = MyString.GetDropItemUIName(goodType);
        labelRewardNum.text = "x" + Num.ToString();
    }

    public void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }
}
