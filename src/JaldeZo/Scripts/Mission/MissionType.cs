// 子任务类型（MissionMainOriData.mission_types 按名字解析）
public enum MissionType
{
	Null,
	ArriveDes,			// 到达某个地点
	ArriveScene,		// 到达某个场景
	KillEnemy,			// 杀掉敌人
	KillAllPeople,		// 杀掉镇上所有的人
	SmallGame,			// 玩小游戏
	FindHorse,			// 找到走失的马
	RideHorseBack,		// 把马骑回去
	FindNpc,			// 找到某人（救人）
	FindGoods,			// 找到物品
	BringBootyBack,		// 带回战利品
	BringNpcBack,		// 带人回来
}
