/*
 * Loads three ride-game rows through ParseData and converts each row's scene string to an enum.
 * Rows are stored by ID plus an ordered ID list, and LoadData must run once before the getters.
 */
using UnityEngine;
using System.Collections.Generic;

public class RideGameLoader
{
	private static int NUM = 3;

	private static List<int> listRideGameID = new List<int>();
	
	private static Dictionary<int, RideGameOriData> datas = new Dictionary<int, RideGameOriData>();
	
	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.RideGamesDir);
		
		RideGameOriData data = new RideGameOriData();
		foreach (RideGameOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NUM))
		{
			data = item;
            data.gameScene = (GameScenes)System.Enum.Parse(typeof(GameScenes), data.scene);
			datas.Add(data.ID, data);
			
			listRideGameID.Add(data.ID);
		}
	}
	
	public static List<int> GetRideGameKindIDs()
	{
		return listRideGameID;
	}
	
	public static RideGameOriData GetRideGameOriData(int ID)
	{
		return datas[ID];
	}
}
