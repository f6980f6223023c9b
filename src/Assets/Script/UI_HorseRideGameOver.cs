using UnityEngine;

//骑马比赛: 比赛结束, 按用时给出奖牌和奖励
public class UI_HorseRideGameOver : MonoBehaviour
{
	public UI_AnimationCtrl uiAnimationCtrl;
	private UI_HorseRide uiHorseRide;

	public UIButton buttonLeave;
	public UIButton buttonRetry;
	public UILabel lTime;				//用时
	public UILabel lBetNum;
	public UISprite sBetType;
	public UILabel lWinNum;
	public UISprite sWinType;
	public UILabel lTitle;				//奖牌
	public UILabel lDescribe;

	private bool buttonEnable = true;

	void Start()
	{
		UIEventListener.Get(buttonLeave.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonRetry.gameObject).onClick = ButtonOnClicked;
	}

	public void Show(UI_HorseRide _uiHr)
	{
		GameCtrl.SetTimeScale(0.0f);
		uiHorseRide = _uiHr;
		gameObject.SetActiveRecursively(true);

		int rank = UpdateState();
		EnableButtons();
		CheckMission(rank);

		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
	}

	public void Hide(bool enforce)
	{
		if (enforce)
			AnimationOutFinished();
		else
			uiAnimationCtrl.Hide(false);
	}

	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}

	public void EnableButtons()
	{
		buttonEnable = true;
		buttonLeave.isEnabled = true;
		buttonRetry.isEnabled = true;
	}

	public void DisableButtons()
	{
		buttonEnable = false;
		buttonLeave.isEnabled = false;
		buttonRetry.isEnabled = false;
	}

	public void KeyEscapeClicked()
	{
		if (buttonLeave.gameObject.active)
		{
			ButtonOnClicked(buttonLeave.gameObject);
		}
	}

	void ButtonOnClicked(GameObject button)
	{
		if (!buttonEnable)
		{
			return;
		}
		GameCtrl.SetTimeScale(1.0f);
		if (button == buttonLeave.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
			DisableButtons();
			GameCtrl.GetInstance().HrGameOverLeave();
		}
		else if (button == buttonRetry.gameObject)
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
		if (!HorseRideCtrl.GiveUp)
		{
			HorseRideCtrl.Calculate();
			rank = GetRank(costTime);
		}

		PriceType betType = uiHorseRide.GetBetType();
		string spriteName = betType == PriceType.Gem ? MyString.CommonGemName : MyString.CommonGoldName;
		sBetType.spriteName = spriteName;
		sWinType.spriteName = spriteName;

		switch (betType)
		{
		case PriceType.Gem:
			GameDataSave.AddGem(HorseRideCtrl.winNumber);
			break;
		case PriceType.Gold:
			if (GameCtrl.GetInstance() != null)
			{
				float moreGold = GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.GetMoreGold;
				if (moreGold > float.Epsilon)
				{
					HorseRideCtrl.winNumber += (int)(moreGold * HorseRideCtrl.winNumber);
				}
			}
			GameDataSave.AddGold(HorseRideCtrl.winNumber);
			break;
		}
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();

		lTime.text = costTime.ToString("F1");
		lBetNum.text = HorseRideCtrl.betNumber.ToString();
		lWinNum.text = HorseRideCtrl.winNumber.ToString();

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

		if (rank <= 3)
			AudioController.GetInstance().PlaySound(AudioName.win, 1.0f);
		else
			AudioController.GetInstance().PlaySound(AudioName.lose, 1.0f);
		return rank;
	}

	//每日任务, 成就, 任务进度
	void CheckMission(int rank)
	{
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
