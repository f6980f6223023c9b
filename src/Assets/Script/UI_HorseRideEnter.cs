using UnityEngine;

//骑马比赛: 下注进入
public class UI_HorseRideEnter : MonoBehaviour
{
	public UI_AnimationCtrl uiAnimationCtrl;
	private UI_HorseRide uiHorseRide;

	public UIButton buttonBack;
	public UIButton buttonAccept;
	public UIButton buttonSub;
	public UIButton buttonAdd;
	public UILabel lBetNum;
	public UISprite sBetType;
	public UILabel lDescribe;				//金银铜牌的时间

	public PriceType priceType = PriceType.Gold;
	public int initBet = 100;
	public int minBet = 50;
	public int maxBet = 500;
	public int addNum = 50;
	private int curBet = 100;

	void Start()
	{
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonAccept.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonSub.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonAdd.gameObject).onClick = ButtonOnClicked;
	}

	public void Show(UI_HorseRide _uiHr)
	{
		GameCtrl.SetTimeScale(0);
		uiHorseRide = _uiHr;
		gameObject.SetActiveRecursively(true);

		curBet = initBet;
		UpdateBet();

		RideGameOriData data = HorseRideCtrl.GetHorseGameOriData();
		lDescribe.text = "金牌 " + data.gold_time.ToString() + "秒  银牌 " + data.silver_time.ToString() + "秒  铜牌 " + data.bronze_time.ToString() + "秒";

		EnableButtons();
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
	}

	//Hide(true): 立即隐藏; 否则播放隐藏动画
	public void Hide(object param)
	{
		if (param is bool && (bool)param)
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
		buttonBack.isEnabled = true;
		buttonAccept.isEnabled = true;
		buttonSub.isEnabled = true;
		buttonAdd.isEnabled = true;
	}

	public void DisableButtons()
	{
		buttonBack.isEnabled = false;
		buttonAccept.isEnabled = false;
		buttonSub.isEnabled = false;
		buttonAdd.isEnabled = false;
	}

	public void KeyEscapeClicked()
	{
		if (buttonBack.gameObject.active)
		{
			ButtonOnClicked(buttonBack.gameObject);
		}
	}

	void ButtonOnClicked(GameObject button)
	{
		if (button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1);
			UI_Manage.GetInstance().uiHorseRideCreator.Hide(null);
			UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Coin_Gem);
			switch (uiHorseRide.uiPara.whichCallMe)
			{
			case UIWindows.PlayingUI:
				UI_Manage.GetInstance().uiPlayingUICreator.ShowUICommon();
				UI_Manage.GetInstance().uiPlayingUICreator.EnableButtons();
				break;
			}
			GameCtrl.GetInstance().HrGameOverLeave();
		}
		else if (button == buttonAccept.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			AcceptRideGame();
		}
		else if (button == buttonAdd.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			curBet = Mathf.Clamp(curBet + addNum, minBet, maxBet);
			UpdateBet();
		}
		else if (button == buttonSub.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			curBet = Mathf.Clamp(curBet - addNum, minBet, maxBet);
			UpdateBet();
		}
	}

	public void UpdateBet()
	{
		sBetType.spriteName = priceType == PriceType.Gem ? MyString.CommonGemName : MyString.CommonGoldName;
		lBetNum.text = curBet.ToString();
	}

	private void AcceptRideGame()
	{
		switch (priceType)
		{
		case PriceType.Gem:
			if (GameDataSave.Gem < curBet)
			{
				uiHorseRide.CommonButtonClicked(UICommonButtons.GemAdd);
				return;
			}
			GameDataSave.AddGem(-curBet);
			break;
		case PriceType.Gold:
			if (GameDataSave.Gold < curBet)
			{
				uiHorseRide.CommonButtonClicked(UICommonButtons.GoldAdd);
				return;
			}
			GameDataSave.AddGold(-curBet);
			break;
		}
		uiHorseRide.DisableButtons();
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		GameCtrl.GetInstance().AcceptRideGame();

		switch (GameSceneCtrl.GetCurrentScene())
		{
		case GameScenes.NoviceVillage:
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.ride_gamea_play, 1);
			break;
		case GameScenes.Canyon:
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.ride_gameb_play, 1);
			break;
		case GameScenes.Forest:
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.ride_gamec_play, 1);
			break;
		}
	}

	public int GetBetNumber()
	{
		return curBet;
	}

	public PriceType GetBetType()
	{
		return priceType;
	}
}
