/*
 * Loads the clothes table and then restores ownership from saved JSON. Rows are parsed,
 * spec_add_type is converted, and each row is stored by ID. LoadClothesRealtimeData then keeps
 * saved entries whose ID is in the table and adds an unowned entry for every ID still missing.
 * Saving writes the entries back in table order. AddClothesProperty reads the head, body and pants
 * the player wears and adds their defence, plus the suit bonus when all three match.
 */
using System.Collections.Generic;
using LitJson;

public class ClothesLoader
{
    private static int NUM = 24;
    private static List<int> listClothesID = new List<int>();   //第0套的帽子、上衣、裤子，然后是第1套的...
    private static Dictionary<int, ClothesOriData> datas = new Dictionary<int, ClothesOriData>();
    private static Dictionary<int, ClothesRealtimeData> realtimeDatas = new Dictionary<int, ClothesRealtimeData>();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.ClothesDir);

        ClothesOriData ori = new ClothesOriData();

        foreach (ClothesOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            ori.specAddtype = (PropertyAddType)System.Enum.Parse(typeof(PropertyAddType), ori.spec_add_type);
            datas.Add(ori.ID, ori);
            listClothesID.Add(ori.ID);
        }
        // Ownership loads after the table because saved entries are filtered against datas and
        // defaults come from listClothesID.
        LoadClothesRealtimeData();
    }

    public static void LoadClothesRealtimeData()
    {
        // Clearing first means a reload replaces every entry instead of adding to stale ones.
        realtimeDatas.Clear();
        // On a first install the saved JSON is skipped, so every item starts unowned.
        if (!GameDataSave.ReadFirstInstallGame())
        {
            string json = string.Empty;
            GameDataSave.ReadClothesRealTimeData(ref json);
            List<ClothesRealtimeData> saved = JsonMapper.ToObject<List<ClothesRealtimeData>>(json);
            if (saved != null)
            {
                for (int i = 0; i < saved.Count; i++)
                {
                    // Saved IDs that are missing from the table are dropped. A repeated saved ID
                    // overwrites the earlier one, because this uses the indexer and not Add.
                    if (datas.ContainsKey(saved[i].ID))
                    {
                        realtimeDatas[saved[i].ID] = saved[i];
                    }
                }
            }
        }
        // After this loop every table ID has an entry, which the save and lookup methods rely on.
        for (int i = 0; i < listClothesID.Count; i++)
        {
            if (!realtimeDatas.ContainsKey(listClothesID[i]))
            {
                ClothesRealtimeData data = new ClothesRealtimeData();
                data.ID = listClothesID[i];
                data.own = false;
                realtimeDatas.Add(data.ID, data);
            }
        }
    }

    public static void SaveClothesRealtimeData()
    {
        List<ClothesRealtimeData> list = new List<ClothesRealtimeData>();
        // Entries are written in table order, and only for table IDs.
        for (int i = 0; i < listClothesID.Count; i++)
        {
            list.Add(realtimeDatas[listClothesID[i]]);
        }
        string json = JsonMapper.ToJson(list);
        GameDataSave.SaveClothesRealTimeData(ref json);
    }

    public static List<int> GetClothesKindIDs()
    {
        return listClothesID;
    }

    public static ClothesOriData GetClothesOriDataID(int ID)
    {
        return datas[ID];
    }

    public static ClothesRealtimeData GetClothesRealtimeData(int ID)
    {
        return realtimeDatas[ID];
    }

    //三件是不是同一套
    public static bool IsSuit(int headID, int bodyID, int pantID)
    {
        // The head's suit_ID is the reference, and the body and pants must both equal it.
        int suit = datas[headID].suit_ID;
        return datas[bodyID].suit_ID == suit && datas[pantID].suit_ID == suit;
    }

    //玩家穿的衣服加的属性：防御，三件成套时再加套装能力
    public static void AddClothesProperty(PropertyAdd propertyAdd)
    {
        MyPlayerRealtimeData player = MyPlayerLoader.GetMyPlayerRealtimeData();
        ClothesOriData head = datas[player.head_ID];
        ClothesOriData body = datas[player.body_ID];
        ClothesOriData pant = datas[player.pant_ID];

        // Defence gains the combined hp divided by 100; for example, hp 20 + 30 + 50 adds 1.0.
        propertyAdd.defence += (head.hp + body.hp + pant.hp) / 100f;

        if (!IsSuit(player.head_ID, player.body_ID, player.pant_ID))
        {
            return;
        }
        // The suit bonus comes from the head row alone. GoldUp and MoveUp divide spec_num by 100
        // (15 becomes 0.15), while HpAdd adds spec_num unscaled.
        switch (head.specAddtype)
        {
            case PropertyAddType.HpAdd:
                propertyAdd.HpIncrease += head.spec_num;
                break;
            case PropertyAddType.GoldUp:
                propertyAdd.GetMoreGold += head.spec_num / 100f;
                break;
            case PropertyAddType.MoveUp:
                propertyAdd.MoveSpeedUp += head.spec_num / 100f;
                break;
            //KnifeUp、HeadshotUp、HumanUp、NonhumanUp：游戏里没有读它们的PropertyAdd成员
            default:
                break;
        }
    }
}
