/*
 * Popup that grants gold when its OK button is pressed. Show activates it, registers an escape
 * listener and plays the open animation. AnimationOutFinished is passed in as the callback that
 * deactivates the popup.
 */
using UnityEngine;

public class UI_Shop_UnityAdsGet : MonoBehaviour 
{
	public UI_AnimationCtrl uiAnimationCtrl;
	
	public UIButton buttonOk;
	
	void Start()
	{
		UIEventListener.Get(buttonOk.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show()
	{
		gameObject.SetActiveRecursively(true);
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
	}
	
	/// <summary>
	/// With enforce set, the popup deactivates at once. Otherwise the close animation runs. The
	/// escape listener is removed in both cases.
	/// </summary>
	public void Hide(bool enforce)
	{
		if (enforce)
		{
			AnimationOutFinished();
		}
		else
		{
			uiAnimationCtrl.Hide(false);
		}
		
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
	}
	
	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void EnableButtons()
	{
		buttonOk.isEnabled = true;
	}
	
	public void DisableButtons()
	{
		buttonOk.isEnabled = false;
	}
	
	public void KeyEscapeClicked()
	{

	}
	
	void ButtonOnClicked(GameObject button)
	{
		if (button == buttonOk.gameObject)
		{
			// Adds 100 gold and saves the new total, then refreshes the shared money display
			// before closing. For example, 250 gold becomes 350.
			GameDataSave.AddGold(100);
			GameDataSave.SaveGold(GameDataSave.Gold);
			UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
			Hide(false);
		}
	}
}
