/*
 * Bet window shown before a horse race: Show pauses the game, resets the bet and lists the medal
 * times, and the overrides plug horse-race actions into UI_MiniGameBetEnter. Show must run first,
 * because the overrides use the UI_HorseRide it stores.
 */
using UnityEngine;

//骑马比赛: 下注进入
public class UI_HorseRideEnter : UI_MiniGameBetEnter
{
	private UI_HorseRide uiHorseRide;

	public UILabel lDescribe;				//金银铜牌的时间

	public void Show(UI_HorseRide _uiHr)
	{
		GameCtrl.SetTimeScale(0);
		uiHorseRide = _uiHr;
		gameObject.SetActiveRecursively(true);

		ResetBet();

		RideGameOriData data = HorseRideCtrl.GetHorseGameOriData();
		lDescribe.text = "金牌 " + data.gold_time.ToString() + "秒  银牌 " + data.silver_time.ToString() + "秒  铜牌 " + data.bronze_time.ToString() + "秒";

		EnableButtons();
		PlayShowAnimation();
	}

	protected override UIWindows GetWhichCallMe()
	{
		return uiHorseRide.uiPara.whichCallMe;
	}

	protected override void HideGameUI()
	{
		UI_Manage.GetInstance().uiHorseRideCreator.Hide(null);
	}

	protected override void LeaveGame()
	{
		GameCtrl.GetInstance().HrGameOverLeave();
	}

	protected override void AskForMoney(UICommonButtons button)
	{
		uiHorseRide.CommonButtonClicked(button);
	}

	protected override void AcceptGame()
	{
		// Nothing happens if the bet cannot be paid. Otherwise the owner's buttons are disabled,
		// the money display is refreshed and the race is accepted before the per-scene analytics
		// event is sent; other scenes send none.
		if (!PayBet())
		{
			return;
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
}
