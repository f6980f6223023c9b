/*
 * Shows a fixed low-spec phone notice with one OK button. OK or the Escape key plays the close
 * sound and runs the hide animation, and AnimationOutFinished, handed to the animation controller,
 * deactivates the window. Show pushes the Escape listener and Hide pops it, so the two must stay
 * paired.
 */
using UnityEngine;

//低配手机警告: 只在第一次进入场景时显示一次
public class UI_Warnning : MonoInstance<UI_Warnning>, UIBase
{
	public UI_AnimationCtrl uiAnimationCtrl;
	
	public UILabel labelWarnning;
	public UIButton buttonOK;
	
	private bool hasSetScale = false;
	
	void Start () {
		UIEventListener.Get(buttonOK.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show( object param )
	{
		// Local scale is reset to one only on the first Show.
		if(!hasSetScale) {
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		gameObject.SetActiveRecursively(true);
		labelWarnning.text = "您的手机配置较低, 游戏以简化模式运行, 部分功能不可用。";
		EnableButtons();
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale,null,AnimationOutFinished);
	}
	
	public void Hide( object param )
	{
		DisableButtons();
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Hide();
	}
	
	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void EnableButtons()
	{
		buttonOK.isEnabled = true;
	}
	
	public void DisableButtons()
	{
		buttonOK.isEnabled = false;
	}
	
	public void KeyEscapeClicked()
	{
		if(buttonOK.gameObject.active) {
			ButtonOnClicked(buttonOK.gameObject);
		}
	}
	
	void ButtonOnClicked( GameObject button )
	{
		if(button == buttonOK.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			Hide(null);
		}
	}
}
