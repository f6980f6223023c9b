/*
 * Parses arrive-at-scene subtask rows into a dictionary keyed by ID, converting each scene name to
 * GameScenes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionArriveSceneLoader
{
	private static int NUM = 7;

	private static Dictionary<int, MissionArriveSceneOriData> datas = new Dictionary<int, MissionArriveSceneOriData>();
	
	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.MissionArriveSceneDir);
		
		MissionArriveSceneOriData data = new MissionArriveSceneOriData();
		foreach (MissionArriveSceneOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NUM))
		{
			data = item;
			data.gameScene = (GameScenes)System.Enum.Parse(typeof(GameScenes), data.scene);
			// A repeated ID makes Dictionary.Add throw, and looking up an absent ID throws
			// KeyNotFoundException.
			datas.Add(data.ID, data);
		}
	}
	
	public static MissionArriveSceneOriData GetMissionArriveSceneOriData(int ID)
	{
		return datas[ID];
	}
}
