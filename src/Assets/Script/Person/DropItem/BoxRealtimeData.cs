using UnityEngine;

public class BoxRealtimeData
{
    // which of the four items of each rarity a box shows now (0..3)
    public int WoodenVeryRareIndex;
    public int WoodenRareIndex;
    public int WoodenUncommonIndex;
    public int WoodenCommonIndex;
    public int BronzeVeryRareIndex;
    public int BronzeRareIndex;
    public int BronzeUncommonIndex;
    public int BronzeCommonIndex;
    public int SilverVeryRareIndex;
    public int SilverRareIndex;
    public int SilverUncommonIndex;
    public int SilverCommonIndex;
    public int GoldVeryRareIndex;
    public int GoldRareIndex;
    public int GoldUncommonIndex;
    public int GoldCommonIndex;

    // MathfVec.GetServeSecondsTime() of the last change of the shown items
    public long WoodenRefreshTime;
    public long BronzeRefreshTime;
    public long SilverRefreshTime;
    public long GoldRefreshTime;

    // goods won from a box that did not fit in the bag, kept to be taken later
    public bool HasLaterRewardWooden;
    public BoxDropType boxDropTypeWooden;
    public int boxDropIDWooden;
    public int boxDropNumWooden;
    public bool HasLaterRewardBronze;
    public BoxDropType boxDropTypeBronze;
    public int boxDropIDBronze;
    public int boxDropNumBronze;
    public bool HasLaterRewardSilver;
    public BoxDropType boxDropTypeSilver;
    public int boxDropIDSilver;
    public int boxDropNumSilver;
    public bool HasLaterRewardGold;
    public BoxDropType boxDropTypeGold;
    public int boxDropIDGold;
    public int boxDropNumGold;

    // draw again the items a box shows, and start its cooldown now
    public void RefreshBox(BoxType boxType)
    {
        switch (boxType)
        {
            case BoxType.Wooden:
                WoodenVeryRareIndex = Random.Range(0, 4);
                WoodenRareIndex = Random.Range(0, 4);
                WoodenUncommonIndex = Random.Range(0, 4);
                WoodenCommonIndex = Random.Range(0, 4);
                WoodenRefreshTime = MathfVec.GetServeSecondsTime();
                break;
            case BoxType.Bronze:
                BronzeVeryRareIndex = Random.Range(0, 4);
                BronzeRareIndex = Random.Range(0, 4);
                BronzeUncommonIndex = Random.Range(0, 4);
                BronzeCommonIndex = Random.Range(0, 4);
                BronzeRefreshTime = MathfVec.GetServeSecondsTime();
                break;
            case BoxType.Silver:
                SilverVeryRareIndex = Random.Range(0, 4);
                SilverRareIndex = Random.Range(0, 4);
                SilverUncommonIndex = Random.Range(0, 4);
                SilverCommonIndex = Random.Range(0, 4);
                SilverRefreshTime = MathfVec.GetServeSecondsTime();
                break;
            case BoxType.Gold:
                GoldVeryRareIndex = Random.Range(0, 4);
                GoldRareIndex = Random.Range(0, 4);
                GoldUncommonIndex = Random.Range(0, 4);
                GoldCommonIndex = Random.Range(0, 4);
                GoldRefreshTime = MathfVec.GetServeSecondsTime();
                break;
        }
    }
}
