/*
 * Loads the horse table and the player's horse ownership. Rows are stored by ID and in file order.
 * LoadHorseRealtimeData restores saved JSON entries whose ID is in the table, unless this is a
 * first install, and then adds an unowned entry for every horse still missing.
 * SaveHorseRealtimeData writes them back in table order, so the dictionary holds one entry per
 * table horse after loading.
 */
using System.Collections.Generic;
using LitJson;

public class HorseLoader
{
    private static int NUM = 6;
    private static List<int> listHorseID = new List<int>();
    private static Dictionary<int, HorseOriData> datas = new Dictionary<int, HorseOriData>();
    private static Dictionary<int, HorseRealtimeData> realtimeDatas = new Dictionary<int, HorseRealtimeData>();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.HorseDir);

        HorseOriData ori = new HorseOriData();

        foreach (HorseOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            datas.Add(ori.ID, ori);
            listHorseID.Add(ori.ID);
        }
        // Ownership is loaded only after the table, because the saved list is checked against
        // datas and defaults come from listHorseID.
        LoadHorseRealtimeData();
    }

    public static void LoadHorseRealtimeData()
    {
        // Clearing first means a second load does not keep stale entries.
        realtimeDatas.Clear();
        // A first install skips the save, so every horse starts unowned.
        if (!GameDataSave.ReadFirstInstallGame())
        {
            string json = string.Empty;
            GameDataSave.ReadHorseRealTimeData(ref json);
            List<HorseRealtimeData> saved = JsonMapper.ToObject<List<HorseRealtimeData>>(json);
            if (saved != null)
            {
                for (int i = 0; i < saved.Count; i++)
                {
                    // Saved horses that are missing from the table are dropped, and a repeated ID
                    // keeps the last copy.
                    if (datas.ContainsKey(saved[i].ID))
                    {
                        realtimeDatas[saved[i].ID] = saved[i];
                    }
                }
            }
        }
        // This fills every table ID that the save did not cover, so the lookups and the save never
        // miss a key.
        for (int i = 0; i < listHorseID.Count; i++)
        {
            if (!realtimeDatas.ContainsKey(listHorseID[i]))
            {
                HorseRealtimeData data = new HorseRealtimeData();
                data.ID = listHorseID[i];
                data.own = false;
                realtimeDatas.Add(data.ID, data);
            }
        }
    }

    public static void SaveHorseRealtimeData()
    {
        List<HorseRealtimeData> list = new List<HorseRealtimeData>();
        for (int i = 0; i < listHorseID.Count; i++)
        {
            // The save holds one entry per table horse, in file order.
            list.Add(realtimeDatas[listHorseID[i]]);
        }
        string json = JsonMapper.ToJson(list);
        GameDataSave.SaveHorseRealTimeData(ref json);
    }

    public static List<int> GetHorseKindIDs()
    {
        return listHorseID;
    }

    public static HorseOriData GetHorseOriDataID(int ID)
    {
        return datas[ID];
    }

    public static HorseRealtimeData GetHorseRealtimeData(int ID)
    {
        return realtimeDatas[ID];
    }
}
