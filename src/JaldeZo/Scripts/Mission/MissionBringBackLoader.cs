/*
 * Parses bring-back subtask rows into a dictionary keyed by ID, converting scene and destination
 * to enums and deriving hasEnemy.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionBringBackLoader
{
	private static int NUM = 6;

	private static Dictionary<int, MissionBringBackOriData> datas = new Dictionary<int, MissionBringBackOriData>();
	
	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.MissionBringBackDir);
		
		MissionBringBackOriData data = new MissionBringBackOriData();
		foreach (MissionBringBackOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NUM))
		{
			data = item;
			data.gameScene = (GameScenes)System.Enum.Parse(typeof(GameScenes), data.scene);
			data.scenePosType = (ScenePosType)System.Enum.Parse(typeof(ScenePosType), data.destination);
			// Any negative kill_enemy_id, not only -1, gives hasEnemy false; zero counts as an
			// enemy.
			data.hasEnemy = data.kill_enemy_id >= 0;
			datas.Add(data.ID, data);
		}
	}
	
	public static MissionBringBackOriData GetMissionBringBackOriData(int ID)
	{
		return datas[ID];
	}
}
