/*
 * Scene marker that tags its transform with a ScenePosType for MissionPosCtrl lookups.
 */
using UnityEngine;

//任务相关的场景位置（任务NPC、目的地、教学路线……），挂在场景中的标记物体上
public class MissionPos : MonoBehaviour
{
    public ScenePosType posType;
}
