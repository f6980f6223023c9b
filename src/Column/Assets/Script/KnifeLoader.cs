/*
 * Loads knife definitions from a text resource and keeps per-knife ownership state, which is
 * restored from and saved to JSON through GameDataSave. LoadData parses the static rows into a
 * dictionary keyed by ID and an ID list in file order. It then builds the realtime map so every
 * known knife has exactly one entry. The getters hand out the stored objects, and
 * SaveKnifeRealtimeData writes them back in list order.
 */
using System.Collections.Generic;
using LitJson;

public class KnifeLoader
{
    private static int NUM = 8;
    private static List<int> listKnifeID = new List<int>();
    private static Dictionary<int, KnifeOriData> datas = new Dictionary<int, KnifeOriData>();
    private static Dictionary<int, KnifeRealtimeData> realtimeDatas = new Dictionary<int, KnifeRealtimeData>();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.KnifesDir);

        // This instance only supplies the runtime type to ParseObjects; the loop reassigns ori to
        // each parsed row.
        KnifeOriData ori = new KnifeOriData();

        foreach (KnifeOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            // Neither collection is cleared, so a repeated ID, or a second LoadData call, makes
            // Dictionary.Add throw.
            datas.Add(ori.ID, ori);
            listKnifeID.Add(ori.ID);
        }
        LoadKnifeRealtimeData();
    }

    public static void LoadKnifeRealtimeData()
    {
        realtimeDatas.Clear();
        if (!GameDataSave.ReadFirstInstallGame())
        {
            string json = string.Empty;
            GameDataSave.ReadKnifeRealTimeData(ref json);
            List<KnifeRealtimeData> saved = JsonMapper.ToObject<List<KnifeRealtimeData>>(json);
            if (saved != null)
            {
                for (int i = 0; i < saved.Count; i++)
                {
                    // Saved entries for IDs no longer in the static data are dropped; if an ID is
                    // saved twice, the last entry is kept.
                    if (datas.ContainsKey(saved[i].ID))
                    {
                        realtimeDatas[saved[i].ID] = saved[i];
                    }
                }
            }
        }
        for (int i = 0; i < listKnifeID.Count; i++)
        {
            if (!realtimeDatas.ContainsKey(listKnifeID[i]))
            {
                KnifeRealtimeData data = new KnifeRealtimeData();
                data.ID = listKnifeID[i];
                data.own = false;
                realtimeDatas.Add(data.ID, data);
            }
        }
    }

    public static void SaveKnifeRealtimeData()
    {
        List<KnifeRealtimeData> list = new List<KnifeRealtimeData>();
        for (int i = 0; i < listKnifeID.Count; i++)
        {
            list.Add(realtimeDatas[listKnifeID[i]]);
        }
        string json = JsonMapper.ToJson(list);
        GameDataSave.SaveKnifeRealTimeData(ref json);
    }

    public static List<int> GetKnifeKindIDs()
    {
        return listKnifeID;
    }

    public static KnifeOriData GetKnifeOriData(int ID)
    {
        return datas[ID];
    }

    public static KnifeRealtimeData GetKnifeRealtimeData(int ID)
    {
        return realtimeDatas[ID];
    }
}
