/*
 * Per-player box state: the drawn item index for each box type and rarity, the server second of
 * each type's last reroll, and one held-back reward per type. BoxLoader reads and rerolls it and
 * saves it whole with LitJson, so field names act as the saved keys and renaming one drops that
 * value from older saves.
 */
using UnityEngine;

public class BoxRealtimeData
{
    //箱子每个稀有度的四个物品里现在显示哪一个(0..3)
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

    //上一次换显示物品时的MathfVec.GetServeSecondsTime()
    public long WoodenRefreshTime;
    public long BronzeRefreshTime;
    public long SilverRefreshTime;
    public long GoldRefreshTime;

    //从箱子得到但背包放不下的物品，留着以后再拿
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

    //重新抽取箱子显示的物品，从现在开始冷却
    public void RefreshBox(BoxType boxType)
    {
        // A type outside the four cases changes nothing.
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
        // Random.Range with int bounds excludes the upper bound, so each rarity independently
        // draws 0 to 3.
        veryRareIndex = Random.Range(0, 4);
        rareIndex = Random.Range(0, 4);
        uncommonIndex = Random.Range(0, 4);
        commonIndex = Random.Range(0, 4);
        // The reroll time comes from the server clock, and BoxLoader's cooldown check subtracts it
        // from the current server seconds.
        refreshTime = MathfVec.GetServeSecondsTime();
    }
}
