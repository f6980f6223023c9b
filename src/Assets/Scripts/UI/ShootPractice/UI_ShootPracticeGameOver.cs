using UnityEngine;

//射击练习: 游戏结束, 发放奖励
public class UI_ShootPracticeGameOver : MonoBehaviour
{
	public UI_AnimationCtrl uiAnimationCtrl;
	private UI_ShootPractice uiShootPractice;

	public UIButton buttonLeave;
	public UILabel lBetNum;
	public UISprite sBetType;
	public UILabel lWinNum;
	public UISprite sWinType;
	public UILabel lScore;
	public UILabel lTitle;
	public UILabel lDescribe;

	private bool buttonEnable = true;

	void Start()
	{
		UIEventListener.Get(buttonLeave.gameObject).onClick = ButtonOnClicked;
	}

	public void Show(UI_ShootPractice _uiSp)
	{
		GameCtrl.SetTimeScale(0.0f);
		uiShootPractice = _uiSp;
		gameObject.SetActiveRecursively(true);

		UpdateState();
		EnableButtons();
		CheckMission();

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
	}

	public void DisableButtons()
	{
		buttonEnable = false;
		buttonLeave.isEnabled = false;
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
		if (button == buttonLeave.gameObject)
		{
			GameCtrl.SetTimeScale(1.0f);
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
			DisableButtons();
			GameCtrl.GetInstance().SpGameOverLeave();
		}
	}

	void UpdateState()
	{
		ShootPracticeCtrl.Calculate();

		PriceType betType = uiShootPractice.GetBetType();
		string spriteName = betType == PriceType.Gem ? MyString.CommonGemName : MyString.CommonGoldName;
		sBetType.spriteName = spriteName;
		sWinType.spriteName = spriteName;

		switch (betType)
		{
		case PriceType.Gem:
			GameDataSave.AddGem(ShootPracticeCtrl.winNumber);
			break;
		case PriceType.Gold:
			if (GameCtrl.GetInstance() != null)
			{
				float moreGold = GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.GetMoreGold;
				if (moreGold > float.Epsilon)
				{
					ShootPracticeCtrl.winNumber += (int)(moreGold * ShootPracticeCtrl.winNumber);
				}
			}
			GameDataSave.AddGold(ShootPracticeCtrl.winNumber);
			break;
		}
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();

		lBetNum.text = ShootPracticeCtrl.betNumber.ToString();
		lWinNum.text = ShootPracticeCtrl.winNumber.ToString();
		lScore.text = ShootPracticeCtrl.currentScore.ToString();

		if (ShootPracticeCtrl.winNumber >= ShootPracticeCtrl.betNumber)
			AudioController.GetInstance().PlaySound(AudioName.win, 1.0f);
		else
			AudioController.GetInstance().PlaySound(AudioName.lose, 1.0f);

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
			if (ShootPracticeCtrl.finishRounds >= ShootPracticeCtrl.GetMaxRound())
			{
				AchievementLoader.GetAchievementRealtimeData().finish_shoot_in_10_round++;
			}
		}
		AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.shoot_game_result, ShootPracticeCtrl.finishRounds);

		if (MissionCtrl.GetInstance() != null)
		{
			MissionCtrl.GetInstance().m_dMissionSpecialData.AddWinGoldNumber(ShootPracticeCtrl.winNumber);
			MissionCtrl.GetInstance().m_dMissionSpecialData.AddFinishRound(ShootPracticeCtrl.finishRounds, true);
			MissionCtrl.GetInstance().m_dMissionSpecialData.SetMaxComboNum(ShootPracticeCtrl.maxComboNum);
		}
	}
}
