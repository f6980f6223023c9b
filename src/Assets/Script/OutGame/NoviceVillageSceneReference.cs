/*
 * Holds references, assigned in the scene, to the novice village fence, shooting target and
 * tutorial fence, for other code to fetch.
 */
using UnityEngine;

//新手村场景的关键参考物体
public class NoviceVillageSceneReference : MonoInstance<NoviceVillageSceneReference> {
	public GameObject objectFence;//新手村大门，从左往右，先左墙，大门，右墙
	public GameObject objectShootTarget;//射击靶
	public GameObject objectFenceForTutorial;//为了教学而另外设的停止时不动的栏杆
	
	public static NoviceVillageSceneReference GetInstance()
	{
		return instance;
	}
}
