/*
 * Runs the quick-draw duel as rounds against a generated AI, with the step kept in
 * entity.m_dGCEdata.m_sCurQdState and timed by m_tTimeRegulator. Each round generates an enemy and
 * waits until generation succeeds. It then plays a 3 s entry animation, shows Ready for 1 s, lets
 * the player move for a random idle time, and opens a random firing window. A GameQuickDrawMyFire
 * telegram inside that window wins the round; if the window runs out, the AI fires first. After a
 * 3 s result pause, a win records the round and starts the next one, and a loss shows game over.
 */
using UnityEngine;

namespace GameCtrlStates
{
	/// <summary>
	/// 快速拔枪：一轮轮与AI决斗。双方走到决斗位置，Ready后可以左右移动，出现开枪信号后谁先开枪谁赢；
	/// 赢了进入下一轮，输了(或放弃)显示结果
	/// </summary>
	class QuickDrawState : State<GameCtrlEntity>
	{
		private QuickDrawState() { }

		private static QuickDrawState instance;
		public static QuickDrawState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new QuickDrawState();
				}
				return instance;
			}
		}

		/// <summary>
		/// Set by ShowResult and read after the 3 s pause in ShowingResult. It lives on the shared
		/// singleton, not on the entity.
		/// </summary>
		private bool isWinRound;

		public override void Enter(GameCtrlEntity entity)
		{
			UI_QuickDraw uiQuickDraw = MonoInstance<UI_QuickDraw>.instance;
			// When there is no UI instance, the bet is 0.
			QuickDrawCtrl.InitQD(uiQuickDraw != null ? uiQuickDraw.GetBetNumber() : 0);
			entity.m_dGCEdata.m_sCurQdState = QDstates.Init;
		}

		public override void Execute(GameCtrlEntity entity)
		{
			GameCtrl gameCtrl = GameCtrl.GetInstance();
			QuickDrawPosCtrl posCtrl = QuickDrawPosCtrl.GetInstance();
			UI_QuickDraw uiQuickDraw = MonoInstance<UI_QuickDraw>.instance;
			// Looked up on every call, but only the steps from GeneratingEnemy onward use it.
			Player enemy = gameCtrl.GetQdEnemyPlayer();

			switch (entity.m_dGCEdata.m_sCurQdState)
			{
			case QDstates.Init:
				GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_AcceptDrawGame);
				GameCtrlStatesTools.PlayBlackEffect();
				entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
				entity.m_dGCEdata.m_sCurQdState = QDstates.WaitingBlackEffect;
				break;
			case QDstates.WaitingBlackEffect:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					//玩家收到后换上决斗界面、决斗用的枪，站到起始位置
					GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_IsBlackInitPlayer);
					posCtrl.Init();
					StartRound(entity);
				}
				break;
			case QDstates.GeneratingEnemy:
				// Stays in this step across calls until GameCtrl reports that the enemy requested
				// by StartRound exists.
				if (gameCtrl.GetGenerateEnemySuccess())
				{
					// Navigation is switched off around the SetPosition and SetRotation pair and
					// switched back on afterwards, while the enemy is placed at EnemyStartPos.
					enemy.SetNavMesEnable(false);
					enemy.SetPosition(posCtrl.EnemyStartPos.position);
					enemy.SetRotation(posCtrl.EnemyStartPos.rotation.eulerAngles.y);
					enemy.SetNavMesEnable(true);
					posCtrl.SetEnterCamEnable(true);
					posCtrl.PlayEnterAni();
					SendToBoth(entity, FSMMessageType.GameQuickDrawPlayEnterAni);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(3.0f);
					entity.m_dGCEdata.m_sCurQdState = QDstates.PlayingEnterAni;
				}
				break;
			case QDstates.PlayingEnterAni:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					posCtrl.SetEnterCamEnable(false);
					// The view moves from the entry camera to the draw camera as the animation
					// ends.
					posCtrl.SetDrawCamEnable(true);
					SendToBoth(entity, FSMMessageType.GameQuickDrawFinishEnterAni);
					if (uiQuickDraw != null)
					{
						uiQuickDraw.ShowReady();
					}
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1.0f);
					entity.m_dGCEdata.m_sCurQdState = QDstates.ReadyToDraw;
				}
				break;
			case QDstates.ReadyToDraw:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					SendToBoth(entity, FSMMessageType.GameQuickDrawMove);
					if (uiQuickDraw != null)
					{
						uiQuickDraw.SetMyJoystickEnable(true);
						uiQuickDraw.SetCanShootUiActive(true);
						uiQuickDraw.SetCanShootUiTarget(enemy.UpperArm, UI_Manage.GetInstance().uiCamera, posCtrl.CamDraw);
					}
					DrawGameOriData data = QuickDrawCtrl.GetDrawGameOriData();
					// The idle time is drawn between idle_min_time and idle_max_time. The float
					// overload of Random.Range can return either bound.
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(Random.Range(data.idle_min_time, data.idle_max_time));
					entity.m_dGCEdata.m_sCurQdState = QDstates.Moving;
				}
				break;
			case QDstates.Moving:
				// Called on every Execute of the idle phase with tutorial hints allowed, so the
				// can-shoot indicator follows both positions as they move.
				UpdateCanShoot(enemy, uiQuickDraw, true);
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					//开枪信号
					posCtrl.PlayDrawAni();
					if (uiQuickDraw != null)
					{
						uiQuickDraw.ShowShootingFire();
						uiQuickDraw.SetMyJoystickEnable(false);
					}
					SendToBoth(entity, FSMMessageType.GameQuickDrawCanFire);
					DrawGameOriData data = QuickDrawCtrl.GetDrawGameOriData();
					// This random shoot time is the player's window. For example, a draw of 0.6
					// means MyFire must arrive within 0.6 s of the CanFire signal.
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(Random.Range(data.shoot_min_time, data.shoot_max_time));
					entity.m_dGCEdata.m_sCurQdState = QDstates.CanFire;
				}
				break;
			case QDstates.CanFire:
				// Tutorial hints are suppressed during the firing window.
				UpdateCanShoot(enemy, uiQuickDraw, false);
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					//AI先开枪
					GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.GameQuickDrawAIFire);
					SendToEnemy(entity, FSMMessageType.GameQuickDrawAIFire);
					posCtrl.PlayPlayerDieAni();
					if (uiQuickDraw != null)
					{
						uiQuickDraw.ShowShootingFailed();
					}
					ShowResult(entity, false);
				}
				break;
			case QDstates.ShowingResult:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					if (uiQuickDraw != null)
					{
						uiQuickDraw.SetCanShootUiActive(false);
					}
					if (isWinRound)
					{
						QuickDrawCtrl.WinRound();
						// WinRound runs first, so the mission data receives the updated winRounds
						// count.
						gameCtrl.m_MissionCtrl.m_dMissionData.QuickDrawCurrentRounds = QuickDrawCtrl.winRounds;
						GameCtrlStatesTools.SmallGameWin(MiniGameType.QuickDraw);
						if (!GameDataSave.HasPlayedQuickDrawTutorial)
						{
							GameDataSave.HasPlayedQuickDrawTutorial = true;
							// Only the first round ever won sets this flag and closes the
							// tutorial.
							UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
						}
						//下一轮
						gameCtrl.DestroyQdEnemyPlayer();
						posCtrl.SetDrawCamEnable(false);
						GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.GameQuickDrawResetState);
						StartRound(entity);
					}
					else
					{
						ShowGameOver(entity);
					}
				}
				break;
			case QDstates.GameOver:
				break;
			}
		}

		public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
		{
			switch (telegram.msg)
			{
			case FSMMessageType.GameQuickDrawMyFire:
				// A fire only counts in CanFire. A fire before the signal or after the result
				// still returns true but does nothing.
				if (entity.m_dGCEdata.m_sCurQdState == QDstates.CanFire)
				{
					//玩家先开枪，打中了
					Player enemy = GameCtrl.GetInstance().GetQdEnemyPlayer();
					SendToEnemy(entity, FSMMessageType.GameQuickDrawMyFire);
					// The hit effect plays at the enemy's UpperArm, the same transform the
					// can-shoot UI targets.
					Vector3 pos = enemy.UpperArm.position;
					GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.GunHitBlood,
						new EffectParam(pos, Vector3.zero, 1f, null, ScenePosType.Null, false));
					QuickDrawPosCtrl.GetInstance().PlayAIDieAni();
					UI_QuickDraw uiQuickDraw = MonoInstance<UI_QuickDraw>.instance;
					if (uiQuickDraw != null)
					{
						uiQuickDraw.ShowShootingSuccess();
					}
					// Moving to ShowingResult leaves CanFire, so the AI timeout in Execute cannot
					// also end this round.
					ShowResult(entity, true);
				}
				return true;
			case FSMMessageType.GameQuickDrawGiveUp:
				QuickDrawCtrl.GiveUpCalculate();
				ShowGameOver(entity);
				return true;
			case FSMMessageType.GameQuickDrawRetry:
				//再来一局：离开决斗场地，回到下注界面，接受后重新开始
				Clear(entity);
				{
					UI_QuickDraw uiQuickDraw = MonoInstance<UI_QuickDraw>.instance;
					// The window is switched only if Ready2Enter is not already showing.
					if (uiQuickDraw != null && uiQuickDraw.uiPara.showWhich != QuickDrawWindows.Ready2Enter)
					{
						uiQuickDraw.SetCurrentWindow(QuickDrawWindows.Ready2Enter, UIWindows.PlayingUI);
					}
				}
				return true;
			case FSMMessageType.GameQuickDrawLeave:
				Clear(entity);
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_QuickDraw_Hide, null);
				entity.GetFSM().ChangeState(NormalState.Instance);
				return true;
			}
			return false;
		}

		void StartRound(GameCtrlEntity entity)
		{
			// The enemy is generated for QuickDrawCtrl.currentRound, and the step then waits in
			// GeneratingEnemy until it exists.
			GameCtrl.GetInstance().GenerateDrawEnemy(QuickDrawCtrl.currentRound);
			UI_QuickDraw uiQuickDraw = MonoInstance<UI_QuickDraw>.instance;
			if (uiQuickDraw != null)
			{
				uiQuickDraw.ShowShootingRound();
				uiQuickDraw.UpdateShowingState();
			}
			entity.m_dGCEdata.m_sCurQdState = QDstates.GeneratingEnemy;
		}

		void ShowResult(GameCtrlEntity entity, bool win)
		{
			isWinRound = win;
			entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(3.0f);
			entity.m_dGCEdata.m_sCurQdState = QDstates.ShowingResult;
		}

		void ShowGameOver(GameCtrlEntity entity)
		{
			//躲闪的提示只在决斗中
			if (!GameDataSave.HasPlayedQuickDrawTutorial)
			{
				UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
			}
			UI_QuickDraw uiQuickDraw = MonoInstance<UI_QuickDraw>.instance;
			if (uiQuickDraw != null)
			{
				uiQuickDraw.SetCanShootUiActive(false);
				uiQuickDraw.SetCurrentWindow(QuickDrawWindows.GameOver, UIWindows.PlayingUI);
			}
			entity.m_dGCEdata.m_sCurQdState = QDstates.GameOver;
		}

		//收起决斗场地，玩家恢复正常
		void Clear(GameCtrlEntity entity)
		{
			GameCtrl.GetInstance().DestroyQdEnemyPlayer();
			QuickDrawPosCtrl.GetInstance().FinishGame();
			GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.GameQuickDrawLeave);
			// Parking the step at GameOver stops Execute from driving the duel any further.
			entity.m_dGCEdata.m_sCurQdState = QDstates.GameOver;
		}

		//AI是否在玩家的射击范围里
		void UpdateCanShoot(Player enemy, UI_QuickDraw uiQuickDraw, bool canShowTutorial)
		{
			// UpdateCanShootAi works out canShootAI from the two positions, and the UI reads that
			// value right afterwards.
			QuickDrawPosCtrl.GetInstance().UpdateCanShootAi(enemy.GetPosition(),
				GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), canShowTutorial);
			if (uiQuickDraw != null)
			{
				uiQuickDraw.SetCanShootUiCanShoot(QuickDrawPosCtrl.GetInstance().canShootAI);
			}
		}

		void SendToEnemy(GameCtrlEntity entity, FSMMessageType msg)
		{
			Player enemy = GameCtrl.GetInstance().GetQdEnemyPlayer();
			// Skipped when no enemy exists, for example after Clear has destroyed it.
			if (enemy != null)
			{
				MessageDispatcher.Instance.DispatchMsg(entity.ID(), enemy.m_player.ID(), msg);
			}
		}

		void SendToBoth(GameCtrlEntity entity, FSMMessageType msg)
		{
			GameCtrlStatesTools.SendToPlayer(entity, msg);
			SendToEnemy(entity, msg);
		}
	}
}
