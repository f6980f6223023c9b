/*
 * Pause menu shown over gameplay, plus a creator component that finds or builds it on demand and
 * forwards calls to it. Show freezes time, pushes an escape listener, syncs the music and sound
 * toggle sprites with GameDataSave and may queue ads. Hide restores the time scale, removes the
 * listener and starts the out animation, whose end callback deactivates the panel. Clicks either
 * toggle audio settings in place or send messages through UI_Manage, which also handles closing.
 * The creator reaches the panel through the MonoInstance singleton and checks it for null before
 * forwarding.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UI_Pause : MonoInstance<UI_Pause>,UIBase{
	//动画控制
	public UI_AnimationCtrl uiAnimationCtrl;
	
	//继续游戏按钮
	public UIButton buttonBack;
	//成就按钮
	public UIButton buttonAchevement;
	//主菜单按钮
	public UIButton buttonMainMenu;
	//人物
	public UIButton buttonCharacters;
	//音乐按钮
	public UIButton buttonMusic;
	public UISprite spriteMusic;
	//音效按钮
	public UISprite spriteSound;
	public UIButton buttonSound;
	
	//呼叫来源
	private UIWindows whichCallMe;
	
	//成就提示
	public GameObject AchievementPoint;
	
	//是否第一次设置缩放
	private bool hasSetScale;
	//当前按钮是否可用
	private bool buttonEnable=true;
	void Start () {
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonAchevement.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonMainMenu.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonCharacters.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonMusic.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonSound.gameObject).onClick = ButtonOnClicked;
	}
	
	//每帧检测
	private void Update()
	{
		if (!buttonEnable) {
			return;
		}
	}
	
	public  void Show(object param){
		//停顿
		GameCtrl.SetTimeScale(0);
		
		// localScale is reset to one only on the first Show.
		if(!hasSetScale)
		{
			transform.localScale=Vector3.one;
			hasSetScale=true;
		}
		
		
		//激活
		gameObject.SetActiveRecursively(true);
		
		// A null param keeps the previous caller value.
		if (param!=null) {
			whichCallMe=(UIWindows)param;
		}
		//开启按钮
		EnableButtons();
		//updataState
		UpdateState();
		
		//加入androidBack列表
		UI_Manage.GetInstance().PushInputEscapeLisener(new UI_Manage.InputEscapeLisener(KeyEscapeClicked));
		// No in-finished callback is given; the out callback deactivates the panel after Hide.
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale,null,new UI_AnimationCtrl.AnimationOutFinishListener(AnimationOutFinished));
		AndroidUnityInteract.showFeatureView(AndroidUnityInteract.FeatureViewPosType.MIDDLE);
		// The full-screen ad is queued only once the tutorial has been played and
		// GetShowFullScreenLastTimeDuration reports at least 60.
		if (GameDataSave.HasPlayedTutorial && AndroidUnityInteract.GetShowFullScreenLastTimeDuration() >=60){
			StartCoroutine(WaitingToShowAds());	
		}

		if (!AMenu.off_ctr) {
			AMenu.mInstance.showInterstitial(4,0);
		}
	}
	
	private IEnumerator WaitingToShowAds() {
		// Uses realtimeSinceStartup because the time scale is 0 while paused, and a delay based on
		// scaled time would not advance.
		float lastTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - lastTime < 0.1f) {
			yield return null;	
		}
		
		AndroidUnityInteract.showFullScreenSmall();
	}
	
	//是否正在显示
	public bool IsShowing() {
		// Stays true during the out animation until AnimationOutFinished deactivates the object.
		return gameObject.active;
	}

	public void Hide(object param){
		//关闭按钮
		DisableButtons();
		// Pairs with the SetTimeScale(0) in Show.
		GameCtrl.RecoverTimeScale();
		
		//从androidBack列表移除
		UI_Manage.GetInstance().PopInputEscapeLisener(new UI_Manage.InputEscapeLisener(KeyEscapeClicked));
		
		AndroidUnityInteract.hideFeatureView();

		uiAnimationCtrl.Hide();
	}
	
	
	//动画播放完之后
	public void AnimationOutFinished(){
		//未激活
		gameObject.SetActiveRecursively(false);
	}
	
	//更新状态
	public void UpdateState()
	{
		//音乐
		if (GameDataSave.IsMusicOn) {
			// Sets both the button's normal sprite and the visible sprite, so each toggle shows
			// the saved state.
			buttonMusic.normalSprite="BT_daKaiNiu";
			spriteMusic.spriteName="BT_daKaiNiu";
		}
		else
		{
			buttonMusic.normalSprite="BT_guanBiNiu";
			spriteMusic.spriteName="BT_guanBiNiu";
		}
		//音效
		if (GameDataSave.IsSFXOn) {
			buttonSound.normalSprite="BT_daKaiNiu";
			spriteSound.spriteName="BT_daKaiNiu";
		}
		else
		{
			buttonSound.normalSprite="BT_guanBiNiu";
			spriteSound.spriteName="BT_guanBiNiu";
		}
		
		//成就按钮有提示
		if (buttonAchevement.gameObject.active) {
			AchievementPoint.SetActiveRecursively(AchievementLoader.GetCanReward());
		}
	}
	
	//开启按钮
	public void EnableButtons()
	{
		// The achievement button's state is not changed here or in DisableButtons.
		buttonEnable=true;
		buttonBack.isEnabled=true;
		buttonMainMenu.isEnabled=true;
		buttonCharacters.isEnabled=true;
		buttonMusic.isEnabled=true;
		buttonSound.isEnabled=true;
	}
	
	//关闭按钮
	public void DisableButtons()
	{
		buttonEnable=false;
		buttonBack.isEnabled=false;
		buttonMainMenu.isEnabled=false;
		buttonCharacters.isEnabled=false;
		buttonMusic.isEnabled=false;
		buttonSound.isEnabled=false;
	}
	
	//Android返回键按下
	public void KeyEscapeClicked(){
		//按一次返回键
		{
			
			//如果存在全屏广告则关闭广告
			if (buttonBack.gameObject.active) 
			{
				if (AndroidUnityInteract.isFullScreenSmallShowing()) {
					AndroidUnityInteract.hideFullScreenSmall();
				}
				else {
					ButtonOnClicked(buttonBack.gameObject);
				}
			}
		}
	}
	
	//响应按钮点击
	void ButtonOnClicked(GameObject button){
		//关闭
		if (button==buttonBack.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close,1f);
			// Closing goes through UI_Manage rather than calling Hide directly.
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Pause_Hide,null);
		}
		//成就
		else if (button==buttonAchevement.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal,1f);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Achievement_Show,UIWindows.Pause);
		}
		//回主菜单
		else if (button==buttonMainMenu.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal,1f);
			
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Pause_Hide,null);
			
			//恢复时间
			GameCtrl.SetTimeScale(1);
			// Very low-end phones return to the Bar scene, and all others return to NoviceVillage.
			if(GameSystemSetting.IsVeryBadPhone()){
				GameCtrl.GetInstance().Quit(GameScenes.Bar,SceneState.ForUI);
			}
			else{
				GameCtrl.GetInstance().Quit(GameScenes.NoviceVillage,SceneState.ForUI);
			}
		}
		//人物
		else if (button==buttonCharacters.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal,1f);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Character_Show,null);
		}
		//音乐
		else if (button==buttonMusic.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal,1f);
			// Flips the saved flag, switches the audio controller to match and refreshes the
			// sprites.
			if (GameDataSave.IsMusicOn) {
				GameDataSave.IsMusicOn=false;
				AudioController.GetInstance().TurnOffMusic();
				UpdateState();
			}
			else {
				GameDataSave.IsMusicOn=true;
				AudioController.GetInstance().TurnOnMusic();
				UpdateState();
			}
		}
		//音效
		else if (button==buttonSound.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal,1f);
			if (GameDataSave.IsSFXOn) {
				GameDataSave.IsSFXOn=false;
				AudioController.GetInstance().TurnOffEffect();
				UpdateState();
			}
			else {
				GameDataSave.IsSFXOn=true;
				AudioController.GetInstance().TurnOnEffect();
				UpdateState();
			}
		}
	}
}




//-----------------------------------------------------creator---------------------------------------
public class UI_Pause_Creator : MonoBehaviour,UIBase{
	public UICreator creator=new UICreator();
	
	/// <summary>
	/// Child name searched for in Init, and the name appended to UIPrefab/ when the panel has to be
	/// created.
	/// </summary>
	private string prefabName="UI_Pause";
	
	//预先加载Instance，开启挂起
	//为UI_Manage_In_Game_Loading_New服务
	private static System.Object _lock = new System.Object();
	public void Init(){
		// Activates the creator, then, if no instance exists yet, adopts the first child with the
		// prefab's name as the singleton, or otherwise asks creator to build it from
		// UIPrefab/UI_Pause.
		lock (_lock) {
			gameObject.active=true;
			if (MonoInstance<UI_Pause>.instance==null) 
			{
				//子物体中查找
				int childCount=transform.childCount;
				bool childFound=false;
				for (int i = 0; i < childCount; i++) 
				{
					if (transform.GetChild(i).name.Equals(prefabName)) 
					{
						childFound=true;
						MonoInstance<UI_Pause>.instance=transform.GetChild(i).GetComponent<UI_Pause>();
						break;
					}
				}
				
				//自己生成
				if (!childFound) 
				{
					creator.createUI(transform,"UIPrefab/"+prefabName);
				}
			}
		}
	}
	
	public void Show(object param){
		// Init runs first so that an instance exists before Show is forwarded.
		Init();
		MonoInstance<UI_Pause>.instance.Show(param);
	}
	
	public bool IsShowing() {
		return MonoInstance<UI_Pause>.instance!=null&&MonoInstance<UI_Pause>.instance.IsShowing();
	}

	public void Hide(object param){
		if (MonoInstance<UI_Pause>.instance!=null) {
			MonoInstance<UI_Pause>.instance.Hide(param);
		}
		// When the creator is set to destroy the UI, the panel is deactivated at once instead of
		// waiting for the out animation, and then destroyed.
		if (creator.willDestroy) 
		{
			if (MonoInstance<UI_Pause>.instance!=null) {
				MonoInstance<UI_Pause>.instance.AnimationOutFinished();
			}
			
			creator.destroyUI();
		}
		//用来转移到RootScene
		gameObject.active=true;
	}
	
	//开启按钮
	public void EnableButtons()
	{
		// Each wrapper forwards only when an instance exists, so calls made before the first Show
		// do nothing.
		if (MonoInstance<UI_Pause>.instance!=null) {
			MonoInstance<UI_Pause>.instance.EnableButtons();
		}
	}
	
	//关闭按钮
	public void DisableButtons()
	{
		if (MonoInstance<UI_Pause>.instance!=null) {
			MonoInstance<UI_Pause>.instance.DisableButtons();
		}
	}
	
	//更新状态
	public void UpdateState()
	{
		if (MonoInstance<UI_Pause>.instance!=null) {
			MonoInstance<UI_Pause>.instance.UpdateState();
		}
	}
}
