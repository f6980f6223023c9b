/*
 * Blackjack intro window: it sets fixed rules text, reports the calling window from its parent
 * UI_TwentyOne, and routes leave, hide and accept to GameCtrl and the creator.
 */
using UnityEngine;

//二十一点: 进入牌桌前的说明
public class UI_TwentyOneEnter : UI_MiniGameEnter
{
	private UI_TwentyOne uiTwentyOne;

	public UILabel lDescribe;

	public void Show(UI_TwentyOne _uiTo)
	{
		uiTwentyOne = _uiTo;
		gameObject.SetActiveRecursively(true);
		lDescribe.text = "点数接近21点且大于庄家获胜, 黑杰克赔3:2, 庄家17点停牌";
		EnableButtons();
		PlayShowAnimation();
	}

	protected override UIWindows GetWhichCallMe()
	{
		return uiTwentyOne.uiPara.whichCallMe;
	}

	protected override void HideGameUI()
	{
		UI_Manage.GetInstance().uiTwentyOneCreator.Hide(null);
	}

	protected override void LeaveGame()
	{
		GameCtrl.GetInstance().TwentyOneGameOverLeave();
	}

	protected override void AcceptGame()
	{
		// The table's buttons are disabled before GameCtrl accepts the game.
		uiTwentyOne.DisableButtons();
		AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.blackjack_game_play, 1);
		GameCtrl.GetInstance().AcceptTwentyOneGame();
	}
}
