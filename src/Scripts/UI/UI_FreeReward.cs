/*
 * Shows a free-reward popup that pauses game time while open. Its single button grants 1000 gold,
 * counts claims per server day, closes the popup and refreshes the money display.
 */
using UnityEngine;

public class UI_FreeReward : MonoInstance<UI_FreeReward>, UIBase
{
	public UI_AnimationCtrl uiAnimationCtrl;
	
	public UIButton buttonFreeReward;
	private bool hasSetScale = false;
	void Start () {
		UIEventListener.Get(buttonFreeReward.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show( object param )
	{
		GameCtrl.SetTimeScale(0f);
		if(!hasSetScale) {
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		gameObject.SetActiveRecursively(true);
		EnableButtons();
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale,null,AnimationOutFinished);

	}
	
	public void Hide( object param )
	{
		DisableButtons();
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		GameCtrl.RecoverTimeScale();
		uiAnimationCtrl.Hide();
	}
	
	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void EnableButtons()
	{
		buttonFreeReward.enabled = true;
	}
	
	public void DisableButtons()
	{
		buttonFreeReward.enabled = false;
	}
	
	/// <summary>
	/// Registered as the Escape handler but empty, so Escape does nothing while the popup is open.
	/// </summary>
	public void KeyEscapeClicked()
	{
	}

	void ButtonOnClicked( GameObject button )
	{
		if(button == buttonFreeReward.gameObject)
		{
			// The count restarts when the stored day differs from the server day. For example, the
			// first claim on a new day sets it to 1 and a second claim that day makes it 2.
			if(GameDataSave.LastFreeRewardDay != MathfVec.GetServeDayTime()) {
			GameDataSave.LastFreeRewardDay = MathfVec.GetServeDayTime();
			GameDataSave.FreeRewardTimes = 1;
			}else{
				GameDataSave.FreeRewardTimes ++;
			}
			GameDataSave.AddGold(1000);
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			// Hide runs before UpdateMoney, so the money display is refreshed while the popup
			// fades out.
			Hide(null);
			UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		}
	}
}
