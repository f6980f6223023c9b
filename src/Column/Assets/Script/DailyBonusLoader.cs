/*
 * Reads the daily-bonus table from resources once, parses each row's first_type and second_type
 * text into BoxDropType values, and indexes the rows by ID. When
 * GameSystemSetting.IsVeryBadPhone() is true, it then overwrites both reward slots of all seven
 * days with goods ID 15 in the amounts from badPhoneReward.
 */
using System.Collections.Generic;

public class DailyBonusLoader
{
    private static int NUM = 7;
    private static List<int> listDailyBonusID = new List<int>();
    private static Dictionary<int, DailyBonusOriData> datas = new Dictionary<int, DailyBonusOriData>();

    /// <summary>
    /// Holds one amount for each day index from 0 to 6, so its length must match the loop bound of
    /// 7 below.
    /// </summary>
    private static int[] badPhoneReward = { 1000, 2000, 2500, 3000,3500,4000,5000 };
    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.DailyBonusDir);

        DailyBonusOriData ori = new DailyBonusOriData();

        foreach (DailyBonusOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            ori.firstType = (BoxDropType)System.Enum.Parse(typeof(BoxDropType), ori.first_type);
            ori.secondType = (BoxDropType)System.Enum.Parse(typeof(BoxDropType), ori.second_type);
            datas.Add(ori.ID, ori);
            listDailyBonusID.Add(ori.ID);
        }
        // Assumes rows with IDs 0 through 6 exist, because indexing datas throws
        // KeyNotFoundException otherwise. Both slots of a day get the same amount, so day index 2
        // gives 2500 twice.
        if (GameSystemSetting.IsVeryBadPhone())
        {
            for (int i = 0; i < 7; ++i)
            {
                datas[i].first_id = 15;
                datas[i].firstType = BoxDropType.Goods;
                datas[i].first_num = badPhoneReward[i];
                datas[i].second_id = 15;
                datas[i].secondType = BoxDropType.Goods;
                datas[i].second_num = badPhoneReward[i];
            }
        }
    }

    public static List<int> GetDailyBonusKindIDs()
    {
        return listDailyBonusID;
    }

    public static DailyBonusOriData GetDailyBonusOriData(int ID)
    {
        return datas[ID];
    }
}
