using UnityEngine;

// 找东西（FindGoods：收集品）、找马（FindHorse）、找人（FindNpc）三种子任务共用
public class MissionFindGoodsOriData
{
	public int ID;
	public string scene;				// 所在场景
	public GameScenes gameScene;
	public string destination;			// 所在地点
	public ScenePosType scenePosType;
	public int goods_ID;				// FindGoods: 收集品ID；FindHorse/FindNpc: 生物ID（animal表）
	public string animal_type;			// 要找的生物类型（FindGoods 为 Null）
	public AnimalType animalType;
	public int kill_enemy_id;			// 守卫的敌人（mission_kill_enemy ID，-1 表示没有）
	public bool hasEnemy;
}
