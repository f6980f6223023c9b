/*
 * Settings panel with switches for music, sound effects and notifications, plus credits and back
 * buttons. All five buttons send clicks to one handler, which tells them apart by their
 * GameObject. Show activates the panel, enables the buttons, redraws the switches from the
 * GameDataSave flags, pushes an escape-key listener and starts the show animation. Hide disables
 * the buttons, pops that same listener and starts the hide animation. Deactivating the object is
 * left to AnimationOutFinished.
 */
using UnityEngine;

public class UI_Setting : MonoInstance<UI_Setting>, UIBase
{
	public UI_AnimationCtrl uiAnimationCtrl;
	
	public UIButton buttonMusic;
	public UISprite spriteMusic;
	public UIButton buttonSound;
	public UISprite spriteSound;
	public UIButton buttonNotification;
	public UISprite spriteNotification;
	public UIButton buttonCredits;
	public UIButton buttonBack;
	
	/// <summary>
	/// Makes the scale reset to one happen only on the first Show.
	/// </summary>
	private bool hasSetScale = false;
	
	void Start () {
		UIEventListener.Get(buttonMusic.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonSound.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonNotification.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonCredits.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show( object param )
	{
		if(!hasSetScale) {
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		gameObject.SetActiveRecursively(true);
		EnableButtons();
		UpdateState();
		// Escape is routed to this panel while it is shown; the matching pop is in Hide.
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		// AnimationOutFinished is handed to the animation controller as its callback. It
		// deactivates the whole panel, which Hide itself never does.
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale,null,AnimationOutFinished);
	}
	
	public void Hide( object param )
	{
		// Buttons are disabled first, so no more clicks reach ButtonOnClicked while the panel
		// animates out.
		DisableButtons();
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Hide();
	}
	
	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	//开关的图片: 打开/关闭
	void SetSwitch( UIButton button, UISprite sprite, bool on )
	{
		// The on/off sprite name is stored as the button's normal sprite and copied to the sprite,
		// so both show the same state.
		button.normalSprite = on ? "BT_daKaiNiu" : "BT_guanBiNiu";
		sprite.spriteName = button.normalSprite;
	}
	
	public void UpdateState()
	{
		// Each switch mirrors its saved flag, which is why every toggle in ButtonOnClicked calls
		// this after flipping a flag.
		SetSwitch(buttonMusic, spriteMusic, GameDataSave.IsMusicOn);
		SetSwitch(buttonSound, spriteSound, GameDataSave.IsSFXOn);
		SetSwitch(buttonNotification, spriteNotification, GameDataSave.IsNotificationOn);
	}
	
	public void EnableButtons()
	{
		buttonMusic.isEnabled = true;
		buttonSound.isEnabled = true;
		buttonNotification.isEnabled = true;
		buttonCredits.isEnabled = true;
		buttonBack.isEnabled = true;
	}
	
	public void DisableButtons()
	{
		buttonMusic.isEnabled = false;
		buttonSound.isEnabled = false;
		buttonNotification.isEnabled = false;
		buttonCredits.isEnabled = false;
		buttonBack.isEnabled = false;
	}
	
	public void KeyEscapeClicked()
	{
		// Escape acts like the back button only while that button's object is active.
		if(buttonBack.gameObject.active) {
			ButtonOnClicked(buttonBack.gameObject);
		}
	}
	
	void ButtonOnClicked( GameObject button )
	{
		// Each branch matches the clicked GameObject against one button's object; an object that
		// matches none is ignored.
		if(button == buttonBack.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			Hide(null);
		}
		else if(button == buttonCredits.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			Hide(null);
			// Credits hides this panel and the main menu, then asks for the credits window with
			// UIWindows.UISetting as its parameter.
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MainMenu_Hide);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Credits_Show,UIWindows.UISetting);
		}
		else if(button == buttonMusic.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			// The order is: flip the saved flag, tell the audio controller the new state, then
			// refresh the sprites.
			GameDataSave.IsMusicOn = !GameDataSave.IsMusicOn;
			if(GameDataSave.IsMusicOn)
				AudioController.GetInstance().TurnOnMusic();
			else
				AudioController.GetInstance().TurnOffMusic();
			UpdateState();
		}
		else if(button == buttonSound.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			GameDataSave.IsSFXOn = !GameDataSave.IsSFXOn;
			if(GameDataSave.IsSFXOn)
				AudioController.GetInstance().TurnOnEffect();
			else
				AudioController.GetInstance().TurnOffEffect();
			UpdateState();
		}
		else if(button == buttonNotification.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			// Notifications change only the saved flag; no audio call follows.
			GameDataSave.IsNotificationOn = !GameDataSave.IsNotificationOn;
			UpdateState();
		}
	}
}
