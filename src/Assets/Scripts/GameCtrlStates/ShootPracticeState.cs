/*
 * Runs shooting practice as a step machine in entity.m_dGCEdata.m_sCurSpState, timed by
 * m_tTimeRegulator. After the black screen, the player is placed, the playing UI gives way to the
 * shooting window, and each round opens with a 1 s round banner. Within a round, targets alternate
 * between a random wait and a random hold. A hit during the hold goes back to waiting, a hold that
 * runs out ends the game, and the round clock running out completes the round. Completed rounds
 * are reported to the mission; when FinishRound reports no rounds remain, scoring and game over
 * follow after 1 s.
 */
using UnityEngine;

namespace GameCtrlStates
{
	/// <summary>
	/// 射击练习：一轮sum_time秒，靶子一个个竖起，竖起的时间内没打中游戏结束；坚持到本轮结束进入下一轮
	/// </summary>
	class ShootPracticeState : State<GameCtrlEntity>
	{
		private ShootPracticeState() { }

		private static ShootPracticeState instance;
		public static ShootPracticeState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ShootPracticeState();
				}
				return instance;
			}
		}

		public override void Enter(GameCtrlEntity entity)
		{
			UI_ShootPractice uiShootPractice = MonoInstance<UI_ShootPractice>.instance;
			ShootPracticeCtrl.InitSP(uiShootPractice != null ? uiShootPractice.GetBetNumber() : 0);
			entity.m_dGCEdata.m_sCurSpState = SPstates.Init;
		}

		public override void Execute(GameCtrlEntity entity)
		{
			UI_ShootPractice uiShootPractice = MonoInstance<UI_ShootPractice>.instance;
			switch (entity.m_dGCEdata.m_sCurSpState)
			{
			case SPstates.Init:
				GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_AcceptShootGame);
				GameCtrlStatesTools.PlayBlackEffect();
				entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
				entity.m_dGCEdata.m_sCurSpState = SPstates.WaitingBlackEffect;
				break;
			case SPstates.WaitingBlackEffect:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					//玩家收到后站到射击位
					GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_IsBlackInitPlayer);
					ShootPracticePosCtrl.GetInstance().InitShootPos();
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Hide, null);
					if (uiShootPractice != null)
					{
						uiShootPractice.SetCurrentWindow(ShootPracticeWindows.Shooting, UIWindows.PlayingUI);
					}
					ShowRound(entity);
				}
				break;
			case SPstates.WaitingToStart:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					ShootPracticeCtrl.StartRound();
					// The round-time-over flag is cleared only as a round starts. The round-end,
					// miss and give-up paths all set it back to true.
					GameCtrl.GetInstance().SetRoundTimeOver(false);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(ShootPracticeCtrl.GetRandomWaitTime());
					entity.m_dGCEdata.m_sCurSpState = SPstates.TargetWaiting;
				}
				break;
			case SPstates.TargetWaiting:
				// The round clock is checked before the wait timer, so time running out takes
				// priority over raising another target.
				if (ShootPracticeCtrl.IsRoundTimeOver())
				{
					RoundOver(entity);
				}
				else if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					// A null next target also ends the round, just as if time had run out.
					if (ShootPracticeCtrl.SetNextTarget() == null)
					{
						RoundOver(entity);
						break;
					}
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(ShootPracticeCtrl.GetRandomHoldTime());
					entity.m_dGCEdata.m_sCurSpState = SPstates.TargetShowing;
				}
				break;
			case SPstates.TargetShowing:
				if (ShootPracticeCtrl.IsRoundTimeOver())
				{
					//本轮时间到，竖着的靶子收起来
					ShootPracticeCtrl.TargetMissed();
					RoundOver(entity);
				}
				else if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					//没打中，游戏结束
					ShootPracticeCtrl.TargetMissed();
					if (uiShootPractice != null)
					{
						uiShootPractice.ShowHitMiss();
						uiShootPractice.UpdateShowingState();
					}
					GameCtrl.GetInstance().SetRoundTimeOver(true);
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1.0f);
					entity.m_dGCEdata.m_sCurSpState = SPstates.WaitingGameOver;
				}
				break;
			case SPstates.WaitingGameOver:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					ShootPracticeCtrl.Calculate();
					ShowGameOver(entity);
				}
				break;
			case SPstates.GameOver:
				break;
			}
		}

		public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
		{
			switch (telegram.msg)
			{
			case FSMMessageType.GameShootPracticeHitSuccess:
				// Hits only count while a target is showing. At any other time the telegram is
				// handled and ignored.
				if (entity.m_dGCEdata.m_sCurSpState == SPstates.TargetShowing)
				{
					ShootPracticeCtrl.HitSuccess();
					UI_ShootPractice uiShootPractice = MonoInstance<UI_ShootPractice>.instance;
					if (uiShootPractice != null)
					{
						uiShootPractice.ShowHitSuccess();
						uiShootPractice.UpdateShowingState();
					}
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(ShootPracticeCtrl.GetRandomWaitTime());
					entity.m_dGCEdata.m_sCurSpState = SPstates.TargetWaiting;
				}
				return true;
			case FSMMessageType.GameShootPracticeGiveUp:
				// Give-up goes straight to game over without the 1 s WaitingGameOver pause, and
				// scores with GiveUpCalculate.
				ShootPracticeCtrl.GiveUpCalculate();
				GameCtrl.GetInstance().SetRoundTimeOver(true);
				ShowGameOver(entity);
				return true;
			case FSMMessageType.GameShootPracticeLeave:
				{
					ShootPracticePosCtrl.GetInstance().FinishShootPractice();
					GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.GameShootPracticeLeave);
					UI_ShootPractice uiShootPractice = MonoInstance<UI_ShootPractice>.instance;
					// The UI is hidden only if its game object is active.
					if (uiShootPractice != null && uiShootPractice.gameObject.active)
					{
						uiShootPractice.Hide(null);
					}
					entity.GetFSM().ChangeState(NormalState.Instance);
				}
				return true;
			}
			return false;
		}

		//显示"第N轮"，一会儿后开始
		void ShowRound(GameCtrlEntity entity)
		{
			UI_ShootPractice uiShootPractice = MonoInstance<UI_ShootPractice>.instance;
			if (uiShootPractice != null)
			{
				uiShootPractice.ShowShootingRound();
				uiShootPractice.UpdateShowingState();
			}
			entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1.0f);
			entity.m_dGCEdata.m_sCurSpState = SPstates.WaitingToStart;
		}

		//坚持到本轮结束：算完成一轮，还有下一轮就继续
		void RoundOver(GameCtrlEntity entity)
		{
			GameCtrl.GetInstance().SetRoundTimeOver(true);
			// finishRounds is copied to the mission data before the win is reported, so every
			// completed round reports a win, the last one included.
			bool hasNextRound = ShootPracticeCtrl.FinishRound();
			GameCtrl.GetInstance().m_MissionCtrl.m_dMissionData.ShootPracticeCurrentRounds = ShootPracticeCtrl.finishRounds;
			GameCtrlStatesTools.SmallGameWin(MiniGameType.ShootPractice);
			if (hasNextRound)
			{
				ShowRound(entity);
			}
			else
			{
				// With no next round, the same 1 s wait used after a miss leads to Calculate and
				// game over.
				entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1.0f);
				entity.m_dGCEdata.m_sCurSpState = SPstates.WaitingGameOver;
			}
		}

		void ShowGameOver(GameCtrlEntity entity)
		{
			UI_ShootPractice uiShootPractice = MonoInstance<UI_ShootPractice>.instance;
			if (uiShootPractice != null)
			{
				uiShootPractice.SetCurrentWindow(ShootPracticeWindows.GameOver, UIWindows.PlayingUI);
			}
			entity.m_dGCEdata.m_sCurSpState = SPstates.GameOver;
		}
	}
}
