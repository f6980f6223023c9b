/*
 * Loads 62 NPC rows through ParseData and converts the animal type and position type strings to
 * enums. Rows are indexed by ID with an ordered ID list. LoadData must run before either getter,
 * and a second call throws on the repeated IDs.
 */
using UnityEngine;
using System.Collections.Generic;

public class NonTaskNpcLoader
{
	private static int NUM = 62;

	private static List<int> listNonTaskNpcID = new List<int>();
	
	private static Dictionary<int, NonTaskNpcOriData> datas = new Dictionary<int, NonTaskNpcOriData>();
	
	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.NonTaskNpcDir);
		
		NonTaskNpcOriData data = new NonTaskNpcOriData();
		foreach (NonTaskNpcOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NUM))
		{
			data = item;
            data.animalType = (AnimalType)System.Enum.Parse(typeof(AnimalType), data.animal_type);
            data.scenePosType = (ScenePosType)System.Enum.Parse(typeof(ScenePosType), data.scene_pos_type);
			datas.Add(data.ID, data);
			
			listNonTaskNpcID.Add(data.ID);
		}
	}
	
	public static List<int> GetNPCenemyKindIDs()
	{
		return listNonTaskNpcID;
	}
	
	public static NonTaskNpcOriData GetNPCenemyOriData(int ID)
	{
		return datas[ID];
	}
}
