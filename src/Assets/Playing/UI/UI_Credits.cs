/*
 * The credits screen. Show records the calling window, activates the screen, pushes an Escape
 * listener, and starts a fade together with a position animation for the text. It closes either
 * when the text animation ends or when Back or Escape is pressed. Both paths fade out and then,
 * depending on the caller, tell GameCtrl the credits were skipped or return to the main menu. The
 * fade-out ends in AnimationOutFinished, which deactivates the object.
 */
using UnityEngine;

public class UI_Credits : MonoInstance<UI_Credits>, UIBase{

	public UI_AnimationCtrl	uiAnimationCtrl;
	public UI_AnimationCtrl	uiMoveCtrl;
	public UIButton			buttonBack;

	private UIWindows whichCallMe;
	/// <summary>
	/// Local scale is forced to one only on the first Show.
	/// </summary>
	private bool hasSetScale;
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get(buttonBack.gameObject).onClick=ButtonOnClicked;
	}
	
	public void Show(object param)
	{
		if(!hasSetScale){
			this.transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		// param must be a boxed UIWindows value; any other type throws InvalidCastException here.
		UIWindows which=(UIWindows)param;
		whichCallMe = which;
		
		this.gameObject.SetActiveRecursively(true);
		EnableButtons();
		UI_Manage.GetInstance().PushInputEscapeLisener(new UI_Manage.InputEscapeLisener(KeyEscapeClicked));
		uiAnimationCtrl.Show(UIAnimationType.Alpha, null,new UI_AnimationCtrl.AnimationOutFinishListener(AnimationOutFinished));
		// Only the in-listener is set, so WordsShowingFinished fires when the text has finished
		// moving in.
		uiMoveCtrl.Show(UIAnimationType.Position, new UI_AnimationCtrl.AnimationInFinishListener(WordsShowingFinished), null);
	}
	
	public void Hide(object param)
	{
		DisableButtons();
		UI_Manage.GetInstance().PopInputEscapeLisener(new UI_Manage.InputEscapeLisener(KeyEscapeClicked));
		uiAnimationCtrl.Hide();
	}
	
	public void AnimationOutFinished()
	{
		this.gameObject.SetActiveRecursively(false);
	}

	public void WordsShowingFinished()
	{
		// Reached when the text finishes on its own. It closes the screen the same way the Back
		// button does.
		Hide(null);
		switch(whichCallMe){
		case UIWindows.PlayingUI:
			if (GameCtrl.GetInstance() != null)
			{
				MessageDispatcher.Instance.DispatchMsg(
					-1,
					GameCtrl.GetInstance().gameCtrlEntity.ID(),
					FSMMessageType.GameFinish_CreditSkip	);
			}
			break;
		case UIWindows.UISetting:
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MainMenu_Show, null);
			break;
		}
	}

	public void EnableButtons()
	{
		buttonBack.enabled = true;
	}
	
	public void DisableButtons()
	{
		buttonBack.enabled = false;
	}
	
	public void KeyEscapeClicked()
	{
		if(buttonBack.gameObject.active)
		{
			ButtonOnClicked(buttonBack.gameObject);
		}
	}
	
	void ButtonOnClicked(GameObject button)
	{
		if (button == buttonBack.gameObject)
		{
			// play sound
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1.0f);
			
			Hide(null);
			// Callers other than PlayingUI and UISetting are only hidden.
			switch(whichCallMe)
				{
				case UIWindows.PlayingUI:
					if (GameCtrl.GetInstance() != null)
					{
						MessageDispatcher.Instance.DispatchMsg(
							-1,
							GameCtrl.GetInstance().gameCtrlEntity.ID(),
							FSMMessageType.GameFinish_CreditSkip	);
					}
					break;
				case UIWindows.UISetting:
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MainMenu_Show, null);
					break;
				}
		}	
	}
}
