/*
 * Per-branch-mission progress keyed by ID, saved as JSON by MissionBranchLoader.
 */
using UnityEngine;

public class MissionBranchRealData 
{
	public int ID;
	
	public bool hasFinished;			// 支线任务是否已做过
	public bool hasFinishedSpecial1;	// 特殊任务1完成情况
	public bool hasFinishedSpecial2;	// 特殊任务2完成情况
	
	public MissionBranchRealData ()
    {
	}
}
