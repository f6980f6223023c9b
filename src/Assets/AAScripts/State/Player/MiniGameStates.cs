//玩家在各小游戏中的子状态(MyCtrlPlayerStates 中的小游戏状态使用)

//飞镖
public enum DartStates
{
	Null,
	WaitingBlackEffect,		//等待黑屏
	IsBlackInitPlayer,		//黑屏时初始化玩家
	WaitingToStart,			//等待开始(显示轮次)
	Waiting2StartTouch,		//准备投掷
	WaitingTouchScreen,		//等待按下屏幕
	TouchingScreen,			//按住屏幕, 松开时投出
	DartFlying,				//飞镖飞行
	CameraFly2Target,		//相机飞向镖盘
	CameraReachTarget,		//相机停在镖盘
	CameraBackToNormal,		//相机回到原位
	WaitingGameFinish,		//等待游戏结束
	GameFinish,				//离开游戏
}

//骑马比赛
public enum HorseRideStates
{
	Null,
	WaitingBlackEffect,
	IsBlackInitPlayer,
	WaitingToStart,			//Ready, Go
	GoGoGo,					//比赛中
	ArriveDes,				//到达终点
	Finished,				//离开游戏
}

//快速拔枪
public enum QuickDrawStates
{
	Null,
	WaitingBlackEffect,
	IsBlackInitPlayer,
	WaitingPlayEnterAni,
	PlayEnterAni,
	ResetState,
	IdleWaiting,
	MoveStart,
	MoveDecide,
	MoveLeft,
	MoveRight,
	CanShoot,
	Shoot_BeforePullOutGun,
	Shoot_BeforeReachShoot,
	Shoot_BeforePullInGun,
	AfterShoot,
	PlayWinAni,
	PlayFailedAni,
	Finished,
}

//射击练习
public enum ShootPracticeStates
{
	Null,
	WaitingBlackEffect,
	IsBlackInitPlayer,
	Shooting,				//点击屏幕开枪
	Finished,
}

//二十一点
public enum TwentyOneStates
{
	Null,
	WaitingBlackEffect,
	IsBlackInitPlayer,
	Playing,				//坐在牌桌前
	Finished,
}
