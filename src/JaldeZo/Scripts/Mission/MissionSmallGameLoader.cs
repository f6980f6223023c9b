/*
 * Loads five mini-game rows through ParseData and converts each row's scene and mini-game type
 * strings to enums. Rows are stored by ID alongside an ordered ID list. LoadData must run before
 * the getters; an unknown enum name or a duplicate ID throws and leaves the load half done.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionSmallGameLoader
{
	private static int NUM = 5;

	private static List<int> listMissionSmallGameID = new List<int>();
	
	private static Dictionary<int, MissionSmallGameOriData> datas = new Dictionary<int, MissionSmallGameOriData>();
	
	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.MissionSmallGameDir);
		
		MissionSmallGameOriData data = new MissionSmallGameOriData();
		foreach (MissionSmallGameOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NUM))
		{
			data = item;
            data.gameScene = (GameScenes)System.Enum.Parse(typeof(GameScenes), data.scene);
            data.miniGameType = (MiniGameType)System.Enum.Parse(typeof(MiniGameType), data.mini_game_type);
			datas.Add(data.ID, data);
			
			listMissionSmallGameID.Add(data.ID);
		}
	}
	
	public static List<int> GetMissionSmallGameKindIDs()
	{
		return listMissionSmallGameID;
	}
	
	public static MissionSmallGameOriData GetMissionSmallGameOriData(int ID)
	{
		return datas[ID];
	}
}
