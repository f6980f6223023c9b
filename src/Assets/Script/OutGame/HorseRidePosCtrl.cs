/*
 * Holds the horse race's scene transforms (where the race is accepted, the start and the finish)
 * and tests whether a position has reached the finish; callers reach it through GetInstance.
 */
using UnityEngine;

//骑马比赛的位置: 受理任务的位置, 起点, 终点
public class HorseRidePosCtrl : MonoInstance<HorseRidePosCtrl>
{
	public Transform MissionReceivePos;		//受理任务(开始比赛)的位置
	public Transform PlayerPos;				//比赛起点
	public Transform DestinationPos;		//比赛终点
	public float ArriveDistance = 3.0f;		//离终点多近算到达

	public static HorseRidePosCtrl GetInstance()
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

	public Transform GetDestination()
	{
		return DestinationPos;
	}

	//是否到达终点(只看水平距离)
	public bool IsArriveDestination(Vector3 pos)
	{
		if (DestinationPos == null)
		{
			return false;
		}
		// Height is dropped and squared lengths are compared: with ArriveDistance 3, an offset of
		// (2, 10, 2) gives 8 <= 9, so it counts as arrived.
		Vector3 offset = pos - DestinationPos.position;
		offset.y = 0;
		return offset.sqrMagnitude <= ArriveDistance * ArriveDistance;
	}
}
