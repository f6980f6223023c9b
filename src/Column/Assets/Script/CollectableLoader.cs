/*
 * Loads the collectable table and restores which collectables are already taken. Each row's scene
 * text is parsed into GameScenes and the row is stored by ID and in file order. The realtime step
 * reads saved JSON unless this is a first install, keeps entries whose ID is in the table, and
 * creates a not-destroyed entry for any table ID still missing. Saving writes all entries back in
 * table order, which ColliderCollectable triggers on each pickup.
 */
using System.Collections.Generic;
using LitJson;

public class CollectableLoader
{
    private static int NUM = 12;
    private static List<int> listCollectableID = new List<int>();
    private static Dictionary<int, CollectableOriData> datas = new Dictionary<int, CollectableOriData>();
    private static Dictionary<int, CollectableRealtimeData> realtimeDatas = new Dictionary<int, CollectableRealtimeData>();

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.CollectableDir);

        CollectableOriData ori = new CollectableOriData();

        foreach (CollectableOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            // Enum.Parse throws if the scene text names no GameScenes value.
            ori.gameScene = (GameScenes)System.Enum.Parse(typeof(GameScenes), ori.scene);
            datas.Add(ori.ID, ori);
            listCollectableID.Add(ori.ID);
        }
        // This must follow the table parse, because the saved list is filtered against datas.
        LoadCollectableRealtimeData();
    }

    public static void LoadCollectableRealtimeData()
    {
        // Clearing first makes a repeated load start from scratch.
        realtimeDatas.Clear();
        // On a first install the save is ignored, so every collectable starts present.
        if (!GameDataSave.ReadFirstInstallGame())
        {
            string json = string.Empty;
            GameDataSave.ReadCollectableRealTimeData(ref json);
            List<CollectableRealtimeData> saved = JsonMapper.ToObject<List<CollectableRealtimeData>>(json);
            if (saved != null)
            {
                for (int i = 0; i < saved.Count; i++)
                {
                    // Entries whose ID is no longer in the table are dropped, and a repeated ID
                    // keeps the last one.
                    if (datas.ContainsKey(saved[i].ID))
                    {
                        realtimeDatas[saved[i].ID] = saved[i];
                    }
                }
            }
        }
        for (int i = 0; i < listCollectableID.Count; i++)
        {
            if (!realtimeDatas.ContainsKey(listCollectableID[i]))
            {
                CollectableRealtimeData data = new CollectableRealtimeData();
                data.ID = listCollectableID[i];
                // A destroy value of false means the bottle is still in the world;
                // ColliderCollectable.Hit sets it to true.
                data.destroy = false;
                realtimeDatas.Add(data.ID, data);
            }
        }
    }

    public static void SaveCollectableRealtimeData()
    {
        List<CollectableRealtimeData> list = new List<CollectableRealtimeData>();
        for (int i = 0; i < listCollectableID.Count; i++)
        {
            // The save lists every table ID in file order, each of which the fill loop above
            // guarantees has an entry.
            list.Add(realtimeDatas[listCollectableID[i]]);
        }
        string json = JsonMapper.ToJson(list);
        GameDataSave.SaveCollectableRealTimeData(ref json);
    }

    public static List<int> GetCollectableKindIDs()
    {
        return listCollectableID;
    }

    public static CollectableOriData GetCollectableOriData(int ID)
    {
        return datas[ID];
    }

    public static CollectableRealtimeData GetCollectableRealtimeData(int ID)
    {
        return realtimeDatas[ID];
    }
}
