/*
 * Drives the novice-village tutorial as a sub-state machine stored on the game controller entity.
 * Enter resets m_sCurTutorialState to Init, and each Execute call runs the branch for the current
 * sub-state. A branch either acts once and advances, or polls a timer, a distance or input before
 * advancing. The middle of the tutorial (store, weapon, kill, drop pickup, map) is not polled: it
 * advances only through OnMessage as UI and gameplay telegrams arrive, and the ClickedMapBack
 * handler returns control to Execute by setting NavRunningToDes. Exit hides the tutorial fence
 * that the Init branch showed.
 */
using UnityEngine;

namespace GameCtrlStates
{
	/// <summary>
	/// 教程部分
	/// </summary>
	class TutorialState : State<GameCtrlEntity>
	{
		/// <summary>
		/// Private, so Instance is the only way to get this state.
		/// </summary>
		private TutorialState() { }
		
		/// <summary>
		/// Created on first access and shared by every entity that enters this state. It holds no
		/// per-entity fields, so all tutorial progress lives in entity.m_dGCEdata.
		/// </summary>
		private static TutorialState instance;
		public static TutorialState Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new TutorialState();
				}
				return instance;
			}
		}

		#region 基类实现
		/// <summary>
		/// Only resets the sub-state; the setup work happens on the first Execute call, in the Init
		/// branch.
		/// </summary>
		public override void Enter(GameCtrlEntity entity)
		{
			entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.Init;
		}

		public override void Execute(GameCtrlEntity entity)
		{
			switch(entity.m_dGCEdata.m_sCurTutorialState)
			{
			// Runs once: shows the fence, marks the first move target with the destination effect,
			// switches the player to RockCtrl movement and sets m_tTimeRegulator2 to 0.2 s, which
			// paces the arrival check below.
			case TutorialStates.Init:
				//显示围栏
				NoviceVillageSceneReference.GetInstance().objectFenceForTutorial.SetActiveRecursively(true);
				//目的地显示
				entity.m_dGCEdata.Destination = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_TutorialMoveTarget1).position;
				GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.DestinationEffect,
				new EffectParam(entity.m_dGCEdata.Destination, Vector3.zero, -1.0f), null);
				UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Setp_MoveToDest);
				//移动UI提示
				GameCtrl.GetInstance().myPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.SwipeMoveToDes);
				entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(2.0f);
				entity.m_dGCEdata.m_tTimeRegulator2.ResetPeriodTime(0.2f);
				entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.RuningToDest;
				break;
			case TutorialStates.RuningToDest:
				// Bullets and arrival are checked only when the 0.2 s regulator reports its time
				// ended, and it is then re-enabled. Distance is measured on the XZ plane with
				// heights zeroed and compared squared: 1.5 squared is 2.25, so a player at (1, 5,
				// 1) with the destination at (0, 0, 0) gives 1 + 1 = 2 and counts as arrived.
				if ( entity.m_dGCEdata.m_tTimeRegulator2.IsTimeEnd())
				{
					//弹道
					GameCtrl.GetInstance().myPlayer.UpdateBullets();
					entity.m_dGCEdata.m_tTimeRegulator2.ReEnableRegulator();
					Vector3 tempP1 = GameCtrl.GetInstance().myPlayer.GetPosition();
					Vector3 tempP2 = entity.m_dGCEdata.Destination;
					tempP1.y = 0.0f;
					tempP2.y = 0.0f;
					Vector3 tempDir = tempP1 - tempP2;
					if (tempDir.sqrMagnitude <= 1.5f*1.5f)
					{
						entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ArriveDest1;
						AudioController.GetInstance().PlaySound(AudioName.game_ride, 1.0f);
						// The move-to-target analytics event is sent only when GameDataSave says
						// the tutorial has not been played.
						if(!GameDataSave.HasPlayedTutorial)
						{
							AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_4_move_to_target,1);
						}
					}
				}
				break;
			case TutorialStates.ArriveDest1:
				//生成敌人
				GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.DestinationEffect);
				UI_Manage.GetInstance().uiCommon.uiTutorial.Hide();
				entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.GeneratingEnemy;
				break;
			case TutorialStates.GeneratingEnemy:
				// Returns without changing state until MissionCtrl exposes TutorialEnemyPlayer, so
				// this check repeats on every Execute call.
				if (null == MissionCtrl.GetInstance().TutorialEnemyPlayer)
				{
					return;
				}
				entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ReadyToShootEnemy;
				break;
			case TutorialStates.ReadyToShootEnemy :
			{
				//方向转
				MissionCtrl.GetInstance().TutorialEnemyPlayer.SetRotation(GameCtrl.GetInstance().myPlayer.GetPosition() 
				                                                          - MissionCtrl.GetInstance().TutorialEnemyPlayer.GetPosition());
				MissionCtrl.GetInstance().TutorialEnemyPlayer.SetActive(true);
				UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Setp_ShootEnemy);
				GameCtrl.GetInstance().m_pCtrlPlayer.AimTargetPlayer = MissionCtrl.GetInstance().TutorialEnemyPlayer.UpperArm;
				GameCtrl.GetInstance().m_pCtrlPlayer.AimTargetForCamera = MissionCtrl.GetInstance().TutorialEnemyPlayer.UpperArm;
				UI_Manage.GetInstance().uiPlayingUICreator.ShowAimFollowTagetUI();
				UI_Manage.GetInstance().uiPlayingUICreator.SetAimFollowTarget(GameCtrl.GetInstance().m_pCtrlPlayer.AimTargetPlayer);
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.ShootTheEnemy);
				MessageDispatcher.Instance.DispatchMsg(entity.ID(), MissionCtrl.GetInstance().TutorialEnemyPlayer.m_player.ID(),
				                                       FSMMessageType.EnemyAttack);
				entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ShootingEnemy;
				break;
			}
			case TutorialStates.ShootingEnemy:
				// Keeps the aim on the enemy's UpperArm every frame while MissionCtrl still holds
				// the enemy; when the reference is null the last target is left unchanged.
				if (null != MissionCtrl.GetInstance().TutorialEnemyPlayer)
				{
					GameCtrl.GetInstance().m_pCtrlPlayer.AimTargetPlayer = MissionCtrl.GetInstance().TutorialEnemyPlayer.UpperArm;
				}
				if (!GameCtrl.GetInstance().myPlayer.CanReloadBullets())
				{
					UI_Manage.GetInstance().uiCommon.uiTutorial.HideWords(TutorialWords.Reload);
				}
				// SaveFlurryBulletFirstShoot limits the first-shoot event to the first frame with
				// 5 or fewer pistol bullets, and to no later frame while the flag stays set.
				if(GameDataSave.PistolBullet <= 5 && !entity.m_dGCEdata.SaveFlurryBulletFirstShoot)
				{
					entity.m_dGCEdata.SaveFlurryBulletFirstShoot = true;
					AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_5_first_shoot,1);
				}
				// Running out of pistol ammo ends the shooting step. The UI switches to the store
				// prompt, the player can no longer be hit, and InputPool is cleared before the
				// next step.
				if (GameDataSave.PistolBullet <= 0)
				{
					UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_WaitingClickStore);
					UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.ClickStore);
					GameCtrl.GetInstance().SetCanHitPlayer(false);
					entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.WaitingClickButton;
					InputPool.ClearAll();
				}
				break;
			// Nothing is polled here. The OnMessage telegrams drive the tutorial until
			// ClickedMapBack sets NavRunningToDes.
			case TutorialStates.WaitingClickButton:
				break;
			case TutorialStates.NavRunningToDes:
				//骑马
				if (false == entity.m_dGCEdata.tutorialHasShowHorseSprint && GameCtrl.GetInstance().GetIsOnHorse())
				{
					UI_Manage.GetInstance().uiCommon.uiTutorial.HintsSprintHorse();
					entity.m_dGCEdata.tutorialHasShowHorseSprint = true;
				}
				if (false == entity.m_dGCEdata.tutorialHasPressHorseSprint && entity.m_dGCEdata.tutorialHasShowHorseSprint)
				{
					if (false == GameCtrl.GetInstance().GetIsOnHorse())
					{
						UI_Manage.GetInstance().uiCommon.uiTutorial.HideFinger();
						entity.m_dGCEdata.tutorialHasPressHorseSprint = true;
					}
					else
					{
						if (InputPool.buttonHorseSprint)
						{
							UI_Manage.GetInstance().uiCommon.uiTutorial.HideFinger();
							entity.m_dGCEdata.tutorialHasPressHorseSprint = true;
						}
					}
				}
				// Every m_tTimeFirstRegulator period (0.2 s as set by ClickedMapBack), and only
				// while GetMissionCanDrawPath allows it, a navmesh path from the player to the
				// destination is recomputed and drawn on the minimap. When CalculatePath finds no
				// path, the minimap line is cleared.
				if (entity.m_dGCEdata.m_tTimeFirstRegulator.IsTimeEnd() && GameCtrl.GetInstance().GetMissionCanDrawPath())
				{
					entity.m_dGCEdata.m_tTimeFirstRegulator.ReEnableRegulator();
					UnityEngine.NavMeshPath path = new UnityEngine.NavMeshPath();
					if (UnityEngine.NavMesh.CalculatePath(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(),
					                                      entity.m_dGCEdata.Destination, GameCtrl.NavMeshAllMask, path))
					{
						MiniMapCtrl.Instance.DrawPath(path.corners);
					}
					else
					{
						MiniMapCtrl.Instance.ClearPath();
					}
				}
				// The arrival radius is 3 units on the XZ plane, compared against 9: an offset of
				// (2, y, 2) gives 8 and arrives, while (3, y, 1) gives 10 and does not. On arrival
				// the regulator is reset to 0.2 s to time the black screen effect, and the marker,
				// minimap hint and path are removed.
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					entity.m_dGCEdata.m_tTimeRegulator.ReEnableRegulator();
					Vector3 tempP1 = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
					Vector3 tempP2 = entity.m_dGCEdata.Destination;
					tempP1.y = 0.0f;
					tempP2.y = 0.0f;
					Vector3 tempDir = tempP1 - tempP2;
					if (tempDir.sqrMagnitude <= 3.0f*3.0f)
					{
						entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ArriveTownPlayingBlackEffect;
						entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
						GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.DestinationEffect);
						UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
						UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null);
						MiniMapCtrl.Instance.ClearPath();
						AudioController.GetInstance().PlaySound(AudioName.game_ride, 1.0f);
						AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_17_move_to_village,1);
					}
				}
				break;
			case TutorialStates.ArriveTownPlayingBlackEffect:
				// This branch and those after it form a timed chain that reuses m_tTimeRegulator:
				// each waits out the period set by the previous step, shows the next item and sets
				// a new period.
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_WalkingToTown);
					//走过去
					MessageDispatcher.Instance.DispatchMsg(entity.ID(), GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_TutorialWalkToTown);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.1f);
					entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.WaitingToShowWords;
				}
				break;
			case TutorialStates.WaitingToShowWords:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ShowWordsThisIsWest;
					UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.Walk_WordsThisWest);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(2.0f);
				}
				break;
			case TutorialStates.ShowWordsThisIsWest:
				// && binds tighter than ||, so the words advance either on a touch that began this
				// frame or when the 2 s period ends, whichever comes first. The next three
				// branches use the same rule.
				if (Input.touchCount > 0 && TouchPhase.Began ==  Input.GetTouch(0).phase || entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ShowWordsYouNotNew;
					UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.Walk_WordsYouNotNew);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(2.0f);
				}
				break;
			case TutorialStates.ShowWordsYouNotNew:
				if (Input.touchCount > 0 && TouchPhase.Began ==  Input.GetTouch(0).phase || entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ShowWordsButDoYou;
					UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.Walk_WordsButDoYou);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(2.0f);
				}
				break;
			case TutorialStates.ShowWordsButDoYou:
				if (Input.touchCount > 0 && TouchPhase.Began ==  Input.GetTouch(0).phase || entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ShowWordsAndWhat;
					UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.Walk_WordsAndWhat);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(2.0f);
				}
				break;
			case TutorialStates.ShowWordsAndWhat:
				if (Input.touchCount > 0 && TouchPhase.Began ==  Input.GetTouch(0).phase || entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.ShowWordsDisappear;
					UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.Walk_DisappearWords);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
				}
				break;
			case TutorialStates.ShowWordsDisappear:
				// After the last words are dismissed there is a 0.2 s pause, then the black effect
				// plays again before the finish step.
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.PlayingBlackEffect;
					UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
					UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
				}
				break;
			case TutorialStates.PlayingBlackEffect:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.TutorialFinished;
				}
				break;
			case TutorialStates.TutorialFinished:
				// Runs once. It re-equips the saved pistol, tells the controlled player the
				// tutorial is over, and makes the player hittable again, reversing the
				// SetCanHitPlayer(false) from the shooting step. It also records completion, shows
				// the playing UI and starts non-permanent NPCs, plus the mini game when a
				// MiniGameCtrl instance exists.
				MyPlayerRealtimeData tempRealTime = MyPlayerLoader.GetMyPlayerRealtimeData();
				GameCtrl.GetInstance().ChangedWeapon(tempRealTime.pistol_ID, true);
				MessageDispatcher.Instance.DispatchMsg(entity.ID(), GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_TutorialFinished);
				GameCtrl.GetInstance().SetCanHitPlayer(true);
				GameCtrl.FinishedTutorial();
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show, null);
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.SetHintsActive(MiniMapHintsType.MissionMainPos, null);
				GameCtrl.GetInstance().m_MissionCtrl.InitNoPermanentNpc();
				if (null != MiniGameCtrl.GetInstance())
				{
					MiniGameCtrl.GetInstance().InitMiniGame();
				}
				// Clears buffered input and starts a 0.5 s wait before the seven-day panel.
				InputPool.ClearAll();
				entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.5f);
				entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.Waiting2Show7Day;
				break;
			case TutorialStates.Waiting2Show7Day:
				// After the 0.5 s wait, shows the seven-day panel, sends GameNormalMission with
				// sender -1 to this game controller entity, and checks main mission navigation.
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_SevenDaily_Show, null);
					MessageDispatcher.Instance.DispatchMsg(-1, (int)entity.gameCtrl.gameCtrlEntity.ID(), FSMMessageType.GameNormalMission);
					GameCtrl.GetInstance().m_MissionCtrl.CheckMissionMainNav();
				}
				break;
			}
		}

		/// <summary>
		/// Hides the fence shown in the Init branch; the ClickedRideHorse handler may already have
		/// hidden it.
		/// </summary>
		public override void Exit(GameCtrlEntity entity)
		{
			//隐藏围栏
			NoviceVillageSceneReference.GetInstance().objectFenceForTutorial.SetActiveRecursively(false);
		}
		#endregion
		
		/// <summary>
		/// Each handled telegram type updates the tutorial hints and the matching UI creator's
		/// step, then returns true. Any other type returns false and is left unhandled.
		/// </summary>
		public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
		{
			switch(telegram.msg)
			{
			case FSMMessageType.ClickedButtonStore:
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_6_click_store,1);
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.ShopClickWeapon);
				UI_Manage.GetInstance().uiCommon.uiTutorial.HideWords(TutorialWords.ShootTheEnemy);
				UI_Manage.GetInstance().uiShopCreator.SetTutorialStep(UIShopTutorialStep.Step_WaitingClickWeapon);
				return true;
			case FSMMessageType.ClickedButtonWeapon:
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_7_click_weapon,1);
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.ShopScrollWeapon);
				UI_Manage.GetInstance().uiShopCreator.SetTutorialStep(UIShopTutorialStep.Step_ScrollWeapon);
				return true;
			case FSMMessageType.WeaponlistKnifeReached:
				// This step logs no analytics event; it only switches the hint to the buy prompt.
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.ShopWaitingClickBuy);
				return true;
			case FSMMessageType.ClickedButtonEquiped:
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_9_equip_shotgun,1);
				UI_Manage.GetInstance().uiShopCreator.SetTutorialStep(UIShopTutorialStep.Step_WaitingClickBack);
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.ShopWaitingClickBack);
				InputPool.ClearAll();
				return true;
			case FSMMessageType.ClickedShopBack:
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_10_click_back,1);
				UI_Manage.GetInstance().uiShopCreator.SetTutorialStep(UIShopTutorialStep.Step_Recover);
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.UseKnifeAttack);
				UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_UseKnifeAttack);
				// Records in GameDataSave that the store part of the tutorial is done.
				GameDataSave.TutorialStoreFinshed = true;
				return true;
			case FSMMessageType.Die:
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_11_kill_enemy,1);
				// On enemy death, clears both aim targets and the follow-aim UI that were set in
				// ReadyToShootEnemy.
				GameCtrl.GetInstance().m_pCtrlPlayer.AimTargetPlayer = null;
				GameCtrl.GetInstance().m_pCtrlPlayer.AimTargetForCamera = null;
				UI_Manage.GetInstance().uiPlayingUICreator.HideAimFollowTagetUI();
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.EnmeyDied);
				UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_EnemyDied);
				return true;
			case FSMMessageType.DropItem:
				// extraInfo is unboxed to Vector3, so the sender must attach a boxed Vector3; any
				// other payload makes the cast throw InvalidCastException.
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, (Vector3)telegram.extraInfo));
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.GoPickDrops);
				UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_GoPickDrops);
				return true;
			case FSMMessageType.PickItem:
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_12_get_drop,1);
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null);
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.PickdedBlood);
				UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_GetBlood);
				return true;
			case FSMMessageType.ClickedButtonMap:
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_13_click_map,1);
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapClickUse);
				UI_Manage.GetInstance().uiMapCreator.SetTutorialStep(UIMapTutorialStep.Step_ClickUseBlood);
				return true;
			case FSMMessageType.ClickedMapUseBlood:
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_14_click_use_blood,1);
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.MapClickBack);
				UI_Manage.GetInstance().uiMapCreator.SetTutorialStep(UIMapTutorialStep.Step_ClickBack);
				return true;
			case FSMMessageType.ClickedMapBack:
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_15_click_back,1);
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.CallHorse);
				UI_Manage.GetInstance().uiMapCreator.SetTutorialStep(UIMapTutorialStep.Step_Recoiver);
				UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_CallHorse);
				// Starts the ride leg: sets the second destination with its effect and minimap
				// hint, sets the path timer to 0.2 s and the arrival timer to 0.1 s, and resets
				// the sprint-press flag. Execute is then switched straight to NavRunningToDes.
				entity.m_dGCEdata.Destination = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_TutorialRunTarget2).position;
				GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.DestinationEffect,
				                                                new EffectParam(entity.m_dGCEdata.Destination, Vector3.zero, -1.0f), null);
				UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, entity.m_dGCEdata.Destination));
				entity.m_dGCEdata.m_tTimeFirstRegulator.ResetPeriodTime(0.2f);
				entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.1f);
				entity.m_dGCEdata.m_sCurTutorialState = TutorialStates.NavRunningToDes;
				entity.m_dGCEdata.tutorialHasPressHorseSprint = false;
				GameDataSave.TutorialMapFinshed = true;
				return true;
			case FSMMessageType.ClickedRideHorse:
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_16_click_horse,1);
				// The fence is hidden on every click, but the riding hints appear only once. After
				// TutorialHasRideHorse is set, later clicks return right after logging.
				NoviceVillageSceneReference.GetInstance().objectFenceForTutorial.SetActiveRecursively(false);
				if (GameDataSave.TutorialHasRideHorse)
				{
					return true;
				}
				GameDataSave.TutorialHasRideHorse = true;
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.RidingHorse);
				UI_Manage.GetInstance().uiPlayingUICreator.SetTutorialStep(UIPlayingTutorialStep.Step_RidingHorse);
				return true;
			}
			return false;
		}
	}
}
