/*
 * One route waypoint: its transform gives the pose and WaitingTime the stop length.
 */
using UnityEngine;

//在伊诺镇里，PermanentNpc的活动轨迹
public class PermanentNpcPos : MonoBehaviour {
	public float WaitingTime;//在一个地点等待多久
}
