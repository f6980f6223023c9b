/*
 * Loads limited-time offer definitions and keeps each offer's bought flag and start time, which
 * are restored from and saved to JSON. LoadData parses the rows, converts item type names to
 * BoxDropType, then builds realtime state so every defined offer has one entry.
 * CanShowSpecialOffer gates the offer UI on the tutorial and on unbought offers. BuyedItem grants
 * an offer's contents through the gun, knife, clothes, horse and goods systems, paying gems for
 * items the player already owns.
 */
using System.Collections.Generic;
using LitJson;

public class LimitedOfferLoader
{
    private static int NUM = 3;
    private static List<int> listLimitedOfferID = new List<int>();
    private static Dictionary<int, LimitedOfferOriData> datas = new Dictionary<int, LimitedOfferOriData>();
    private static Dictionary<int, LimitedOfferRealtimeData> realtimeDatas = new Dictionary<int, LimitedOfferRealtimeData>();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.LimitedOfferDir);

        LimitedOfferOriData ori = new LimitedOfferOriData();

        foreach (LimitedOfferOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            // itemTypes is appended in column order and read by index alongside item_IDs and
            // item_nums, so those two lists must be at least as long.
            for (int i = 0; i < ori.item_types.Count; i++)
            {
                ori.itemTypes.Add((BoxDropType)System.Enum.Parse(typeof(BoxDropType), ori.item_types[i]));
            }
            // A repeated ID or a second LoadData call makes Dictionary.Add throw, since nothing
            // here is cleared.
            datas.Add(ori.ID, ori);
            listLimitedOfferID.Add(ori.ID);
        }
        LoadLimitedOfferRealtimeData();
    }

    public static void LoadLimitedOfferRealtimeData()
    {
        realtimeDatas.Clear();
        // On a first install the saved data is skipped and every offer gets fresh state.
        if (!GameDataSave.ReadFirstInstallGame())
        {
            string json = string.Empty;
            GameDataSave.ReadLimitedOfferRealTimeData(ref json);
            List<LimitedOfferRealtimeData> saved = JsonMapper.ToObject<List<LimitedOfferRealtimeData>>(json);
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
        for (int i = 0; i < listLimitedOfferID.Count; i++)
        {
            if (!realtimeDatas.ContainsKey(listLimitedOfferID[i]))
            {
                //限时优惠从第一次启动游戏开始倒计时
                LimitedOfferRealtimeData data = new LimitedOfferRealtimeData();
                data.ID = listLimitedOfferID[i];
                data.Buyed = false;
                // An offer with no saved entry, including one added to the data after earlier
                // play, starts its clock at the moment of this load.
                data.StartTime = MathfVec.GetNativeSeconds();
                realtimeDatas.Add(data.ID, data);
            }
        }
    }

    public static void SaveLimitedOfferRealtimeData()
    {
        List<LimitedOfferRealtimeData> list = new List<LimitedOfferRealtimeData>();
        for (int i = 0; i < listLimitedOfferID.Count; i++)
        {
            list.Add(realtimeDatas[listLimitedOfferID[i]]);
        }
        string json = JsonMapper.ToJson(list);
        GameDataSave.SaveLimitedOfferRealTimeData(ref json);
    }

    public static List<int> GetLimitedOfferKindIDs()
    {
        // The live list is returned; changing it changes what Save and CanShowSpecialOffer iterate
        // over.
        return listLimitedOfferID;
    }

    public static LimitedOfferOriData GetLimitedOfferOriDataID(int ID)
    {
        return datas[ID];
    }

    public static LimitedOfferRealtimeData GetLimitedOfferRealtimeData(int ID)
    {
        return realtimeDatas[ID];
    }

    //教程之后，还有没买的优惠时
    public static bool CanShowSpecialOffer()
    {
        if (!GameDataSave.HasPlayedTutorial)
        {
            return false;
        }
        for (int i = 0; i < listLimitedOfferID.Count; i++)
        {
            // Returns true at the first unbought offer; with no offers defined the result is
            // false.
            if (!realtimeDatas[listLimitedOfferID[i]].Buyed)
            {
                return true;
            }
        }
        return false;
    }

    //优惠ID付款成功：给物品；已有的物品换成宝石时返回true
    public static bool BuyedItem(int ID)
    {
        LimitedOfferOriData ori = datas[ID];
        // The offer is marked bought before any items are granted.
        realtimeDatas[ID].Buyed = true;

        bool traded = false;
        for (int i = 0; i < ori.itemTypes.Count; i++)
        {
            int itemID = ori.item_IDs[i];
            switch (ori.itemTypes[i])
            {
                case BoxDropType.Guns:
                    if (GunLoader.GetGunRealtimeData(itemID).own)
                    {
                        // Each owned item adds trade_gem separately: with trade_gem 50 and both a
                        // gun and a knife already owned, the player gets 100 gems and the method
                        // returns true.
                        GameDataSave.AddGem(ori.trade_gem);
                        traded = true;
                    }
                    GunLoader.GetGunRealtimeData(itemID).own = true;
                    break;
                case BoxDropType.Knifes:
                    if (KnifeLoader.GetKnifeRealtimeData(itemID).own)
                    {
                        GameDataSave.AddGem(ori.trade_gem);
                        traded = true;
                    }
                    KnifeLoader.GetKnifeRealtimeData(itemID).own = true;
                    break;
                case BoxDropType.Clothes:
                    if (ClothesLoader.GetClothesRealtimeData(itemID).own)
                    {
                        GameDataSave.AddGem(ori.trade_gem);
                        traded = true;
                    }
                    ClothesLoader.GetClothesRealtimeData(itemID).own = true;
                    break;
                case BoxDropType.Horse:
                    if (HorseLoader.GetHorseRealtimeData(itemID).own)
                    {
                        GameDataSave.AddGem(ori.trade_gem);
                        traded = true;
                    }
                    HorseLoader.GetHorseRealtimeData(itemID).own = true;
                    break;
                case BoxDropType.Goods:
                    // Goods add item_nums[i] units and never trade for gems; item types not listed
                    // in the switch grant nothing.
                    MissionCtrl.AddPlayerGoods(GoodsLoader.GetGoodsOriData(itemID).dropGoodsType, ori.item_nums[i]);
                    break;
            }
        }
        // Nothing is saved here; the new Buyed and own flags persist only once the matching save
        // methods run.
        return traded;
    }
}
