/*
 * Bet-entry popup for shooting practice. It plugs the shared bet-entry logic into the practice UI:
 * the caller window decides what Back restores, the practice UI's coin/gem handler opens the store
 * when funds are short, and GameCtrl starts or leaves the game.
 */
using UnityEngine;

//射击练习: 下注进入
public class UI_ShootPracticeEnter : UI_MiniGameBetEnter
{
	private UI_ShootPractice uiShootPractice;

	public void Show(UI_ShootPractice _uiSp)
	{
		GameCtrl.SetTimeScale(0);
		uiShootPractice = _uiSp;
		gameObject.SetActiveRecursively(true);

		ResetBet();

		EnableButtons();
		PlayShowAnimation();
	}

	protected override UIWindows GetWhichCallMe()
	{
		return uiShootPractice.uiPara.whichCallMe;
	}

	protected override void HideGameUI()
	{
		UI_Manage.GetInstance().uiShootPracticeCreator.Hide(null);
	}

	protected override void LeaveGame()
	{
		GameCtrl.GetInstance().SpGameOverLeave();
	}

	protected override void AskForMoney(UICommonButtons button)
	{
		uiShootPractice.CommonButtonClicked(button);
	}

	protected override void AcceptGame()
	{
		// When the bet can't be paid, the base has already sent the store request through
		// AskForMoney, and nothing else happens.
		if (!PayBet())
		{
			return;
		}
		AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.shoot_game_play, 1);
		uiShootPractice.DisableButtons();
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		GameCtrl.GetInstance().AcceptShootGame();
	}
}
