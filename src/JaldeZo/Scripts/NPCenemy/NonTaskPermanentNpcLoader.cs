/*
 * Loads eight permanent-NPC rows through ParseData and converts scene, position, animal type and
 * the appear-while-tasking flag from their text columns. Rows are indexed by ID and also listed in
 * file order.
 */
using UnityEngine;
using System.Collections.Generic;

public class NonTaskPermanentNpcLoader
{
	private static int NonTaskPermanentNpc_NUM = 8;

	private static List<int> NonTaskPermanentNpcIDs = new List<int>();
	
	private static Dictionary<int, NonTaskPermanentNpcOriData> NonTaskPermanentNpcOriDatas = new Dictionary<int, NonTaskPermanentNpcOriData>();
	
	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.NonTaskPermanentNpcDir);
		
		NonTaskPermanentNpcOriData data = new NonTaskPermanentNpcOriData();
		foreach (NonTaskPermanentNpcOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NonTaskPermanentNpc_NUM))
		{
			data = item;
            data.appearScene = (GameScenes)System.Enum.Parse(typeof(GameScenes), data.appear_scene);
            data.appearPosType = (ScenePosType)System.Enum.Parse(typeof(ScenePosType), data.appear_pos_type);
            data.appearWhenTasking = bool.Parse(data.appear_when_tasking);
            data.animalType = (AnimalType)System.Enum.Parse(typeof(AnimalType), data.animal_type);
			NonTaskPermanentNpcOriDatas.Add(data.ID, data);
			
			NonTaskPermanentNpcIDs.Add(data.ID);
		}
	}
	
	public static NonTaskPermanentNpcOriData GetNonTaskPermanentNpcOriData(int ID)
	{
		return NonTaskPermanentNpcOriDatas[ID];
	}
	
	/// <summary>
	/// Returns the loader's own list, so a caller that changes it changes what later callers see.
	/// </summary>
	public static List<int> GetNonTaskPermanentNpcKindIDs () {
		return NonTaskPermanentNpcIDs;
	}
}
