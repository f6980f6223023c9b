/*
 * Holds one main mission's saved progress flags, keyed by mission ID and written to and read from
 * JSON by MissionMainLoader.
 */
using UnityEngine;

public class MissionMainRealData 
{
	public int ID;
	
	public bool hasFinished;			// 主任务是否已做过
	public bool hasFinishedSpecial1;	// 主任务特殊任务（限时）完成情况
	public bool hasFinishedSpecial2;	// 主任务特殊任务（限杀）完成情况
	
	public MissionMainRealData ()
    {
	}
}
