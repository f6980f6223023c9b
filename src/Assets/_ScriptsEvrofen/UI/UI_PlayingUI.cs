/*
 * Runs the in-game heads-up layer. Start wires button events through UIEventListener. Presses and
 * clicks either set flags on the static InputPool for gameplay code to read, or send UI_Manage
 * messages that open other windows, with PlayingUI as the window to return to. Show rebuilds the
 * layer from game state (horse, gun, scene, mission, tutorial progress) and registers joystick,
 * escape and minimap callbacks on the shared uiCommon; Hide removes them again. The buttonEnable
 * flag, set by EnableButtons and DisableButtons, gates the Update check that keeps horse sprint
 * driving the joystick. SetTutorialStep is a separate entry point that reveals the layer piece by
 * piece per tutorial step instead of going through Show.
 */
using UnityEngine;

/// <summary>
/// Show(object) and Hide(object) satisfy UIBase; neither reads its param argument.
/// </summary>
public class UI_PlayingUI : MonoInstance<UI_PlayingUI>,UIBase {
	
	public UI_AnimationCtrl uiAnimationCtrl;
	public UIButton buttonPause;
	public UIButton buttonShoot;
	public UISprite spriteShoot;
	public UIButton buttonHorse;
	public UIButton buttonHorseSprint;
	public UIButton buttonBulletsReload;
	public UIButton buttonFollow;
	public UIButton buttonStore;
	public UIButton buttonMission;
	/// <summary>
	/// Pulsing tween on the mission button; OpenButtonMissionScale and CloseButtonMissionScale
	/// switch it on and off depending on whether a daily mission reward can be claimed.
	/// </summary>
	public TweenScale buttonMissionScale;
	
	public UI_PlayingUI_Headshoot uiHeadshoot;
	public UI_PlayingUI_AimedTarget uiAimedTarget;
	public UI_PlayingUI_WeaponCtrl uiWeaponCtrl;
	public UI_PlayingUI_BulletCtrl uiBulletCtrl;
	public UI_PlayingUI_BloodAdd uiBloodAddCtrl;
	public UI_PlayingUI_MissionDescribe uiMissionDescribe;
	public UIFollowing uiFollow;
	public UI_TimeLeft uiMissionTimeLeft;
	
	
	/// <summary>
	/// Root of the sprint controls, switched as a whole by SetHorseSprintEnable.
	/// </summary>
	public GameObject objectHorseSprint;
	/// <summary>
	/// Parent of the shoot and reload buttons; CheckShootAndReloadButton hides the whole group when
	/// no attack is possible.
	/// </summary>
	public GameObject ObjectShootAndReload;
	/// <summary>
	/// Sprint meter; SetCurrentHorseSprint writes straight into its fillAmount, so callers pass a 0
	/// to 1 fraction.
	/// </summary>
	public UISprite horseSprint;
	public GameObject AimCenterUI;
	/// <summary>
	/// Makes the localScale reset to one happen once, in whichever of Show or SetTutorialStep runs
	/// first.
	/// </summary>
	bool hasSetScale = false;
	
	void Start(){
		// The shoot button gets both handlers: onPress keeps InputPool.buttonShootPressing in step
		// with the finger, and onClick sets the one-shot buttonShootClicked.
		UIEventListener.Get(buttonPause.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonShoot.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonShoot.gameObject).onPress = ButtonOnPressing;
		
		UIEventListener.Get(buttonHorseSprint.gameObject).onPress = ButtonOnPressing;
		UIEventListener.Get(buttonHorse.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonBulletsReload.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonFollow.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonStore.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonMission.gameObject).onClick = ButtonOnClicked;
	}
	
	/// <summary>
	/// Cleared by DisableButtons and set by EnableButtons; while false, Update does nothing.
	/// </summary>
	bool buttonEnable = true;
	void Update(){				
		
		if (!buttonEnable)
			return;
		
		// While sprint is held and the joystick is not marked as touched, this feeds a full-up
		// (0,1) hold. On_JoystickHolding sets IsTouchingRock back to true, so it fires once each
		// time something clears that flag during a sprint, not every frame.
		if (InputPool.buttonHorseSprint && buttonHorseSprint.gameObject.active && !InputPool.IsTouchingRock)
		{
			On_JoystickHolding (new Vector2 (0, 1.0f), new Vector2 (0, 1.0f));
		}
	}
	
	public void Show(object param){
		// Same one-time scale reset as SetTutorialStep; the shared flag stops the other path from
		// repeating it.
		if (!hasSetScale)
		{
			this.transform.localScale = Vector3.one;	
			hasSetScale = true;
		}
		
		// Activating the whole hierarchy first means every child starts visible; the checks below
		// then switch off whatever the current state rules out.
		gameObject.SetActiveRecursively(true);
		
		ScaleObjectForTutorial.active = true;
		//HORSE SPRINT
		uiAimedTarget.Hide ();
		// Can only hide the horse button; it relies on the recursive activation above to bring it
		// back.
		CheckOnHorseEnable();
		
		SetHorseSprintEnable(GameCtrl.GetInstance().GetIsOnHorse());
		
		// Must come after the activation because CheckShootAndReloadButton returns early when this
		// object is inactive.
		CheckShootAndReloadButton();

		EnableAimCenterUI(GameCtrl.GetInstance().GetIsHoldingGun());
		
		//BULLTS and GOLD and WEAPONS
		uiWeaponCtrl.Show(this);
		SetUIFollowActive(false);
		uiBulletCtrl.Show();
		uiBloodAddCtrl.Show(this);
		
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);

