/*
 * Result window of the horse race: Show pauses the game, UpdateState works out the medal and pays
 * the bet winnings, and CheckMission then updates the daily, achievement and mission counters.
 * This order matters, because CheckMission passes on the HorseRideCtrl.winNumber that UpdateState
 * sets. Retry goes back to the ready window instead of leaving.
 */
using UnityEngine;

//骑马比赛: 比赛结束, 按用时给出奖牌和奖励
public class UI_HorseRideGameOver : UI_MiniGameOver
{
	private UI_HorseRide uiHorseRide;

	public UIButton buttonRetry;
	public UILabel lTime;				//用时

	public void Show(UI_HorseRide _uiHr)
	{
		GameCtrl.SetTimeScale(0.0f);
		uiHorseRide = _uiHr;
		gameObject.SetActiveRecursively(true);

		int rank = UpdateState();
		EnableButtons();
		CheckMission(rank);

		PlayShowAnimation();
	}

	protected override UIButton[] GetButtons()
	{
		return new UIButton[] { buttonLeave, buttonRetry };
	}

	protected override void LeaveGame()
	{
		GameCtrl.GetInstance().HrGameOverLeave();
	}

	protected override void OtherButtonClicked(GameObject button)
	{
		if (button == buttonRetry.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
			Hide(false);
			uiHorseRide.SetCurrentWindow(HorseRideWindows.Ready2Enter, UIWindows.HorseRideUI);
			GameCtrl.GetInstance().HrGameOverRetry();
		}
	}

	//奖牌名次: 1 金, 2 银, 3 铜, 4 没有奖牌
	public static int GetRank(float costTime)
	{
		RideGameOriData data = HorseRideCtrl.GetHorseGameOriData();
		// Thresholds are tested from gold down, and a time equal to one of them counts. Example
		// with 30, 40 and 50 seconds: 35 gives 2 and 55 gives 4.
		if (costTime <= data.gold_time) return 1;
		if (costTime <= data.silver_time) return 2;
		if (costTime <= data.bronze_time) return 3;
		return 4;
	}

	//计算并发放奖励, 返回名次
	int UpdateState()
	{
		float costTime = uiHorseRide.GetCostTime();
		int rank = 4;
		// A give-up keeps rank 4 and skips Calculate, but winnings are still paid below.
		if (!HorseRideCtrl.GiveUp)
		{
			HorseRideCtrl.Calculate();
			rank = GetRank(costTime);
		}

		HorseRideCtrl.winNumber = PayWinnings(uiHorseRide.GetBetType(), HorseRideCtrl.betNumber, HorseRideCtrl.winNumber);
		lTime.text = costTime.ToString("F1");

		if (HorseRideCtrl.GiveUp)
		{
			lTitle.text = "游戏结束";
			lDescribe.text = "你放弃了比赛!";
		}
		else
		{
			switch (rank)
			{
			case 1: lTitle.text = "金牌"; break;
			case 2: lTitle.text = "银牌"; break;
			case 3: lTitle.text = "铜牌"; break;
			default: lTitle.text = "没有奖牌"; break;
			}
			lDescribe.text = "你用了" + costTime.ToString("F1") + "秒! 这是你的奖励!";
		}

		// Passes whether a medal (rank 1 to 3) was earned.
		PlayResultSound(rank <= 3);
		return rank;
	}

	//每日任务, 成就, 任务进度
	void CheckMission(int rank)
	{
		// Counters only grow for finished races. Analytics still send the rank, which is 4 after a
		// give-up, and the null check skips mission data when there is no MissionCtrl instance.
		if (!HorseRideCtrl.GiveUp)
		{
			DailyMissionLoader.GetDailyMissionRealtimeData().hasPlayRide++;
			UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
			AchievementLoader.GetAchievementRealtimeData().play_ride_num++;
			if (rank == 1)
			{
				AchievementLoader.GetAchievementRealtimeData().get_ride_gold_num++;
			}
		}

		switch (GameSceneCtrl.GetCurrentScene())
		{
		case GameScenes.NoviceVillage:
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.ride_gamea_result, rank);
			break;
		case GameScenes.Canyon:
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.ride_gameb_result, rank);
			break;
		case GameScenes.Forest:
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.ride_gamec_result, rank);
			break;
		}

		if (MissionCtrl.GetInstance() != null)
		{
			MissionCtrl.GetInstance().m_dMissionSpecialData.AddWinGoldNumber(HorseRideCtrl.winNumber);
			MissionCtrl.GetInstance().m_dMissionSpecialData.SetWinRanking(rank);
		}
	}
}
