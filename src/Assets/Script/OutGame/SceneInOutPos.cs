/*
 * Marks one scene entry or exit point with its type, camera start and effect anchor.
 */
using UnityEngine;

//关卡进出的关键位置
public class SceneInOutPos : MonoBehaviour {
	public SceneInOutType type;//关卡进出的位置类型
	public Transform CameraInitPos;//玩家被点燃之前的相机初始位置
	public Transform TransmitEffect;//传送门的效果，目前包括大门，任务效果，传送点的效果
}
