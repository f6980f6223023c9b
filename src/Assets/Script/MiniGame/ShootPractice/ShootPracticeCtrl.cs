/*
 * Keeps the static state of one shooting-practice session and the rules that move it from round to
 * round. InitSP resets the session, StartRound stamps the round clock, and every per-round value
 * (timings, score per hit, reward) comes from the ShootGameLoader row picked by currentRound.
 * SetNextTarget raises a random target and clears the hit flags, and HitSuccess or TargetMissed
 * then lowers it and updates score and combo. FinishRound records the round as done, recomputes
 * the reward and either starts the next round or reports the last one, while GiveUpCalculate
 * lowers the standing target and settles on the rounds already finished.
 */
using UnityEngine;
using System.Collections.Generic;

//射击练习的数据和规则: 每轮 sum_time 秒, 靶子一个个竖起, 竖起 hold 时间内没打中则游戏结束;
//坚持到本轮结束进入下一轮(共 game_shoot 表的行数轮), 奖励为已完成轮次的 reward(下注的百分比)
public class ShootPracticeCtrl
{
	public static int betNumber;			//下注
	public static int winNumber;			//赢得的奖励
	public static bool GiveUp;				//是否放弃
	public static int currentRound = 1;		//正在进行的轮次
	public static int finishRounds = 0;		//已完成的轮次
	public static int currentScore = 0;		//总积分
	public static int hitNumber = 0;		//打中的靶子数
	public static int comboNum = 0;			//当前连中
	public static int maxComboNum = 0;		//最高连中(任务中累计, 换任务时清零)

	public static ShootTarget currentShootTarget;			//当前竖起的靶子
	public static bool currentTargetHitSuccess;				//当前靶子是否已打中
	public static ShootTargetCollider shootTargetCollider;	//打中的部位

	static float roundStartTime;

	//开始一局
	public static void InitSP(int _betNumber)
	{
		betNumber = _betNumber;
		winNumber = 0;
		GiveUp = false;
		currentRound = 1;
		finishRounds = 0;
		currentScore = 0;
		hitNumber = 0;
		// maxComboNum is not reset here, so the best combo carries over into the next session
		// until something else clears it.
		comboNum = 0;
		currentShootTarget = null;
		currentTargetHitSuccess = false;
		shootTargetCollider = null;
		if (ShootTargetCtrl.GetInstance() != null)
		{
			ShootTargetCtrl.GetInstance().InitTarget();
		}
	}

	//当前轮次的参数(超过表的轮次用最后一行)
	public static ShootGameOriData GetShootGameOriData()
	{
		List<int> ids = ShootGameLoader.GetShootGameKindIDs();
		// Rounds past the end of the table clamp to its last row: with 3 rows, round 5 uses index
		// 2.
		int index = Mathf.Clamp(currentRound - 1, 0, ids.Count - 1);
		return ShootGameLoader.GetShootGameOriData(ids[index]);
	}

	public static int GetMaxRound()
	{
		return ShootGameLoader.GetShootGameKindIDs().Count;
	}

	//开始计时本轮
	public static void StartRound()
	{
		roundStartTime = Time.time;
	}

	//本轮剩余时间
	public static float GetRoundLeftTime()
	{
		// Reads sum_time from the current round's row, so once FinishRound advances the round the
		// next row's length applies. For example, sum_time 30, a start at 10 s and a time of 25 s
		// give 15 left, and the result never drops below zero.
		return Mathf.Max(0f, GetShootGameOriData().sum_time - (Time.time - roundStartTime));
	}

	public static bool IsRoundTimeOver()
	{
		return GetRoundLeftTime() <= 0f;
	}

	//下一个靶子出现前的等待时间
	public static float GetRandomWaitTime()
	{
		ShootGameOriData data = GetShootGameOriData();
		return Random.Range(data.wait_min_time, data.wait_max_time);
	}

	//靶子竖起的时间
	public static float GetRandomHoldTime()
	{
		ShootGameOriData data = GetShootGameOriData();
		return Random.Range(data.hold_min_time, data.hold_max_time);
	}

	//随机竖起一个靶子(不和上一个相同)
	public static ShootTarget SetNextTarget()
	{
		ShootTargetCtrl targetCtrl = ShootTargetCtrl.GetInstance();
		if (targetCtrl == null || targetCtrl.listPosition.Count == 0)
		{
			return null;
		}
		ShootTarget target = targetCtrl.GetRandomShootTarget();
		// The reroll only runs with two or more positions, so a single target can be raised twice
		// in a row.
		if (targetCtrl.listPosition.Count > 1)
		{
			while (target == currentShootTarget)
			{
				target = targetCtrl.GetRandomShootTarget();
			}
		}
		ShootGameOriData data = GetShootGameOriData();
		target.SetMovePara(data.can_move != 0, data.move_time);
		target.RoateToUp();

		currentShootTarget = target;
		currentTargetHitSuccess = false;
		shootTargetCollider = null;
		return target;
	}

	//打中当前靶子(GameCtrl.ShootPracticeGunHit 之后)
	public static void HitSuccess()
	{
		currentScore += GetShootGameOriData().score;
		hitNumber++;
		comboNum++;
		maxComboNum = Mathf.Max(maxComboNum, comboNum);
		TargetDown();
	}

	//靶子倒下也没打中
	public static void TargetMissed()
	{
		comboNum = 0;
		TargetDown();
	}

	//完成本轮, 进入下一轮; 返回是否还有下一轮
	public static bool FinishRound()
	{
		finishRounds = currentRound;
		Calculate();
		// On the last round neither the round number nor the clock moves, so IsRoundTimeOver keeps
		// returning true.
		if (currentRound >= GetMaxRound())
		{
			return false;
		}
		currentRound++;
		StartRound();
		return true;
	}

	//奖励: 已完成的最高轮次的 reward
	public static void Calculate()
	{
		if (finishRounds <= 0)
		{
			winNumber = 0;
			return;
		}
		List<int> ids = ShootGameLoader.GetShootGameKindIDs();
		int index = Mathf.Clamp(finishRounds - 1, 0, ids.Count - 1);
		// The reward replaces winNumber rather than adding to it: a bet of 200 with reward 150 for
		// the highest finished round gives 300.
		winNumber = (int)(betNumber * ShootGameLoader.GetShootGameOriData(ids[index]).reward / 100f);
	}

	public static void GiveUpCalculate()
	{
		GiveUp = true;
		TargetDown();
		Calculate();
	}

	static void TargetDown()
	{
		if (currentShootTarget != null)
		{
			currentShootTarget.shootTargetRotate.RotateToDown();
		}
	}
}
