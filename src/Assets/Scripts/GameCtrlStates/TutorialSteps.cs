//教程中各界面所处的步骤(TutorialState设置，界面按步骤开放按钮)

//游戏界面
public enum UIPlayingTutorialStep
{
	Setp_MoveToDest,		//摇杆移动到目的地
	Setp_ShootEnemy,		//射击敌人
	Step_WaitingClickStore,	//子弹打光，等待点击商店
	Step_UseKnifeAttack,	//用刀攻击
	Step_EnemyDied,			//敌人死了
	Step_GoPickDrops,		//去捡掉落物
	Step_GetBlood,			//捡到血瓶，打开地图(背包)
	Step_CallHorse,			//召唤马
	Step_RidingHorse,		//骑马
	Step_WalkingToTown,		//走进小镇
}

//商店界面
public enum UIShopTutorialStep
{
	Step_WaitingClickWeapon,	//等待点击武器页
	Step_ScrollWeapon,			//滑动武器列表
	Step_WaitingClickBack,		//等待点击返回
	Step_Recover,				//恢复正常
}

//地图(背包)界面
public enum UIMapTutorialStep
{
	Step_ClickUseBlood,		//点击使用血瓶
	Step_ClickBack,			//点击返回
	Step_Recoiver,			//恢复正常
}
