/*
 * Forwards camera setup, rotation and preset changes to cameraTBOrbit. That component moves
 * MainCamera's transform, or this object's own transform when MainCamera is unset.
 */
using UnityEngine;

//游戏中的摄像机：MainCamera由cameraTBOrbit环绕主角
public class CameraCtrl : MonoBehaviour
{
	public CameraTBOrbit cameraTBOrbit;
	public Camera MainCamera;

	//摄像机放在position处，跟着target
	public void Init(Transform target, Vector3 position)
	{
		Transform cam = MainCamera != null ? MainCamera.transform : transform;
		cameraTBOrbit.Init(cam, target, position);
	}

	public void SetRotation(Quaternion rotation)
	{
		cameraTBOrbit.SetRotation(rotation);
	}

	//time秒内换到pos的摄像机设置
	public void SetTarget(CameraTBOrbitPos pos, float time)
	{
		cameraTBOrbit.SetOrbitParam(pos, time);
	}
}
