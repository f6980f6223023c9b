/*
 * Holds an ordered waypoint list and returns the position, rotation or wait time of the waypoint
 * at an index, using the first when no index is given.
 */
using UnityEngine;
using System.Collections.Generic;

//在伊诺镇里，PermanentNpc的活动轨迹
public class PermanentNpcPosCtrl : MonoBehaviour {
	public List<PermanentNpcPos> posList;//轨迹地点序列
	
	public Vector3 GetPosition(int index = 0)
	{
		return posList[index].transform.position;
	}
	
	public Quaternion GetRotation(int index = 0)
	{
		return posList[index].transform.rotation;
	}
	
	public float GetWaitingTime(int index = 0)
	{
		return posList[index].WaitingTime;
	}
}
