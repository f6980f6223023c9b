/// <summary>
/// Collider type.
/// 触发类型
/// </summary>
using UnityEngine;

/// <summary>
/// Values are explicit, running 0–18; a new member should take 19 or above so it does not share a
/// number.
/// </summary>
public enum ColliderType {
	
	Null = 0,
	
	//game mission
	MissionMainSender = 1,//主线任务触发器
	MissionBranchSender = 2,//支线任务触发器
	
	//mini game
	ShootingPractice = 3,
	QuickDraw = 4,
	HorseRide = 5,
	Dart = 6,
	TwentyOne = 7,//21点比赛生成器
	
	//目的地
	DestinationArrive = 8,//目的地的触发器
	
	//scene inout
	SceneInOut_Bar = 9,
	SceneInOut_Cell = 10,
	SceneInOut_Canyon = 11,
	SceneInOut_Cemetery = 12,
	SceneInOut_Forest = 13,
	SceneInOut_Mine = 14,
	SceneInOut_NoviceVillage = 15,
	
	NearAnimal = 16,
	
	DropItem = 17,
	NearNpc = 18
}
