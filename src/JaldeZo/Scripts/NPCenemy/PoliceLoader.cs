/*
 * Loads nine police rows through ParseData and converts each row's animal type to an enum. Rows
 * are indexed by ID with an ordered ID list, and LoadData must precede the getters.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoliceLoader
{
	private static int NUM = 9;

	private static List<int> listPoliceID = new List<int>();
	
	private static Dictionary<int, PoliceOriData> datas = new Dictionary<int, PoliceOriData>();
	
	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.PoliceDir);
		
		PoliceOriData data = new PoliceOriData();
		foreach (PoliceOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NUM))
		{
			data = item;
			data.animalType = (AnimalType)System.Enum.Parse(typeof(AnimalType), data.animal_type);
			datas.Add(data.ID, data);
			
			listPoliceID.Add(data.ID);
		}
	}
	
	public static List<int> GetNPCenemyKindIDs()
	{
		return listPoliceID;
	}
	
	public static PoliceOriData GetNPCenemyOriData(int ID)
	{
		return datas[ID];
	}
}
