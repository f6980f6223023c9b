/*
 * Parses find subtask rows into a dictionary keyed by ID, converting the scene, destination and
 * animal type text to enums and deriving hasEnemy from kill_enemy_id.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionFindGoodsLoader
{
	private static int NUM = 10;

	private static Dictionary<int, MissionFindGoodsOriData> datas = new Dictionary<int, MissionFindGoodsOriData>();
	
	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.MissionFindGoodsDir);
		
		MissionFindGoodsOriData data = new MissionFindGoodsOriData();
		foreach (MissionFindGoodsOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, NUM))
		{
			data = item;
			data.gameScene = (GameScenes)System.Enum.Parse(typeof(GameScenes), data.scene);
			data.scenePosType = (ScenePosType)System.Enum.Parse(typeof(ScenePosType), data.destination);
			// Every row, FindGoods rows included, needs animal_type to name an AnimalType member,
			// or Enum.Parse throws and the load stops.
			data.animalType = (AnimalType)System.Enum.Parse(typeof(AnimalType), data.animal_type);
			data.hasEnemy = data.kill_enemy_id >= 0;
			datas.Add(data.ID, data);
		}
	}
	
	public static MissionFindGoodsOriData GetMissionFindGoodsOriData(int ID)
	{
		return datas[ID];
	}
}
