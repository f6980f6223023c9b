/*
 * Static bring-back row; MissionBringBackLoader derives gameScene, scenePosType and hasEnemy from
 * the text columns.
 */
using UnityEngine;

// 带回战利品（BringBootyBack）、带人回来（BringNpcBack）两种子任务共用
public class MissionBringBackOriData
{
	public int ID;
	public string scene;				// 带回的场景
	public GameScenes gameScene;
	public string destination;			// 带回的地点
	public ScenePosType scenePosType;
	public int kill_enemy_id;			// 路上的敌人（mission_kill_enemy ID，-1 表示没有）
	public bool hasEnemy;
}
