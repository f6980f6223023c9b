using UnityEngine;

//二十一点: 进入牌桌前的说明
public class UI_TwentyOneEnter : MonoBehaviour
{
	public UI_AnimationCtrl uiAnimationCtrl;
	private UI_TwentyOne uiTwentyOne;

	public UIButton buttonBack;
	public UIButton buttonAccept;
	public UILabel lDescribe;

	void Start()
	{
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonAccept.gameObject).onClick = ButtonOnClicked;
	}

	public void Show(UI_TwentyOne _uiTo)
	{
		uiTwentyOne = _uiTo;
		gameObject.SetActiveRecursively(true);
		lDescribe.text = "点数接近21点且大于庄家获胜, 黑杰克赔3:2, 庄家17点停牌";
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
	}

	public void DisableButtons()
	{
		buttonBack.isEnabled = false;
		buttonAccept.isEnabled = false;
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
			UI_Manage.GetInstance().uiTwentyOneCreator.Hide(null);
			UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Coin_Gem);
			switch (uiTwentyOne.uiPara.whichCallMe)
			{
			case UIWindows.PlayingUI:
				UI_Manage.GetInstance().uiPlayingUICreator.ShowUICommon();
				UI_Manage.GetInstance().uiPlayingUICreator.EnableButtons();
				break;
			}
			GameCtrl.GetInstance().TwentyOneGameOverLeave();
		}
		else if (button == buttonAccept.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			uiTwentyOne.DisableButtons();
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.blackjack_game_play, 1);
			GameCtrl.GetInstance().AcceptTwentyOneGame();
		}
	}
}
