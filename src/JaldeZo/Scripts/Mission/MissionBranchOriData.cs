/*
 * Branch mission row: the shared mission fields plus the main mission that unlocks it.
 */
using UnityEngine;

public class MissionBranchOriData : MissionBaseOriData
{
	public int unlock_main_ID;		// 解锁条件：该主线任务完成后出现（-1 表示一开始就出现）

	public MissionBranchOriData ()
    {
	}
}