		uiMissionTimeLeft.Hide();
		
		// Runs while the mission button is still active from the activation above;
		// CheckPhonePermance may hide that button afterwards.
		CheckButtonMissionScale();
		UpdateMissionDescribeState();
		ShowMiniMap();
		ShowUICommon();
		
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		// Minimap clicks are routed to CommonButtonClicked, which handles the MiniMapPack case.
		UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.SetMiniMapLisener(CommonButtonClicked);
		
		uiHeadshoot.Hide();
		EnableButtons();
		CheckPhonePermance();
		// AnimationOutFinished is passed as the callback; whenever the animation controller
		// invokes it, this whole hierarchy is deactivated.
		uiAnimationCtrl.Show(UIAnimationType.Alpha, null, AnimationOutFinished);

		// The banner call is skipped whenever AMenu.ads_ctr is true.
		if (!AMenu.ads_ctr) {
			AMenu.mInstance.showBanner(1, 1);
		}
	}
	
	/// <summary>
	/// Shows four shared uiCommon panels. Joystick start, hold and end go to the three On_Joystick
	/// handlers, and the coin/gem and blood panels report clicks to CommonButtonClicked. Hide hides
	/// the same four types.
	/// </summary>
	public void ShowUICommon(){
		UI_Manage.GetInstance().uiCommon.Show(UICommonType.MyJoystick,null);
		UI_Manage.GetInstance().uiCommon.uiJoystick.SetJoystickStart(On_JoystickMoveStart);
		UI_Manage.GetInstance().uiCommon.uiJoystick.SetJoystickHolding(On_JoystickHolding);
		UI_Manage.GetInstance().uiCommon.uiJoystick.SetJoystickEnd(On_JoystickMoveEnd);
		UI_Manage.GetInstance().uiCommon.Show(UICommonType.UICamerRotate,null);
		UI_Manage.GetInstance().uiCommon.Show(UICommonType.Coin_Gem, CommonButtonClicked);
		UI_Manage.GetInstance().uiCommon.Show(UICommonType.Blood, CommonButtonClicked);
		
		
	}
	
	
	public void ShowMiniMap(){
		MiniMapCtrl.Instance.Show(MiniMapState.MiniMapWithHints);
	}
	
	
	/// <summary>
	/// Deactivates only the root object, then hides the minimap and the uiCommon panels that
	/// ShowUICommon opened and removes the escape listener Show registered.
	/// </summary>
	public void Hide(object param)
	{	
		gameObject.active = false;
		MiniMapCtrl.Instance.Hide();

		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.UICamerRotate);
		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Coin_Gem);
		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Blood);
		UI_Manage.GetInstance().uiCommon.Hide(UICommonType.MyJoystick);
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Hide(false);

		// The banner is hidden only when AMenu.off_ctr is false.
		if (!AMenu.off_ctr) {
			AMenu.mInstance.hideBanner();
		}
	}

	public void AnimationOutFinished(){
		gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Turns every HUD button on, along with the child controllers and the shared uiCommon buttons.
	/// </summary>
	public void EnableButtons(){
		buttonEnable = true;
		
		buttonPause.isEnabled = true;
		buttonShoot.isEnabled = true;
		
		buttonHorse.isEnabled = true;
		buttonHorseSprint.isEnabled = true;
		buttonBulletsReload.isEnabled = true;
		
		buttonFollow.isEnabled = true;
		buttonStore.isEnabled = true;
		buttonMission.isEnabled = true;
		
		uiMissionDescribe.EnableButtons();
		
		UI_Manage.GetInstance().uiCommon.EnableButtons();
		uiBulletCtrl.EnableButtons();
		uiBloodAddCtrl.EnableButtons();
		uiWeaponCtrl.EnableButtons();
	}
	
	/// <summary>
	/// Turns off this layer's buttons and its child controllers, but leaves uiCommon's buttons as
	/// they are. Tutorial steps that need those changed call uiCommon or the minimap controller
	/// themselves.
	/// </summary>
	public void DisableButtons(){
		buttonEnable = false;
		
		buttonPause.isEnabled = false;
		buttonShoot.isEnabled = false;
		
		buttonHorse.isEnabled = false;
		buttonHorseSprint.isEnabled = false;
		buttonBulletsReload.isEnabled = false;

		buttonFollow.isEnabled = false;
		buttonStore.isEnabled = false;
		buttonMission.isEnabled = false;
		
		uiMissionDescribe.DisableButtons();
		
		
		uiBulletCtrl.DisableButtons();
		uiBloodAddCtrl.DisableButtons();
		uiWeaponCtrl.DisableButtons();
	}
	
	/// <summary>
	/// Escape acts as the pause button only while that button is visible. It goes through
	/// ButtonOnClicked, so the 0.1 second debounce applies to it as well.
	/// </summary>
	public void KeyEscapeClicked(){
		if (buttonPause.gameObject.active)
			ButtonOnClicked(buttonPause.gameObject);
	}
	
	
	/// <summary>
	/// Handles press and release for the buttons registered with onPress in Start.
	/// </summary>
	public void ButtonOnPressing(GameObject button, bool press)
	{
		if (button == buttonShoot.gameObject)
		{
			InputPool.buttonShootPressing = press;
		}
		else if (button == buttonHorseSprint.gameObject)
		{
			// Set before the branches below, so on release On_JoystickMoveEnd already sees sprint
			// as off and takes its full-stop path.
			InputPool.buttonHorseSprint = press;
			//HORSE SPRINT
			if (press)
			{
				AudioController.GetInstance().PlaySound(AudioName.horse_pat, 1.0f);
				// Injects the forward hold only when the player has not started a joystick touch
				// of their own; a live touch keeps steering.
				if( !InputPool.IsTouchRockBegin )
					On_JoystickHolding (new Vector2 (0, 1.0f), new Vector2 (0, 1.0f));
			}
			else
			{
				// On release the sprint's joystick motion is ended only if the player is not
				// touching the joystick; otherwise the joystick's own end event finishes the
				// movement.
				if( !InputPool.IsTouchRockBegin )
				{
					On_JoystickMoveEnd (new Vector2 (0, 1.0f), new Vector2 (0, 1.0f));
					if (!AMenu.off_ctr) {
						AMenu.mInstance.showInterstitial(12, 0);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Shared by ButtonOnClicked and CommonButtonClicked, so the debounce spans both. It starts at
	/// -1 so the first click always passes. For example, clicks at 5.00 s and 5.05 s differ by 0.05
	/// &lt; 0.1, so the second is dropped. realtimeSinceStartup keeps running while timeScale is
	/// zero.
	/// </summary>
	float LastButtonClickedTime = -1;
	private void ButtonOnClicked(GameObject button)
	{
		if (Time.realtimeSinceStartup - LastButtonClickedTime < 0.1f)
			return;
		
		LastButtonClickedTime = Time.realtimeSinceStartup;
		
		if (button == buttonShoot.gameObject)
		{
			//	SHOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOOT!
			InputPool.buttonShootClicked = true;
		}
		else if (button == buttonMission.gameObject)
		{
			//MISSION
			CloseButtonMissionScale();
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
			// The mission button's pulse is stopped first so the button returns to scale one
			// before the replay-mission window opens.
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_ReplayMission_Show,UIWindows.PlayingUI);
		}
		else if (button == buttonHorse.gameObject)
		{
			// Gameplay code reads this flag. During an unfinished tutorial the click is also sent
			// to the game controller's state machine as ClickedRideHorse.
			InputPool.buttonOnHorse = true;
			// CLICKED RIDE HORSE
			if (!GameDataSave.HasPlayedTutorial && GameCtrl.GetInstance() != null)
				  MessageDispatcher.Instance.DispatchMsg(-1,GameCtrl.GetInstance().gameCtrlEntity.ID(),FSMMessageType.ClickedRideHorse);
		}
		else if (button == buttonHorseSprint.gameObject)
		{
			InputPool.buttonHorseSprint = true;
		}
		else if (button == buttonBulletsReload.gameObject)
		{
			InputPool.buttonBulletsReload = true;
		}
		else if (button == buttonPause.gameObject)
		{
			//PAUSE
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Pause_Show,UIWindows.PlayingUI);
		}
		else if (button == buttonStore.gameObject)
		{	
			// On a phone flagged as very bad, the store only shows the NotSupport hint and returns
			// before any music change or window opens.
			if (GameSystemSetting.IsVeryBadPhone())
			{
				UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
				return;
			}
			
			
			// Environment music is replaced by the main music before the shop window opens.
			AudioController.GetInstance().ClearMusic(AudioName.env);
			AudioController.GetInstance().PlaySound(AudioName.music_main, 1.0f);
			//STORE
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, new ShopParam(ShopWindow.Clothes, UIWindows.PlayingUI, null));

			// In an unfinished tutorial, the first store click advances the tutorial state
			// machine; after the store part is done, a click only hides the tutorial words for
			// now.
			if (!GameDataSave.HasPlayedTutorial && GameCtrl.GetInstance() != null)
			{
				if (!GameDataSave.TutorialStoreFinshed)
					MessageDispatcher.Instance.DispatchMsg(-1,GameCtrl.GetInstance().gameCtrlEntity.ID(),FSMMessageType.ClickedButtonStore);
				else
					UI_Manage.GetInstance().uiCommon.uiTutorial.HideAllWordsTemp();
			}
			
			
		}
		else if (button == buttonFollow.gameObject)
		{

	
			//INTERACTIVE OBJECT
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
			// The action depends on the collider that uiFollow was last targeted at through
			// SetUIFollowTarget. Mission senders require extraCollider to be a
			// ColliderMissionParam, or the cast throws. DestinationArrive and DropItem play only
			// the click sound. Each scene collider quits to its scene in ForFighting state, and
			// NearAnimal and NearNpc both send Mission_ClickAnimalButton to the mission entity.
			ColliderType collideType = uiFollow.colliderParam.collideType;
			switch (collideType)
			{ 
				case ColliderType.MissionMainSender:
				case ColliderType.MissionBranchSender:
				
				ColliderMissionParam colliderMissionParam = (ColliderMissionParam)uiFollow.colliderParam.extraCollider;
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,new UIMissionRelatePara(
					MissionRelateWindows.MissionAccept,UIWindows.PlayingUI, colliderMissionParam.missionType,colliderMissionParam.missionID));
					
					break;
				case ColliderType.DestinationArrive:
					break;
				case ColliderType.DropItem:
					break;
				case ColliderType.ShootingPractice:
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_ShootPractice_Show, new UISpPara(ShootPracticeWindows.Ready2Enter,UIWindows.PlayingUI) );
					break;	
				case ColliderType.QuickDraw:
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_QuickDraw_Show, new UIQrPara(QuickDrawWindows.Ready2Enter,UIWindows.PlayingUI) );
					break;
				case ColliderType.HorseRide:
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_HorseRide_Show, new UIHrPara(HorseRideWindows.Ready2Enter,UIWindows.PlayingUI) );
					break;
				case ColliderType.Dart:
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Dart_Show, new UIDartPara(DartWindows.Ready2Enter,UIWindows.PlayingUI) );
					break;
				case ColliderType.TwentyOne:
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_TwentyOne_Show, new UIToPara(TwentyOneWindows.Ready2Enter,UIWindows.PlayingUI) );
					break;
				case ColliderType.SceneInOut_Bar:
					GameCtrl.GetInstance().Quit(GameScenes.Bar,SceneState.ForFighting);
					break;
				case ColliderType.SceneInOut_Cell:
					GameCtrl.GetInstance().Quit(GameScenes.Cell,SceneState.ForFighting);
					break;
				case ColliderType.SceneInOut_Canyon:
					GameCtrl.GetInstance().Quit(GameScenes.Canyon,SceneState.ForFighting);
					break;
				case ColliderType.SceneInOut_Cemetery:
					GameCtrl.GetInstance().Quit(GameScenes.Cemetery,SceneState.ForFighting);
					break;
				case ColliderType.SceneInOut_Forest:
					GameCtrl.GetInstance().Quit(GameScenes.Forest,SceneState.ForFighting);
					break;
				case ColliderType.SceneInOut_Mine:
					GameCtrl.GetInstance().Quit(GameScenes.Mine,SceneState.ForFighting);
					break;
				case ColliderType.SceneInOut_NoviceVillage:
					GameCtrl.GetInstance().Quit(GameScenes.NoviceVillage,SceneState.ForFighting);
					break;
				case ColliderType.NearAnimal:
				case ColliderType.NearNpc:
					MessageDispatcher.Instance.DispatchMsg(-1,GameCtrl.GetInstance().m_MissionEntity.ID(),FSMMessageType.Mission_ClickAnimalButton);
					break;
			}
		}
	}
	
	/// <summary>
	/// Handles clicks from uiCommon panels, using the same debounce timestamp as ButtonOnClicked.
	/// </summary>
	public void CommonButtonClicked(UICommonButtons button)
	{
		if (Time.realtimeSinceStartup - LastButtonClickedTime < 0.1f)
			return;
		
		LastButtonClickedTime = Time.realtimeSinceStartup;
		
		switch (button)
		{//UICommonButtons
			// Gem and gold buttons open the store with the matching price type; PlayingUI is
			// passed as the window to return to.
			case UICommonButtons.GemAdd :
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gem, UIWindows.PlayingUI));
				break;
			case UICommonButtons.GoldAdd :
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gold, UIWindows.PlayingUI));
				break;
			case UICommonButtons.BloodAdd :
				// Same very-bad-phone gate as the store button; returning here has the same effect
				// as break, since nothing follows the switch.
				if (GameSystemSetting.IsVeryBadPhone())
				{
					UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
					return;
				}
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, new ShopParam(ShopWindow.Supplies, UIWindows.PlayingUI, null));
				
				
				break;
			case UICommonButtons.MiniMapPack :

				// As with the store button, music is switched, then the map opens, then the
				// tutorial is advanced or its words hidden, depending on TutorialMapFinshed.
				AudioController.GetInstance().ClearMusic(AudioName.env);
				AudioController.GetInstance().PlaySound(AudioName.music_main, 1.0f);

				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Show,UIWindows.PlayingUI);

				if (!GameDataSave.HasPlayedTutorial && GameCtrl.GetInstance() != null)
				{
					if (!GameDataSave.TutorialMapFinshed)
						MessageDispatcher.Instance.DispatchMsg(-1,GameCtrl.GetInstance().gameCtrlEntity.ID(),FSMMessageType.ClickedButtonMap);
					else
						UI_Manage.GetInstance().uiCommon.uiTutorial.HideAllWordsTemp();
				}
				break;
		}
	}
	
	/// <summary>
	/// The tutorial words are hidden before the phone check, so they are hidden even when the shop
	/// then refuses to open.
	/// </summary>
	public void ButtonWeaponClicked(){

		if (!GameDataSave.HasPlayedTutorial && GameCtrl.GetInstance() != null && GameDataSave.TutorialStoreFinshed)
		{
			UI_Manage.GetInstance().uiCommon.uiTutorial.HideAllWordsTemp();
		}
	
		if (GameSystemSetting.IsVeryBadPhone())
		{
			UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
			return;
		}
		
		UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, new ShopParam(ShopWindow.Weapon, UIWindows.PlayingUI, null));
	}
	
	
	//MYJOYSTICK
	public void On_JoystickMoveStart(Vector2 preJoystickPos ,Vector2 joystickPos) 
	{
		// Previous and current positions both start at the touch point, so the first frame carries
		// no movement delta.
		InputPool.IsTouchRockBegin = true;
		InputPool.IsTouchingRock = true;
		InputPool.RockPreTouchingPos = joystickPos;
		InputPool.RockTouchingPos = joystickPos;
	}
	
	/// <summary>
	/// Called both by the joystick and by the sprint code with (0,1) for both positions.
	/// </summary>
	public void On_JoystickHolding(Vector2 preJoystickPos,Vector2 joystickPos) 
	{
		InputPool.IsTouchingRock = true;
		InputPool.RockPreTouchingPos = preJoystickPos;
		InputPool.RockTouchingPos = joystickPos;
	}
	
	public void On_JoystickMoveEnd(Vector2 preJoystickPos,Vector2 joystickPos) 
	{

 		// If sprint is still held when the finger lifts, IsTouchingRock stays true and both
 		// positions snap to (0,1), so sprint keeps moving the character. IsTouchRockBegin is
 		// cleared, so a later sprint release will end the motion.
 		if (InputPool.buttonHorseSprint)
		{
			InputPool.IsTouchRockBegin = false;
			InputPool.RockPreTouchingPos = new Vector2(0, 1.0f);
			InputPool.RockTouchingPos = new Vector2(0, 1.0f);
			return;
		}
		
		InputPool.IsTouchRockBegin = false;
		InputPool.IsTouchingRock = false;

		// Set only on a real stop; consumers of InputPool read it as the end of joystick movement.
		InputPool.isTouchRockEnd = true;

		InputPool.RockPreTouchingPos = preJoystickPos;
		InputPool.RockTouchingPos = joystickPos;
	}
	
	
	/// <summary>
	/// The three forwarders below reach child controllers only while the HUD is active, and each
	/// also makes sure ScaleObjectForTutorial is on.
	/// </summary>
	public void UpdateGunBullets(int firstNum, int secondNum){
		
		if (this.gameObject.active)
		{ 
			ScaleObjectForTutorial.active = true;
			uiBulletCtrl.UpdateGunBullets(firstNum, secondNum);
		}
	}

	public void CheckBloodHints()
	{
		if (this.gameObject.active)
		{
			ScaleObjectForTutorial.active = true;
			uiBloodAddCtrl.CheckBloodHints();
		}
	}

	public void CheckBuyBulletHints(int ID)
	{
		if (this.gameObject.active)
		{
			ScaleObjectForTutorial.active = true;
			uiBulletCtrl.CheckBuyBulletHints(ID);
		}
	}
	
	public void SetHorseSprintEnable(bool enable)
	{
		objectHorseSprint.SetActiveRecursively(enable);
	}

	public void CheckPhonePermance()
	{
		if (GameSystemSetting.IsVeryBadPhone())
		{
			buttonMission.gameObject.SetActiveRecursively(false);
		}
	}

	public void CheckOnHorseEnable(){
		if (GameSceneCtrl.GetCurrentScene() == GameScenes.Bar || GameSystemSetting.IsVeryBadPhone())
		{
			buttonHorse.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Sets up the attack buttons for the current state. Until the store tutorial is finished it
	/// changes nothing and leaves the buttons to SetTutorialStep.
	/// </summary>
	public void CheckShootAndReloadButton()
	{
		if (!this.gameObject.active)
			return;
		//HORSE SET STATE
		if (!GameDataSave.TutorialStoreFinshed)
			return;
		ScaleObjectForTutorial.active = true;

		// Everything is first restored: the group is shown with the default attack sprite. The
		// branches below only hide things or change the sprite, so anything hidden on an earlier
		// call comes back here.
		ObjectShootAndReload.SetActiveRecursively(true);
		
		buttonShoot.normalSprite = "BT_gongJi";
		spriteShoot.spriteName = "BT_gongJi";
		
		// In the Bar, attacks are off unless the phone is very bad. buttonShootPressing is cleared
		// so a press made before the button disappeared does not keep firing.
		if (GameSceneCtrl.GetCurrentScene() == GameScenes.Bar && !GameSystemSetting.IsVeryBadPhone())
		{
			//CANNOT SHOOT
			ObjectShootAndReload.SetActiveRecursively(false);
			
			InputPool.buttonShootPressing = false;
			return;
		}
		
		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		// On horseback, a gun whose bullets are available keeps the shoot button, and reload stays
		// only if a reload is possible. Any other case hides the whole group and clears the shoot
		// press.
		if (GameCtrl.GetInstance().GetIsOnHorse())
		{
			//ANIMAL SHOOT
			if (data.isUsingGun)
			{
				if (GameCtrl.GetInstance().myPlayer.HasBulletsGunType())
				{
					//PLAYER SHOOT
					if(!GameCtrl.GetInstance().myPlayer.CanReloadBullets())
						buttonBulletsReload.gameObject.SetActiveRecursively(false);
				}
				else
				{
					ObjectShootAndReload.SetActiveRecursively(false);
					InputPool.buttonShootPressing = false;
				}
			}
			else
			{
				ObjectShootAndReload.SetActiveRecursively(false);
				InputPool.buttonShootPressing = false;
			}
		}
		else
		{
			//PLAYER
			if (data.isUsingGun)
			{
				//PLAYER SHOOT
				if (GameCtrl.GetInstance().myPlayer.HasBulletsGunType())
				{
					//PLAYER SHOOT
					if(!GameCtrl.GetInstance().myPlayer.CanReloadBullets())
						buttonBulletsReload.gameObject.SetActiveRecursively(false);
				}
				else
				{
					buttonBulletsReload.gameObject.SetActiveRecursively(false);
					buttonShoot.normalSprite = "BT_gongJiGongJi";
					spriteShoot.spriteName = "BT_gongJiGongJi";
				}
			}
			else
			{
				buttonBulletsReload.gameObject.SetActiveRecursively(false);
				buttonShoot.normalSprite = "BT_gongJiGongJi";
				spriteShoot.spriteName = "BT_gongJiGongJi";
			}
		}
	}
	
	
	public void SetCurrentHorseSprint(float length)
	{
		horseSprint.fillAmount = length;
	}
	
	public void EnableAimCenterUI(bool active)
	{
		// The aim marker is always off in the Bar, whatever the caller asks.
		if (GameSceneCtrl.GetCurrentScene() == GameScenes.Bar)
		{
			active = false;
		}
		AimCenterUI.SetActiveRecursively(active);
	}
	
	public void ShowHeadshoot()
	{
		ScaleObjectForTutorial.active = true;

		uiHeadshoot.Show();

	}
	
	public void SetUIFollowActive(bool enable)
	{
		
		// Forwarded only while the HUD is active; Show calls this with false to start with the
		// follow button hidden.
		if (this.gameObject.active)
			uiFollow.SetUIFollowActive(enable);
	}
	
	public void SetMissionTimeRegulator(float time)
	{
		ScaleObjectForTutorial.active = true;
		
		uiMissionTimeLeft.SetTimeLeft(time);
	}
	
	public void DisableMissitonTimeRegulator()
	{
		uiMissionTimeLeft.Hide();
	}
	
	
	public void UpdateMissionDescribeState()
	{
		if (!this.gameObject.active)
			return;
			
		// The mission description panel follows MissionCtrl: it is shown while a mission is
		// running and force-hidden otherwise. Nothing happens while the HUD is inactive.
		if (MissionCtrl.IsInMission())
		{
			uiMissionDescribe.Show();
		}
		else
		{
			uiMissionDescribe.HideForce();
		}
	}
	
	public void CheckButtonMissionScale()
	{
		// If the mission button is hidden, for example on a very bad phone, the pulse state is
		// left as it is.
		if (!buttonMission.gameObject.active)
			return;

		if (DailyMissionLoader.CanRewardDailyMission())
		{
			OpenButtonMissionScale();
		}
		else
		{
			CloseButtonMissionScale();
		}
	}

	void CloseButtonMissionScale()
	{
		// Disabling the tween leaves the button at whatever scale it last reached, so the scale is
		// set back to one by hand. The enabled guard makes repeated calls harmless.
		if (buttonMissionScale.enabled)
		{
			buttonMissionScale.enabled = false;
			buttonMission.transform.localScale = Vector3.one;
		}
	}
	
	public void OpenButtonMissionScale()
	{
		// The guard stops a running pulse from restarting. When it is off, the tween is enabled,
		// played forward and rewound to its first frame.
		if (!buttonMissionScale.enabled)
		{
			buttonMissionScale.enabled = true;
			buttonMissionScale.PlayForward();
			buttonMissionScale.ResetToBeginning();
		}
	}
	
	/// <summary>
	/// Copy of the collider type from the last SetUIFollowTarget call, read through
	/// GetCurrentColliderType. It holds the enum's default value until the first call.
	/// </summary>
	ColliderType collideType;
	public ColliderType GetCurrentColliderType(){
		return collideType;
	}
	
	enum UIFollowButtonType
	{
		Talk,
		Transmit,
		OpenDoor,
		GetOnHorse,
		ShootingPractice,
		QuickDraw,
		Dart,
		TwentyOne,
		RideHorse,
		GoInCave,
	}
	
	/// <summary>
	/// Maps the collider first to a button type and then to a sprite name. Types not listed, such
	/// as DestinationArrive and DropItem, keep the initial Talk. For example,
	/// SceneInOut_NoviceVillage gives OpenDoor inside the Bar and Transmit anywhere else.
	/// </summary>
	public void SetUIFollowTarget(ColliderParam colliderParam,Camera uiCamera, Camera mainCamera){
		
		collideType = colliderParam.collideType;
		UIFollowButtonType uiFollowButtonType = UIFollowButtonType.Talk;
		uiFollow.SetTarget(colliderParam,uiCamera,  mainCamera);
		
		switch (colliderParam.collideType)
		{
			case ColliderType.MissionMainSender:
			case ColliderType.MissionBranchSender:
				uiFollowButtonType = UIFollowButtonType.Talk;
				break;
			case ColliderType.ShootingPractice:
				uiFollowButtonType = UIFollowButtonType.ShootingPractice;
				break;
			case ColliderType.QuickDraw:
				uiFollowButtonType = UIFollowButtonType.QuickDraw;
				break;
			case ColliderType.HorseRide:
				uiFollowButtonType = UIFollowButtonType.RideHorse;
				break;
			case ColliderType.Dart:
				uiFollowButtonType = UIFollowButtonType.Dart;
				break;
			case ColliderType.TwentyOne:
				uiFollowButtonType = UIFollowButtonType.TwentyOne;
				break;
			case ColliderType.SceneInOut_Bar:	
				uiFollowButtonType = UIFollowButtonType.OpenDoor;
				break;
			case ColliderType.SceneInOut_NoviceVillage:
				if (GameSceneCtrl.GetCurrentScene() == GameScenes.Bar)
				{
					uiFollowButtonType = UIFollowButtonType.OpenDoor;
				}
				else
				{
					uiFollowButtonType = UIFollowButtonType.Transmit;
				}
				break;
			case ColliderType.SceneInOut_Cell:
			case ColliderType.SceneInOut_Canyon:
			case ColliderType.SceneInOut_Cemetery:
			case ColliderType.SceneInOut_Forest:
				uiFollowButtonType = UIFollowButtonType.Transmit;
				break;
			case ColliderType.SceneInOut_Mine:
				uiFollowButtonType = UIFollowButtonType.GoInCave;
				break;
			case ColliderType.NearNpc:
				uiFollowButtonType = UIFollowButtonType.Talk;
				break;
			case ColliderType.NearAnimal:
				uiFollowButtonType = UIFollowButtonType.GetOnHorse;
				break;
		}
		
		//LOAD SPRITE NAME
		string spriteName = string.Empty;
		switch (uiFollowButtonType)
		{
			case UIFollowButtonType.Talk:
				spriteName = "BTGame_Talk";
				break;
			case UIFollowButtonType.Transmit:
				spriteName = "BTGame_Transmit";
				break;
			case UIFollowButtonType.OpenDoor:
				spriteName = "BTGame_OpenDoor";
				break;
			case UIFollowButtonType.GetOnHorse:
				spriteName = "BTGame_GetOneHorse";
				break;
			case UIFollowButtonType.ShootingPractice:
				spriteName = "BTGame_ShootingPractice";
				break;
			case UIFollowButtonType.QuickDraw:
				spriteName = "BTGame_QuickDraw";
				break;
			case UIFollowButtonType.Dart:
				spriteName = "BTGame_Dart";
				break;
			case UIFollowButtonType.TwentyOne:
				spriteName = "BTGame_TwentyOne";
				break;
			case UIFollowButtonType.RideHorse:
				spriteName = "BTGame_RideHorse";
				break;
			case UIFollowButtonType.GoInCave:
				spriteName = "BTGame_GoInCave";
				break;
		}
		
		// The follow sprite and the button's normal sprite are set together, so the button does
		// not fall back to an older image when it leaves its pressed state. MakePixelPerfect then
		// resizes the sprite to its own size.
		uiFollow.spriteButton.spriteName = spriteName;
		buttonFollow.normalSprite = spriteName;
		uiFollow.spriteButton.MakePixelPerfect();
	}
	
	/// <summary>
	/// The weapon is generated even while the HUD is hidden; only the weapon list refresh and the
	/// bullet display wait until the HUD is active.
	/// </summary>
	public void ShopWeaponChange(int weaponID,bool isGun){
		//INIT
		if (this.gameObject.active)
			uiWeaponCtrl.uiWeaponList.InitItems();
		
		//GENERATE
		if (GameCtrl.GetInstance() != null)
			GameCtrl.GetInstance().GenerateWeapon (weaponID,isGun);
		
		if (this.gameObject.active)
			SetBulletsActive(weaponID, isGun);
	}
	
	public void ChangedWeapon(int ID,bool isGun){
		
		if(GameCtrl.GetInstance() != null)
			GameCtrl.GetInstance().ChangedWeapon(ID, isGun);
		// After the switch the attack buttons are worked out again, because moving between gun and
		// non-gun changes which buttons and sprite apply.
		SetBulletsActive(ID, isGun);
		CheckShootAndReloadButton();
	}
	
	
	
	public void SetBulletsActive(int ID, bool isGun){
		uiBulletCtrl.SetBulletsActive(ID, isGun);
	}
	
	
	/// <summary>
	/// Each tutorial step builds the HUD by hand, switching on the pieces that step needs and
	/// disabling the controls the player must not use yet. Steps are shown in the order they are
	/// called; Show is not involved.
	/// </summary>
	public void SetTutorialStep(UIPlayingTutorialStep tutorialStep)
	{
		if (!hasSetScale)
		{
			this.transform.localScale = Vector3.one;	
			hasSetScale = true;
		}
		int weaponID;
		
		switch (tutorialStep)
		{
			case UIPlayingTutorialStep.Setp_MoveToDest:
				// The first step adjusts the screen layout, then deactivates every child and
				// reactivates only the root and the animation controller. That leaves just the
				// joystick and camera rotation panels, wired as in ShowUICommon.
				screenAdaptorRoot.Adjust();
			
				this.gameObject.SetActiveRecursively(false);
				this.gameObject.active = true;
				uiAnimationCtrl.gameObject.active = true;
				UI_Manage.GetInstance().uiCommon.Show(UICommonType.MyJoystick,null);
				UI_Manage.GetInstance().uiCommon.uiJoystick.SetJoystickStart(On_JoystickMoveStart);
				UI_Manage.GetInstance().uiCommon.uiJoystick.SetJoystickHolding(On_JoystickHolding);
				UI_Manage.GetInstance().uiCommon.uiJoystick.SetJoystickEnd(On_JoystickMoveEnd);
				UI_Manage.GetInstance().uiCommon.Show(UICommonType.UICamerRotate,null);		
				break;
			case UIPlayingTutorialStep.Setp_ShootEnemy:
				uiWeaponCtrl.gameObject.SetActiveRecursively(true);
				uiWeaponCtrl.Show(this);
				ObjectShootAndReload.active = true;
				buttonShoot.gameObject.SetActiveRecursively(true);
				buttonBulletsReload.gameObject.SetActiveRecursively(true);
				UI_Manage.GetInstance().uiCommon.Show(UICommonType.Blood, CommonButtonClicked);
				// The bullet display is driven by the current gun kind from the player's realtime
				// data, with the add-bullets control hidden and the weapon and bullet buttons
				// locked.
				weaponID = MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID;
				uiBulletCtrl.SetBulletsActive(weaponID, true);
				CheckBuyBulletHints(weaponID);
				uiBulletCtrl.HideBulletsAdd();
				uiBulletCtrl.DisableButtons();
				uiWeaponCtrl.DisableButtons();
				break;
			case UIPlayingTutorialStep.Step_WaitingClickStore:
				uiWeaponCtrl.gameObject.SetActiveRecursively(true);
				uiWeaponCtrl.Show(this);
				buttonShoot.gameObject.SetActiveRecursively(false);
				buttonBulletsReload.gameObject.SetActiveRecursively(false);
				ScaleObjectForTutorial.active = true;

				objectButtonsForTutorial.active = true;
				buttonStore.gameObject.SetActiveRecursively(true);
				uiBulletCtrl.DisableButtons();
				uiWeaponCtrl.DisableButtons();
				buttonShoot.isEnabled = false;
				buttonBulletsReload.isEnabled= false;
			
				// While the player is waiting to click the store, the joystick is disabled and the
				// store is the only live control.
				UI_Manage.GetInstance().uiCommon.uiJoystick.DisableJoystick();
				break;
			case UIPlayingTutorialStep.Step_UseKnifeAttack:
				EnableButtons();
				uiWeaponCtrl.gameObject.SetActiveRecursively(true);
				uiWeaponCtrl.Show(this);
				ObjectShootAndReload.active = true;
				ScaleObjectForTutorial.active = true;
				objectButtonsForTutorial.active = true;
				buttonShoot.gameObject.SetActiveRecursively(true);
				buttonStore.gameObject.SetActiveRecursively(true);
				buttonStore.isEnabled = false;
				uiBulletCtrl.DisableButtons();
				uiWeaponCtrl.DisableButtons();
				break;
			case UIPlayingTutorialStep.Step_EnemyDied:
				EnableButtons();
				uiAimedTarget.Hide();
				uiWeaponCtrl.gameObject.SetActiveRecursively(true);
				uiWeaponCtrl.Show(this);
				uiWeaponCtrl.DisableButtons();
				ObjectShootAndReload.active = true;
				buttonShoot.gameObject.SetActiveRecursively(true);
				ScaleObjectForTutorial.active = true;
				objectButtonsForTutorial.active = true;
				buttonStore.gameObject.SetActiveRecursively(true);
				buttonStore.isEnabled = false;
				ShowMiniMap();
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.DisableButtons();
				break;
			case UIPlayingTutorialStep.Step_GoPickDrops:
				EnableButtons();
				uiWeaponCtrl.gameObject.SetActiveRecursively(true);
				uiWeaponCtrl.Show(this);
				uiWeaponCtrl.DisableButtons();
				ScaleObjectForTutorial.active = true;
				objectButtonsForTutorial.active = true;
				ObjectShootAndReload.active = true;
				buttonShoot.gameObject.SetActiveRecursively(true);
				buttonStore.gameObject.SetActiveRecursively(true);
				buttonShoot.isEnabled = false;
				buttonBulletsReload.isEnabled = false;
				buttonStore.isEnabled = false;
				uiBulletCtrl.DisableButtons();
				ShowMiniMap();
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.DisableButtons();
				break;
			case UIPlayingTutorialStep.Step_GetBlood:
				// The joystick flags are cleared and isTouchRockEnd is raised, so any movement
				// that was running stops when this step begins.
				DisableButtons();
				InputPool.IsTouchRockBegin = false;
				InputPool.IsTouchingRock = false;
				InputPool.isTouchRockEnd = true;
				uiWeaponCtrl.gameObject.SetActiveRecursively(true);
				uiWeaponCtrl.Show(this);
				uiWeaponCtrl.DisableButtons();
				ObjectShootAndReload.active = true;
				buttonShoot.gameObject.SetActiveRecursively(true);
				buttonShoot.isEnabled = false;
				buttonBulletsReload.isEnabled = false;
				buttonBulletsReload.isEnabled = true;
				uiBulletCtrl.DisableButtons();
				ShowMiniMap();
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.SetMiniMapLisener(CommonButtonClicked);
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.EnableButtons();
				break;
			case UIPlayingTutorialStep.Step_CallHorse:
				DisableButtons();
				uiWeaponCtrl.gameObject.SetActiveRecursively(true);
				uiWeaponCtrl.Show(this);
				uiWeaponCtrl.DisableButtons();
				ObjectShootAndReload.active = true;
				buttonShoot.gameObject.SetActiveRecursively(true);
				buttonHorse.gameObject.SetActiveRecursively(true);
				buttonHorse.isEnabled = true;
				buttonStore.gameObject.SetActiveRecursively(true);
				ShowMiniMap();
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.DisableButtons();
				break;
			case UIPlayingTutorialStep.Step_RidingHorse:
				DisableButtons();
				// uiCommon buttons are turned on again after DisableButtons, but the minimap stays
				// locked; horse and sprint are the live controls.
				UI_Manage.GetInstance().uiCommon.EnableButtons();
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.DisableButtons();
				uiWeaponCtrl.gameObject.SetActiveRecursively(true);
				uiWeaponCtrl.Show(this);
				uiWeaponCtrl.DisableButtons();
				ObjectShootAndReload.active = true;
				objectButtonsForTutorial.active = true;
				ObjectShootAndReload.active = true;
				buttonShoot.gameObject.SetActiveRecursively(true);
				buttonHorse.gameObject.SetActiveRecursively(true);
				buttonHorse.isEnabled = true;
				buttonHorseSprint.isEnabled = true;
				buttonStore.gameObject.SetActiveRecursively(true);
				break;
			case UIPlayingTutorialStep.Step_WalkingToTown:
				// Hide first undoes the shared panels and the escape listener; the recursive
				// deactivation then also switches off every child.
				Hide(null);
				this.gameObject.SetActiveRecursively(false);	
				break;
		}
		
		// Runs after every step, including the last one, so the mission button stays hidden for
		// the whole tutorial.
		buttonMission.gameObject.SetActiveRecursively(false);
	}

    /// <summary>
    /// Adjusted once at the first tutorial step, before the HUD is revealed.
    /// </summary>
    public ScreenAdaptorRoot screenAdaptorRoot;

    /// <summary>
    /// Switched on by Show, by the forwarding helpers and by several tutorial steps; it is never
    /// switched off here.
    /// </summary>
    public GameObject ScaleObjectForTutorial;
    public GameObject objectButtonsForTutorial;
}
