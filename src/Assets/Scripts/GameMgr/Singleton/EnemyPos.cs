/*
 * Scene marker for a spawn point; EnemyPosCtrl sets hasEnemy when it hands the point out.
 */
using UnityEngine;

//敌人（任务敌人、动物）的出生点，posType是它所属的任务区域
public class EnemyPos : MonoBehaviour
{
    public ScenePosType posType;
    [HideInInspector]
    public bool hasEnemy;
}
