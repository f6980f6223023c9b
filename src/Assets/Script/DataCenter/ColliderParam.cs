/*
 * Parameters carried by a trigger; the type defaults to Null.
 */
using UnityEngine;

//走近触发器时，界面上跟随按钮的参数
public class ColliderParam
{
	public ColliderType collideType = ColliderType.Null;
	public Transform followPoint;	//按钮跟随的位置
	public object extraCollider;	//附加参数(任务触发器为ColliderMissionParam)
}
