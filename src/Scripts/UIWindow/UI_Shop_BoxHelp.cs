/*
 * Shows a help popup with one back button. Show registers an Escape-key listener and plays an
 * alpha-and-scale animation, and Hide removes the listener again.
 */
using UnityEngine;

public class UI_Shop_BoxHelp : MonoBehaviour {
	public UI_AnimationCtrl uiAnimationCtrl;
	public UIButton buttonBack;
	
	#region MonoBehaviour
	void Start()
	{
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
	}
	#endregion
	#region public function
	public void Show ()
	{
		gameObject.SetActiveRecursively(true);
		EnableButtons();
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Show(
			UIAnimationType.Alpha_Scale,
			null,
			AnimationOutFinished
		);
	}
	/// <summary>
	/// With enforce true the object is deactivated at once; otherwise the hide animation runs and
	/// AnimationOutFinished deactivates it afterwards.
	/// </summary>
	public void Hide (bool enforce)
	{
		if(enforce){
			gameObject.SetActiveRecursively(false);
		}else{
			uiAnimationCtrl.Hide(false);
		}
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
	}
	
	
	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void EnableButtons ()
	{
		buttonBack.isEnabled = true;
	}
	
	public void DisableButtons ()
	{
		buttonBack.isEnabled = false;
	}	
	public void KeyEscapeClicked ()
	{
		// Escape counts as Back only while the back button is active.
		if(buttonBack.gameObject.active){
			ButtonOnClicked(buttonBack.gameObject);
		}
	}
	
	private void ButtonOnClicked (GameObject button)
	{
		if (button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1f);
			Hide(false);
		}
	}
	#endregion
}
