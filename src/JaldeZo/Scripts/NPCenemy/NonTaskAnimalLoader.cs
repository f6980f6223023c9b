/*
 * Loads the non-task animal spawn table through ParseData and converts scene, position and the
 * appear-while-tasking flag from text. Rows are indexed by ID in file order, and the getters need
 * LoadData to have run.
 */
using UnityEngine;
using System.Collections.Generic; 

public class NonTaskAnimalLoader
{
	private static int NonTaskAnimal_NUM = 5;

	private static List<int> NonTaskAnimalIDs = new List<int>();

	private static Dictionary<int, NonTaskAnimalOriData> NonTaskAnimalOriDatas = new Dictionary<int, NonTaskAnimalOriData>();

	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.NonTaskAnimalsDir);
		
		NonTaskAnimalOriData data = new NonTaskAnimalOriData();
		foreach (NonTaskAnimalOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NonTaskAnimal_NUM))
		{
			data = item;
            data.appearScene = (GameScenes)System.Enum.Parse(typeof(GameScenes), data.appear_scene);
            data.appearPosType = (ScenePosType)System.Enum.Parse(typeof(ScenePosType), data.appear_pos_type);
            data.appearWhenTasking = bool.Parse(data.appear_when_tasking);
            NonTaskAnimalOriDatas.Add(data.ID, data);

            NonTaskAnimalIDs.Add(data.ID);
            // The check runs after the row is stored, so a length mismatch only logs; with max_num
            // 3, for example, the cell must hold three space-separated IDs.
            if (data.animal_IDs.Count != data.max_num)
            {
                Debug.LogError("data.animal_IDs.Count != data.max_num.");
            }
		}
	}

	public static NonTaskAnimalOriData GetNonTaskAnimalOriData(int ID)
	{
		return NonTaskAnimalOriDatas[ID];
	}

	public static List<int> GetNonTaskAnimalKindIDs ()
    {
		return NonTaskAnimalIDs;
	}


}
