/*
 * Shooting-practice result popup. Show freezes time, has ShootPracticeCtrl settle the round, pays
 * winnings through the base class, and writes score and title. It then records missions,
 * achievements, analytics and mission progress. Only the inherited Leave button is wired, and it
 * exits through GameCtrl.SpGameOverLeave.
 */
using UnityEngine;

//射击练习: 游戏结束, 发放奖励
public class UI_ShootPracticeGameOver : UI_MiniGameOver
{
	private UI_ShootPractice uiShootPractice;

	public UILabel lScore;

	public void Show(UI_ShootPractice _uiSp)
	{
		GameCtrl.SetTimeScale(0.0f);
		uiShootPractice = _uiSp;
		gameObject.SetActiveRecursively(true);

		UpdateState();
		EnableButtons();
		CheckMission();

		PlayShowAnimation();
	}

	protected override void LeaveGame()
	{
		GameCtrl.GetInstance().SpGameOverLeave();
	}

	void UpdateState()
	{
		// Calculate is called before any ShootPracticeCtrl value is read or paid out here.
		ShootPracticeCtrl.Calculate();

		// winNumber is overwritten with the credited sum, gold bonus included, and that figure is
		// what CheckMission adds to mission progress.
		ShootPracticeCtrl.winNumber = PayWinnings(uiShootPractice.GetBetType(), ShootPracticeCtrl.betNumber, ShootPracticeCtrl.winNumber);
		lScore.text = ShootPracticeCtrl.currentScore.ToString();
		PlayResultSound(ShootPracticeCtrl.winNumber >= ShootPracticeCtrl.betNumber);

		if (ShootPracticeCtrl.GiveUp)
		{
			lTitle.text = "游戏结束";
			lDescribe.text = "你放弃了游戏! 这是你的奖励!";
		}
		else
		{
			lTitle.text = "射击练习";
			lDescribe.text = "你完成了" + ShootPracticeCtrl.finishRounds.ToString() + "轮! 这是你的奖励!";
		}
	}

	//每日任务, 成就, 任务进度
	void CheckMission()
	{
		if (!ShootPracticeCtrl.GiveUp)
		{
			DailyMissionLoader.GetDailyMissionRealtimeData().hasPlayShootPractice++;
			UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
			AchievementLoader.GetAchievementRealtimeData().play_shoot_num++;
			// Counts only when finishRounds reached GetMaxRound.
			if (ShootPracticeCtrl.finishRounds >= ShootPracticeCtrl.GetMaxRound())
			{
				AchievementLoader.GetAchievementRealtimeData().finish_shoot_in_10_round++;
			}
		}
		// Sent whether or not the player gave up, with the rounds finished as its value.
		AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.shoot_game_result, ShootPracticeCtrl.finishRounds);

		if (MissionCtrl.GetInstance() != null)
		{
			MissionCtrl.GetInstance().m_dMissionSpecialData.AddWinGoldNumber(ShootPracticeCtrl.winNumber);
			MissionCtrl.GetInstance().m_dMissionSpecialData.AddFinishRound(ShootPracticeCtrl.finishRounds, true);
			MissionCtrl.GetInstance().m_dMissionSpecialData.SetMaxComboNum(ShootPracticeCtrl.maxComboNum);
		}
	}
}
