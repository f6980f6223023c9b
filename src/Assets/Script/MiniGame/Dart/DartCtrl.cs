/*
 * Static state for a dart match, shared by every caller. InitDart resets the match. CalculateScore
 * runs after each dart lands: it records the dart and sets currentScoreState. SetLeftScore then
 * applies a finished round to the team's remaining score. SetNextDartRound hands the throw to the
 * other team or starts the next round. shootTarget must be set before CalculateScore, because
 * DartPosCtrl turns it into the dart's score. A finish sets winNumber from the bet, scaled by the
 * round number.
 */
using UnityEngine;

//飞镖游戏的数据和规则: 301 倒数, 每轮 3 镖, 刚好减到 0 获胜, 超过或剩 1 分为爆(本轮作废)
public class DartCtrl
{
	public const int StartScore = 301;		//每队开始时的分数
	public const int DartsPerRound = 3;		//每轮投掷次数

	public static int betNumber;			//下注
	public static int winNumber;			//赢得的奖励
	public static bool GiveUp;				//是否放弃
	public static int playerNumber = 1;		//玩家人数: 1 或 2

	public static int currentRound = 1;		//当前轮次
	public static TeamColor currentPlayerColor = TeamColor.Red;	//当前投掷的队伍
	public static int currentScoreIndex = -1;	//本轮已投的最后一镖(-1 表示本轮还没投)
	public static DartScoreState currentScoreState = DartScoreState.red_Continue;

	/// <summary>
	/// Dart scores for the current round only; ClearRoundScore zeroes both teams.
	/// </summary>
	public static int redScore1, redScore2, redScore3;
	public static int blueScore1, blueScore2, blueScore3;
	public static int redLeftScore = StartScore;
	public static int blueLeftScore = StartScore;

	public static int CurrentScore;			//最后一镖的得分
	public static Vector3 shootTarget;		//最后一镖的落点(世界坐标)

	/// <summary>
	/// Cleared back to zero only by ResetCurrentDart.
	/// </summary>
	static Vector2 dartBeginPos;			//本次投掷按下屏幕的位置

	//开始一局飞镖
	public static void InitDart(int _betNumber, int _playerNumber)
	{
		betNumber = _betNumber;
		playerNumber = _playerNumber;
		winNumber = 0;
		GiveUp = false;
		currentRound = 1;
		redLeftScore = StartScore;
		blueLeftScore = StartScore;
		currentPlayerColor = TeamColor.Red;
		ClearRoundScore();
		CurrentScore = 0;
		shootTarget = Vector3.zero;
	}

	public static bool IsDoublePlayer()
	{
		return playerNumber >= 2;
	}

	//按下屏幕, 开始投掷
	public static void SetDartBegin(Vector2 touchPos)
	{
		dartBeginPos = touchPos;
	}

	public static Vector2 GetDartBeginPos()
	{
		return dartBeginPos;
	}

	//投掷失败(滑动不够), 这一镖不算
	public static void ResetCurrentDart()
	{
		dartBeginPos = Vector2.zero;
		if (DartPosCtrl.GetInstance() != null)
		{
			DartPosCtrl.GetInstance().ResetCurrentDart();
		}
	}

	//飞镖落下后计算这一镖的分数和本轮状态
	public static void CalculateScore()
	{
		CurrentScore = 0;
		if (DartPosCtrl.GetInstance() != null)
		{
			CurrentScore = DartPosCtrl.GetInstance().GetScore(shootTarget);
		}

		// Moves to the next dart but is capped at 2, so a fourth call in one round overwrites the
		// third score.
		currentScoreIndex = Mathf.Min(currentScoreIndex + 1, DartsPerRound - 1);
		SetScore(currentPlayerColor, currentScoreIndex, CurrentScore);

		// Compares the round total with what the team has left. For example, with 40 left, darts
		// of 20 and 20 give used 40, which is a finish.
		int used = GetCurrentTeamSumScore();
		int left = currentPlayerColor == TeamColor.Red ? redLeftScore : blueLeftScore;
		bool red = currentPlayerColor == TeamColor.Red;

		if (used == left)
		{
			currentScoreState = red ? DartScoreState.red_Game_Finish : DartScoreState.blue_Game_Finish;
			// The reward is worked out right away on the finishing dart.
			Calculate();
		}
		else if (used >= left - 1)
		{
			// Since an exact finish was handled above, this catches totals that leave exactly 1 or
			// go over. With 40 left, a used of 39 or 45 is a bust.
			currentScoreState = red ? DartScoreState.red_Bust_Finish : DartScoreState.blue_Bust_Finish;
		}
		else if (currentScoreIndex >= DartsPerRound - 1)
		{
			// The third dart without a finish or bust ends the round.
			currentScoreState = red ? DartScoreState.red_Round_Finish : DartScoreState.blue_Round_Finish;
		}
		else
		{
			currentScoreState = red ? DartScoreState.red_Continue : DartScoreState.blue_Continue;
		}
	}

