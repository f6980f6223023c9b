/*
 * Holds the twenty-one table's transforms in the bar and hands out the task-accept position; the
 * ref overload leaves pos untouched and returns false when that transform is unassigned.
 */
using UnityEngine;

//酒吧里二十一点牌桌的位置
public class TwentyOnePosCtrl : MonoInstance<TwentyOnePosCtrl>
{
	public Transform MissionReceivePos;		//受理任务(开始游戏)的位置
	public Transform PlayerPos;				//玩家在牌桌前的位置

	public static TwentyOnePosCtrl GetInstance()
	{
		return instance;
	}

	//获取受理任务的位置
	public bool GetMissionReceivePos(ref Vector3 pos)
	{
		if (MissionReceivePos == null)
		{
			return false;
		}
		pos = MissionReceivePos.position;
		return true;
	}

	public Transform GetMissionReceivePos()
	{
		return MissionReceivePos;
	}
}
