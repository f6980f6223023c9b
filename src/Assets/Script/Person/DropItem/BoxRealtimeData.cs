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
                Refresh(out WoodenVeryRareIndex, out WoodenRareIndex, out WoodenUncommonIndex, out WoodenCommonIndex, out WoodenRefreshTime);
                break;
            case BoxType.Bronze:
                Refresh(out BronzeVeryRareIndex, out BronzeRareIndex, out BronzeUncommonIndex, out BronzeCommonIndex, out BronzeRefreshTime);
                break;
            case BoxType.Silver:
                Refresh(out SilverVeryRareIndex, out SilverRareIndex, out SilverUncommonIndex, out SilverCommonIndex, out SilverRefreshTime);
                break;
            case BoxType.Gold:
                Refresh(out GoldVeryRareIndex, out GoldRareIndex, out GoldUncommonIndex, out GoldCommonIndex, out GoldRefreshTime);
                break;
        }
    }

    private static void Refresh(out int veryRareIndex, out int rareIndex, out int uncommonIndex, out int commonIndex, out long refreshTime)
    {
        veryRareIndex = Random.Range(0, 4);
        rareIndex = Random.Range(0, 4);
        uncommonIndex = Random.Range(0, 4);
        commonIndex = Random.Range(0, 4);
        refreshTime = MathfVec.GetServeSecondsTime();
    }
}
