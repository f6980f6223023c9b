/*
 * Loads ten shooting-game rows through ParseData and stores them by ID with an ordered ID list. No
 * column needs converting after parsing, and LoadData must run before the getters.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShootGameLoader
{
	private static int NUM = 10;

	private static List<int> listShootGameID = new List<int>();
	
	private static Dictionary<int, ShootGameOriData> datas = new Dictionary<int, ShootGameOriData>();
	
	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.ShootGamesDir);
		
		ShootGameOriData data = new ShootGameOriData();
		foreach (ShootGameOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NUM))
		{
			data = item; 
			datas.Add(data.ID, data);
			
			listShootGameID.Add(data.ID);
		}
	}
	
	public static List<int> GetShootGameKindIDs()
	{
		return listShootGameID;
	}
	
	public static ShootGameOriData GetShootGameOriData(int ID)
	{
		return datas[ID];
	}
}
