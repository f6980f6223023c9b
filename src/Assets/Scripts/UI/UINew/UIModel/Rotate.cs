/*
 * Spins its object by rotateSpeed degrees per second scaled by RealTime.deltaTime. It keeps the
 * Awake rotation so ResetState can restore it.
 */
using UnityEngine;

/// <summary>
/// 商店中的展示模型(血瓶, 子弹)绕自身轴不停旋转; 商店打开时时间被暂停, 所以用真实时间
/// </summary>
public class Rotate : MonoBehaviour
{
	//每秒旋转的角度
	public Vector3 rotateSpeed = new Vector3(0f, 60f, 0f);
	
	private Quaternion startRotation;
	
	void Awake()
	{
		startRotation = transform.localRotation;
	}
	
	void Update()
	{
		transform.Rotate(rotateSpeed * RealTime.deltaTime);
	}
	
	//回到初始朝向重新开始转
	public void ResetState()
	{
		transform.localRotation = startRotation;
	}
}
