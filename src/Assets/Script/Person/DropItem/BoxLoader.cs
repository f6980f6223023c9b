/*
 * Loads the box definitions into a dictionary and an ID list kept in file order, then restores the
 * player's box state (BoxRealtimeData) from GameDataSave as LitJson text. Each box type rerolls
 * which of four items every rarity shows once its cd_time in hours has passed on the server clock,
 * and the drawn index together with the BoxDropLoader row gives the shown item.
 * BoxDropLoader.LoadData and LoadData must both have run before the lookups, and changes to the
 * box state stay in memory until SaveBoxRealtimeData is called.
 */
using System.Collections.Generic;
using LitJson;

public class BoxLoader
{
    private static int NUM = 4;
    private static List<int> listBoxID = new List<int>();
    private static Dictionary<int, BoxOriData> datas = new Dictionary<int, BoxOriData>();
    private static BoxRealtimeData realtimeData = new BoxRealtimeData();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.BoxsDir);

        BoxOriData ori = new BoxOriData();

        // The instance above only supplies the type to parse into; each parsed row then replaces
        // it.
        foreach (BoxOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            // Enum.Parse throws on an unknown box_type, and Dictionary.Add throws on a repeated
            // ID.
            ori.boxType = (BoxType)System.Enum.Parse(typeof(BoxType), ori.box_type);
            datas.Add(ori.ID, ori);
            listBoxID.Add(ori.ID);
        }
        LoadBoxRealtimeData();
    }

    public static void LoadBoxRealtimeData()
    {
        //新玩家：刷新时间为0，每个箱子第一次显示时抽取物品
        realtimeData = null;
        // A first install skips reading, and data that maps to null also falls back to a new
        // object with every field zero.
        if (!GameDataSave.ReadFirstInstallGame())
        {
            string json = string.Empty;
            GameDataSave.ReadBoxRealTimeData(ref json);
            realtimeData = JsonMapper.ToObject<BoxRealtimeData>(json);
        }
        if (realtimeData == null)
        {
            realtimeData = new BoxRealtimeData();
        }
    }

    public static void SaveBoxRealtimeData()
    {
        // Writes the whole object, so every box type's indexes, timers and held-back rewards are
        // saved together.
        string json = JsonMapper.ToJson(realtimeData);
        GameDataSave.SaveBoxRealTimeData(ref json);
    }

    public static List<int> GetBoxKindIDs()
    {
        return listBoxID;
    }

    public static BoxOriData GetBoxOriData(int ID)
    {
        return datas[ID];
    }

    public static BoxRealtimeData GetBoxRealtimeData()
    {
        return realtimeData;
    }

    //冷却时间过了，给箱子重新抽取物品
    public static void CheckShouldRefresh(int boxID)
    {
        // Without server time nothing changes, so the local clock can never trigger a reroll.
        if (!MathfVec.ServeTimeReady())
        {
            return;
        }
        BoxOriData ori = datas[boxID];
        long refreshTime = 0;
        // The timer belongs to the box type, so boxes that share a type share one cooldown; a type
        // not listed keeps 0, and RefreshBox ignores it.
        switch (ori.boxType)
        {
            case BoxType.Wooden:
                refreshTime = realtimeData.WoodenRefreshTime;
                break;
            case BoxType.Bronze:
                refreshTime = realtimeData.BronzeRefreshTime;
                break;
            case BoxType.Silver:
                refreshTime = realtimeData.SilverRefreshTime;
                break;
            case BoxType.Gold:
                refreshTime = realtimeData.GoldRefreshTime;
                break;
        }
        // cd_time is cast to long before multiplying so the product cannot overflow int. Example:
        // cd_time 24 rerolls once 86400 seconds have passed since the last refresh.
        if (MathfVec.GetServeSecondsTime() - refreshTime >= (long)ori.cd_time * 3600)
        {
            realtimeData.RefreshBox(ori.boxType);
        }
    }

    //箱子这个稀有度现在显示的物品
    public static void GetBoxDropItem(BoxType boxType, BoxDropLevel boxDropLevel, ref BoxDropType dropType, ref int dropID, ref int dropNum)
    {
        // Row ID trace: box type value 2 and level value 1 give row 9.
        BoxDropOriData drop = BoxDropLoader.GetBoxDropOriData((int)boxType * 4 + (int)boxDropLevel);
        // Indexes 0 to 2 pick items 1 to 3; 3 or any other value falls through to item 4.
        switch (GetDropIndex(boxType, boxDropLevel))
        {
            case 0:
                dropType = drop.boxDropType1;
                dropID = drop.item1_id;
                dropNum = drop.item1_num;
                break;
            case 1:
                dropType = drop.boxDropType2;
                dropID = drop.item2_id;
                dropNum = drop.item2_num;
                break;
            case 2:
                dropType = drop.boxDropType3;
                dropID = drop.item3_id;
                dropNum = drop.item3_num;
                break;
            default:
                dropType = drop.boxDropType4;
                dropID = drop.item4_id;
                dropNum = drop.item4_num;
                break;
        }
    }

    //玩家有没有箱子这个稀有度现在显示的物品(普通物品永远算没有)
    public static bool IsBoxDropOwend(BoxType boxType, BoxDropLevel boxDropLevel)
    {
        // These defaults are always overwritten, because every branch of GetBoxDropItem assigns
        // all three.
        BoxDropType dropType = BoxDropType.Null;
        int dropID = 0;
        int dropNum = 0;
        GetBoxDropItem(boxType, boxDropLevel, ref dropType, ref dropID, ref dropNum);
        // Only the four types that carry an own flag are looked up.
        switch (dropType)
        {
            case BoxDropType.Clothes:
                return ClothesLoader.GetClothesRealtimeData(dropID).own;
            case BoxDropType.Guns:
                return GunLoader.GetGunRealtimeData(dropID).own;
            case BoxDropType.Knifes:
                return KnifeLoader.GetKnifeRealtimeData(dropID).own;
            case BoxDropType.Horse:
                return HorseLoader.GetHorseRealtimeData(dropID).own;
            default:
                return false;
        }
    }

    private static int GetDropIndex(BoxType boxType, BoxDropLevel boxDropLevel)
    {
        BoxRealtimeData br = realtimeData;
        // Any box type other than Wooden, Bronze and Silver reads the Gold fields, and any level
        // other than the three named reads the Common field.
        switch (boxType)
        {
            case BoxType.Wooden:
                switch (boxDropLevel)
                {
                    case BoxDropLevel.VeryRare: return br.WoodenVeryRareIndex;
                    case BoxDropLevel.Rare: return br.WoodenRareIndex;
                    case BoxDropLevel.Uncommon: return br.WoodenUncommonIndex;
                    default: return br.WoodenCommonIndex;
                }
            case BoxType.Bronze:
                switch (boxDropLevel)
                {
                    case BoxDropLevel.VeryRare: return br.BronzeVeryRareIndex;
                    case BoxDropLevel.Rare: return br.BronzeRareIndex;
                    case BoxDropLevel.Uncommon: return br.BronzeUncommonIndex;
                    default: return br.BronzeCommonIndex;
                }
            case BoxType.Silver:
                switch (boxDropLevel)
                {
                    case BoxDropLevel.VeryRare: return br.SilverVeryRareIndex;
                    case BoxDropLevel.Rare: return br.SilverRareIndex;
                    case BoxDropLevel.Uncommon: return br.SilverUncommonIndex;
                    default: return br.SilverCommonIndex;
                }
            default:
                switch (boxDropLevel)
                {
                    case BoxDropLevel.VeryRare: return br.GoldVeryRareIndex;
                    case BoxDropLevel.Rare: return br.GoldRareIndex;
                    case BoxDropLevel.Uncommon: return br.GoldUncommonIndex;
                    default: return br.GoldCommonIndex;
                }
        }
    }
}
