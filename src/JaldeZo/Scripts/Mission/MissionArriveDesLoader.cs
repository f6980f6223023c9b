/*
 * Parses arrive-at-destination subtask rows into a dictionary keyed by ID, converting the scene
 * and destination text to enums.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionArriveDesLoader
{
	private static int NUM = 8;

	private static Dictionary<int, MissionArriveDesOriData> datas = new Dictionary<int, MissionArriveDesOriData>();
	
	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.MissionArriveDesDir);
		
		MissionArriveDesOriData data = new MissionArriveDesOriData();
		foreach (MissionArriveDesOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NUM))
		{
			data = item;
			// Enum.Parse is case-sensitive and throws on text that names no member, which stops
			// the load before the remaining rows.
			data.gameScene = (GameScenes)System.Enum.Parse(typeof(GameScenes), data.scene);
			data.scenePosType = (ScenePosType)System.Enum.Parse(typeof(ScenePosType), data.destination);
			datas.Add(data.ID, data);
		}
	}
	
	public static MissionArriveDesOriData GetMissionArriveDesOriData(int ID)
	{
		return datas[ID];
	}
}
