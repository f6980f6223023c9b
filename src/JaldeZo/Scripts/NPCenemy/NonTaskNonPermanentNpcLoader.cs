/*
 * Loads four NPC group rows through ParseData and converts the appear scene to an enum and the
 * appear-while-tasking text to a bool. Rows are stored by ID alongside an ordered ID list, and
 * LoadData must precede the getters.
 */
using UnityEngine;
using System.Collections.Generic;

public class NonTaskNonPermanentNpcLoader
{
	private static int NUM = 4;

	private static List<int> listNonTaskNonPermanentNpcID = new List<int>();
	
	private static Dictionary<int, NonTaskNonPermanentNpcOriData> datas = new Dictionary<int, NonTaskNonPermanentNpcOriData>();
	
	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.NonTaskNonPermanentNpcDir);
		
		NonTaskNonPermanentNpcOriData data = new NonTaskNonPermanentNpcOriData();
		foreach (NonTaskNonPermanentNpcOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NUM))
		{
			data = item;
            data.appearScene = (GameScenes)System.Enum.Parse(typeof(GameScenes), data.appear_scene);
            // bool.Parse accepts only "true" or "false" in any case; other text throws
            // FormatException.
            data.appearWhenTasking = bool.Parse(data.appear_when_tasking);
			datas.Add(data.ID, data);
			
			listNonTaskNonPermanentNpcID.Add(data.ID);
		}
	}
	
	public static List<int> GetNPCenemyKindIDs()
	{
		return listNonTaskNonPermanentNpcID;
	}
	
	public static NonTaskNonPermanentNpcOriData GetNPCenemyOriData(int ID)
	{
		return datas[ID];
	}
}
