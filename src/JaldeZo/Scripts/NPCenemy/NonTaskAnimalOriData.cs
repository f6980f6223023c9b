/*
 * Defines the row shape of the non-task animal spawn table. ParseData supplies the raw string
 * columns, and NonTaskAnimalLoader fills the enum and bool fields from them.
 */
using UnityEngine;
using System.Collections.Generic; 

public class NonTaskAnimalOriData
{
	public int ID;									//ID
	public string appear_scene;						//动物出现的场景
	public GameScenes appearScene;
	public string appear_pos_type;					//动物出现的地点
	public ScenePosType appearPosType;
	public string appear_when_tasking;				//正在做任务时，动物是否出现
	public bool appearWhenTasking;

	public int earliest_time_hour;		//最早出现时刻
	public int latest_time_hour;		//最晚出现时刻
	public int min_num;						//最少数量（当最多数量-最少数量>0时，出现动物数量为{最少数量，最多数量]随机）
	public int max_num;						//最多数量
	/// <summary>
	/// Parsed from one space-separated cell, so "4 4 7" gives [4, 4, 7].
	/// </summary>
	public List<int> animal_IDs = new List<int>();						//动物ID（发统一个动物ID？还是动物ID随机）

	public NonTaskAnimalOriData ()
    {
	}
}