	//本轮结束: 扣掉本轮的得分(爆了不扣)
	public static void SetLeftScore()
	{
		// Continue and bust states match no case, so SetLeftScore only changes scores after a
		// round or game finish.
		switch (currentScoreState)
		{
		case DartScoreState.red_Round_Finish:
			redLeftScore -= GetCurrentTeamSumScore();
			break;
		case DartScoreState.blue_Round_Finish:
			blueLeftScore -= GetCurrentTeamSumScore();
			break;
		case DartScoreState.red_Game_Finish:
			redLeftScore = 0;
			break;
		case DartScoreState.blue_Game_Finish:
			blueLeftScore = 0;
			break;
		}
	}

	//换下一队投掷; 单人或蓝队投完后进入下一轮
	public static void SetNextDartRound()
	{
		// In a single-player game, red always throws and every call moves to the next round. With
		// two players, red to blue stays in the same round and blue to red moves on.
		if (IsDoublePlayer() && currentPlayerColor == TeamColor.Red)
		{
			currentPlayerColor = TeamColor.Blue;
		}
		else
		{
			currentPlayerColor = TeamColor.Red;
			currentRound++;
		}
		// Clearing comes after the colour change, so the reset state names the new thrower.
		ClearRoundScore();
	}

	//当前队伍本轮已得的分数
	public static int GetCurrentTeamSumScore()
	{
		int sum = 0;
		// Adds darts 0 up to currentScoreIndex; with index -1 the sum is 0.
		for (int i = 0; i <= currentScoreIndex; i++)
		{
			sum += GetScore(currentPlayerColor, i);
		}
		return sum;
	}

	//游戏结束的奖励: 用的轮数越少奖励越多
	public static void Calculate()
	{
		float rate;
		// For example, a bet of 100 finished in round 3 gives rate 2.5 and winNumber 250;
		// finishing in round 9 or later gives 50.
		if (currentRound <= 2)
			rate = 3f;
		else if (currentRound <= 3)
			rate = 2.5f;
		else if (currentRound <= 4)
			rate = 2f;
		else if (currentRound <= 6)
			rate = 1.5f;
		else if (currentRound <= 8)
			rate = 1f;
		else
			rate = 0.5f;
		// The cast truncates: a bet of 3 at rate 1.5 gives 4.
		winNumber = (int)(betNumber * rate);
	}

	public static void GiveUpCalculate()
	{
		GiveUp = true;
		winNumber = 0;
	}

	static void ClearRoundScore()
	{
		currentScoreIndex = -1;
		redScore1 = redScore2 = redScore3 = 0;
		blueScore1 = blueScore2 = blueScore3 = 0;
		currentScoreState = currentPlayerColor == TeamColor.Red ? DartScoreState.red_Continue : DartScoreState.blue_Continue;
	}

	static int GetScore(TeamColor color, int index)
	{
		if (color == TeamColor.Red)
			return index == 0 ? redScore1 : index == 1 ? redScore2 : redScore3;
		return index == 0 ? blueScore1 : index == 1 ? blueScore2 : blueScore3;
	}

	static void SetScore(TeamColor color, int index, int score)
	{
		if (color == TeamColor.Red)
		{
			if (index == 0) redScore1 = score;
			else if (index == 1) redScore2 = score;
			else redScore3 = score;
		}
		else
		{
			if (index == 0) blueScore1 = score;
			else if (index == 1) blueScore2 = score;
			else blueScore3 = score;
		}
	}
}
