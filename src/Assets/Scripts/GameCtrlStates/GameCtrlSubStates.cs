/*
 * Declares the sub-step enums that game-controller states keep in their per-entity data, one enum
 * per mode. Each enum starts at Init, so a state that resets its field to Init on entry restarts
 * its sequence from the top.
 */
namespace GameCtrlStates
{
	//重玩任务
	public enum ReplayMissionStates
	{
		/// <summary>
		/// Init is the first member, and so it is the value of a field of this type before any
		/// state sets it.
		/// </summary>
		Init,
		WaitingSceneLoad,	//切换到任务开始的场景
	}

	//射击练习
	public enum SPstates
	{
		Init,
		WaitingBlackEffect,
		WaitingToStart,		//初始化场地，等待开始
		TargetWaiting,		//等下一个靶子立起来
		TargetShowing,		//靶子立着，等玩家打中
		WaitingGameOver,	//时间到，等一会再显示结果
		GameOver,			//结果界面
	}

	//快速拔枪
	public enum QDstates
	{
		Init,
		WaitingBlackEffect,
		GeneratingEnemy,	//生成对手
		PlayingEnterAni,	//双方走到决斗位置，相机飞过去
		ReadyToDraw,		//站好，显示Ready
		Moving,				//双方左右移动，等待开枪信号
		CanFire,			//可以开枪，等谁先开枪
		ShowingResult,		//播放胜负动画
		GameOver,			//结果界面
	}

	//骑马比赛
	public enum HRstates
	{
		Init,
		WaitingBlackEffect,
		ShowReady,
		ShowGo,
		Riding,
		ArriveDes,			//到达终点，等一会显示结果
		GameOver,
	}

	//飞镖
	public enum Dartstates
	{
		Init,
		WaitingBlackEffect,
		ShowRound,			//显示轮次
		Shooting,			//玩家投掷中
		GameOver,
	}

	//二十一点
	public enum TwentyOnestates
	{
		Init,
		WaitingBlackEffect,
		Playing,
	}

	//教程
	public enum TutorialStates
	{
		Init,
		RuningToDest,
		ArriveDest1,
		GeneratingEnemy,
		ReadyToShootEnemy,
		ShootingEnemy,
		WaitingClickButton,
		NavRunningToDes,
		ArriveTownPlayingBlackEffect,
		WaitingToShowWords,
		ShowWordsThisIsWest,
		ShowWordsYouNotNew,
		ShowWordsButDoYou,
		ShowWordsAndWhat,
		ShowWordsDisappear,
		PlayingBlackEffect,
		TutorialFinished,
		Waiting2Show7Day,
	}

	//通关
	public enum GameFinishStates
	{
		Init,
		WaitingBlackEffect,
		WalkingOutTown,		//走出小镇
		ShowingCredits,		//制作人员名单
	}
}
