/*
 * Reads the kill-enemy mission table from a Resources text file and has ParseData build one
 * MissionKillEnemyOriData per row. It then turns the scene, destination and enemy-kind text into
 * enums and sets the limited-time flag. Each row is stored by ID and its ID appended to a list in
 * file order, so LoadData must run before either getter.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionKillEnemyLoader
{
    /// <summary>
    /// Number of data rows read after the header row; the file needs at least NUM + 1 lines or
    /// ParseObjects indexes past the end.
    /// </summary>
    private const int NUM = 93;

    private static List<int> listMissionKillEnemyID = new List<int>();

    private static Dictionary<int, MissionKillEnemyOriData> datas = new Dictionary<int, MissionKillEnemyOriData>();

    public static void LoadData()
    {
        string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.MissionKillEnemyDir);

        MissionKillEnemyOriData data = new MissionKillEnemyOriData();
        foreach (MissionKillEnemyOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NUM))
        {
            data = item;
            data.gameScene = (GameScenes)System.Enum.Parse(typeof(GameScenes), data.scene);
            data.scenePosType = (ScenePosType)System.Enum.Parse(typeof(ScenePosType), data.destination);
            for (int i = 0; i < data.enemy_types.Count; i++)
            {
                data.enemyTypes.Add((ModelBonesType)System.Enum.Parse(typeof(ModelBonesType), data.enemy_types[i]));
            }

            // bool.Parse accepts only "true" or "false" in any case; other text throws
            // FormatException and stops the load.
            data.isSumLimitedTime = bool.Parse(data.is_sum_time);
            datas.Add(data.ID, data);
            listMissionKillEnemyID.Add(data.ID);
        }
    }

    public static List<int> GetMissionKillEnemyKindIDs()
    {
        return listMissionKillEnemyID;
    }

    public static MissionKillEnemyOriData GetMissionKillEnemyOriData(int ID)
    {
        return datas[ID];
    }
}
