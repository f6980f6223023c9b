/*
 * Loads the gun table, where each row is one level of a gun kind. Rows are stored by their own ID
 * and grouped by gun_kind_ID, and listGunKindID keeps the kinds in first-seen order. Realtime data
 * exists per kind: saved JSON is restored unless this is a first install, and missing kinds get
 * level 0, not owned, and the bullet_num of the row whose ID equals the kind ID.
 * GetOwnedGunLevelData maps a kind and a level to the best matching row. HasBuyedGoodWeapon scans
 * the owned kinds' rows against price thresholds.
 */
using System.Collections.Generic;
using LitJson;

public class GunLoader
{
    private static int NUM = 242;                   //22种枪 x 11个等级(0..10)
    private static List<int> listGunKindID = new List<int>();
    private static Dictionary<int, GunOriData> datas = new Dictionary<int, GunOriData>();
    /// <summary>
    /// Maps a kind ID to that kind's rows, in file order.
    /// </summary>
    private static Dictionary<int, List<GunOriData>> levelDatas = new Dictionary<int, List<GunOriData>>();
    private static Dictionary<int, GunRealtimeData> realtimeDatas = new Dictionary<int, GunRealtimeData>();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.GunsDir);

        GunOriData ori = new GunOriData();

        foreach (GunOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            // Every level row is indexed by its own ID, not only the level-0 rows.
            datas.Add(ori.ID, ori);
            //0级那一行代表这种枪：它的ID就是种类ID
            if (!levelDatas.ContainsKey(ori.gun_kind_ID))
            {
                levelDatas.Add(ori.gun_kind_ID, new List<GunOriData>());
                // The kind list grows only on a kind's first row, so each kind appears once.
                listGunKindID.Add(ori.gun_kind_ID);
            }
            levelDatas[ori.gun_kind_ID].Add(ori);
        }
        LoadGunRealtimeData();
    }

    public static void LoadGunRealtimeData()
    {
        // Clearing first makes a repeated load replace old entries.
        realtimeDatas.Clear();
        if (!GameDataSave.ReadFirstInstallGame())
        {
            string json = string.Empty;
            GameDataSave.ReadGunRealTimeData(ref json);
            List<GunRealtimeData> saved = JsonMapper.ToObject<List<GunRealtimeData>>(json);
            if (saved != null)
            {
                for (int i = 0; i < saved.Count; i++)
                {
                    if (datas.ContainsKey(saved[i].ID))
                    {
                        realtimeDatas[saved[i].ID] = saved[i];
                    }
                }
            }
        }
        for (int i = 0; i < listGunKindID.Count; i++)
        {
            if (!realtimeDatas.ContainsKey(listGunKindID[i]))
            {
                GunRealtimeData data = new GunRealtimeData();
                data.ID = listGunKindID[i];
                data.own = false;
                data.currentLevel = 0;
                // This reads the row whose ID equals the kind ID, so such a row must exist for
                // every kind.
                data.bulletsNum = datas[data.ID].bullet_num;
                realtimeDatas.Add(data.ID, data);
            }
        }
    }

    public static void SaveGunRealtimeData()
    {
        List<GunRealtimeData> list = new List<GunRealtimeData>();
        for (int i = 0; i < listGunKindID.Count; i++)
        {
            list.Add(realtimeDatas[listGunKindID[i]]);
        }
        string json = JsonMapper.ToJson(list);
        GameDataSave.SaveGunRealTimeData(ref json);
    }

    public static List<int> GetGunKindIDs()
    {
        return listGunKindID;
    }

    public static Dictionary<int, GunOriData> GetGunOriData()
    {
        return datas;
    }

    public static GunOriData GetGunOriData(int ID)
    {
        return datas[ID];
    }

    public static GunRealtimeData GetGunRealtimeData(int ID)
    {
        return realtimeDatas[ID];
    }

    //这种枪玩家已升到的等级那一行
    public static GunOriData GetOwnedGunLevelData(int kindID)
    {
        // Uses the saved currentLevel, so this needs a kind that has a realtime entry.
        return GetOwnedGunLevelData(kindID, realtimeDatas[kindID].currentLevel);
    }

    //这种枪指定等级那一行(枪没有这么多级时取最高级)
    public static GunOriData GetOwnedGunLevelData(int kindID, int level)
    {
        List<GunOriData> levels = levelDatas[kindID];
        // The search starts at the kind's first row and keeps the highest gun_level that does not
        // exceed the requested level; on a tie the later row wins. With levels 0 to 10, level 4
        // gives row 4 and level 15 gives level 10. Levels below the first row's level return the
        // first row.
        GunOriData result = levels[0];
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].gun_level <= level && levels[i].gun_level >= result.gun_level)
            {
                result = levels[i];
            }
        }
        return result;
    }

    //玩家有没有一把价格不低于这么多金币或宝石的枪
    public static bool HasBuyedGoodWeapon(int priceGold, int priceGem)
    {
        for (int i = 0; i < listGunKindID.Count; i++)
        {
            // Only the row keyed by the kind ID is priced, and either threshold is enough. For
            // example, with thresholds of 1000 gold and 50 gems, an owned gun costing 0 gold and
            // 60 gems counts.
            GunOriData ori = datas[listGunKindID[i]];
            if (realtimeDatas[ori.ID].own && (ori.price_gold >= priceGold || ori.price_gem >= priceGem))
            {
                return true;
            }
        }
        return false;
    }
}
