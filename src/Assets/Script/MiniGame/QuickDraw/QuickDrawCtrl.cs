using UnityEngine;
using System.Collections.Generic;

//快速拔枪的数据: 一轮轮与 AI 决斗, 输掉一轮游戏结束, 每赢一轮得到该轮的奖励(game_draw 的 reward, 下注的百分比)
public class QuickDrawCtrl
{
	public static int betNumber;		//下注
	public static int winNumber;		//赢得的奖励
	public static bool GiveUp;			//是否放弃
	public static int currentRound = 1;	//正在进行的轮次
	public static int winRounds = 0;	//已经赢了几轮

	//开始一局
	public static void InitQD(int _betNumber)
	{
		betNumber = _betNumber;
		winNumber = 0;
		GiveUp = false;
		currentRound = 1;
		winRounds = 0;
	}

	//当前轮次的 AI 参数(超过表的轮次用最后一行)
	public static DrawGameOriData GetDrawGameOriData()
	{
		List<int> ids = DrawGameLoader.GetDrawGameKindIDs();
		int index = Mathf.Clamp(currentRound - 1, 0, ids.Count - 1);
		return DrawGameLoader.GetDrawGameOriData(ids[index]);
	}

	//赢了当前轮: 加上这一轮的奖励, 进入下一轮
	public static void WinRound()
	{
		winNumber += (int)(betNumber * GetDrawGameOriData().reward / 100f);
		winRounds++;
		currentRound++;
	}

	//放弃: 已经赢得的奖励保留
	public static void GiveUpCalculate()
	{
		GiveUp = true;
	}
}
