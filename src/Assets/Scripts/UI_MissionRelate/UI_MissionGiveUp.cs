/*
 * Shows the give-up confirmation popup, which pauses the game while open and offers retry, give up
 * or back. When it was opened from the mission-related UI, retry and give up go through that UI's
 * creator to the failed window. From any other caller they act on MissionCtrl directly. Back only
 * closes the popup.
 */
using UnityEngine;

public class UI_MissionGiveUp : MonoInstance<UI_MissionGiveUp>, UIBase
{
    public UI_AnimationCtrl uiAnimationCtrl;
    private UI_MissionRelate uiMissionRelate;

	/// <summary>
	/// Caller recorded by Show; it decides which path retry and give up take.
	/// </summary>
	private UIWindows whichCallMe;
	
	public UIButton buttonRetry;
	public UIButton buttonGiveUp;
	public UIButton buttonBack;

    void Start()
    {
        UIEventListener.Get(buttonRetry.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonGiveUp.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
    }
	
	public void Show(UI_MissionRelate uiParent, UIWindows _whichCallMe)
    {
        uiMissionRelate = uiParent;
		whichCallMe = _whichCallMe;
		
		gameObject.SetActiveRecursively(true);
		
		UpdateMission();
		EnableButtons();
		
		// No in-animation callback is needed; the out-animation callback deactivates the popup.
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);	

		GameCtrl.SetTimeScale(0.0f);
		
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
    }

    public void Hide()
	{
		DisableButtons();
			
		GameCtrl.RecoverTimeScale();	
		
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		
		uiAnimationCtrl.Hide();
	}

	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}

	public void EnableButtons()
	{
		buttonRetry.isEnabled = true;
		buttonGiveUp.isEnabled = true;
		buttonBack.isEnabled = true;
	}

	public void DisableButtons()
	{
		buttonRetry.isEnabled = false;
		buttonGiveUp.isEnabled = false;
		buttonBack.isEnabled = false;
	}

    public void KeyEscapeClicked()
	{
		// Escape acts as Back only while that button is visible and enabled, so it does nothing
		// once Hide has disabled the buttons.
		if (buttonBack.gameObject.active && buttonBack.isEnabled)
        {
        	ButtonOnClicked(buttonBack.gameObject);
		}
	}
	
	private void ButtonOnClicked(GameObject button)
	{
		if (button == buttonRetry.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);

			switch (whichCallMe)
			{
				case UIWindows.MissionRelateUI:
					// Routed to UI_MissionFailed.RetryMission, which also hides the failed window
					// and recovers the player.
					UI_Manage.GetInstance().uiMissionRelateCreator.RetryMission();
					break;
				default:
					MissionCtrl.GetInstance().RetryMission();
					break;
			}

			Hide();
		}
		else if (button == buttonGiveUp.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);

			if (GameDataSave.ReceivedCurMissionMain)
			{
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.main_quest_giveup, GameDataSave.MissionMainID);
			}
			else
			{
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.side_quest_giveup, GameDataSave.MissionBranchID);
			}
			
			switch (whichCallMe)
			{
				case UIWindows.MissionRelateUI:
					UI_Manage.GetInstance().uiMissionRelateCreator.GiveUpMission();
					break;
				default:
					MissionCtrl.GetInstance().MissionFailedClear();
					MissionCtrl.GetInstance().InitNextMission();	
					// Outside the mission-related UI, the replay-mission UI is refreshed after the
					// mission state changes.
					UI_Manage.GetInstance().uiReplayMissionCreator.UpdateState();
					break;
			}

			Hide();
		}
		else if (button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			
			Hide();
		}
	}
	
	private void UpdateMission()
	{
		// Kill-all missions hide Retry and centre Give Up at x 0; other missions place it at x 80.
		// Show's recursive activation brings Retry back before this runs.
		if (MissionCtrl.GetInstance() != null && MissionCtrl.GetInstance().IsInMissionKillAllPeople())
		{
			buttonRetry.gameObject.SetActiveRecursively(false);
			Vector3 v1 = buttonGiveUp.transform.localPosition;
			v1.x = 0;
			buttonGiveUp.transform.localPosition = v1;
		}
		else
		{
			Vector3 v = buttonGiveUp.transform.localPosition;
			v.x = 80;
			buttonGiveUp.transform.localPosition = v;
		}
	}
}
