/*
 * Runs the horse race as a timed step machine stored in entity.m_dGCEdata.m_sCurHrState, advanced
 * by Execute. Enter sets up HorseRideCtrl with the bet from the race creator UI and resets the
 * step to Init. The steps then go: black screen (0.2 s), placement and destination marker (1 s),
 * Ready (1 s), Go, riding until the player reaches the destination, then a 1.5 s pause before the
 * game-over window. Every wait uses the shared m_tTimeRegulator, restarted with ResetPeriodTime
 * and polled with IsTimeEnd. Give-up jumps straight to game over; leave clears the marker, hides
 * the UI and returns to NormalState.
 */
using UnityEngine;

namespace GameCtrlStates
{
	/// <summary>
	/// 骑马比赛：放到起点，Ready、Go后计时，骑到终点按用时给奖牌和奖励
	/// </summary>
	class HorseRideState : State<GameCtrlEntity>
	{
		private HorseRideState() { }

		private static HorseRideState instance;
		public static HorseRideState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new HorseRideState();
				}
				return instance;
			}
		}

		public override void Enter(GameCtrlEntity entity)
		{
			HorseRideCtrl.InitHR(UI_Manage.GetInstance().uiHorseRideCreator.GetBetNumber());
			entity.m_dGCEdata.m_sCurHrState = HRstates.Init;
		}

		public override void Execute(GameCtrlEntity entity)
		{
			UI_HorseRide uiHorseRide = MonoInstance<UI_HorseRide>.instance;
			switch (entity.m_dGCEdata.m_sCurHrState)
			{
			case HRstates.Init:
				GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_AcceptRideGame);
				GameCtrlStatesTools.PlayBlackEffect();
				// The player is only repositioned after this 0.2 s wait has expired.
				entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
				entity.m_dGCEdata.m_sCurHrState = HRstates.WaitingBlackEffect;
				break;
			case HRstates.WaitingBlackEffect:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					//玩家收到后骑上马放到起点，换上比赛界面
					GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_IsBlackInitPlayer);
					Transform destination = HorseRidePosCtrl.GetInstance().GetDestination();
					if (destination != null)
					{
						// Any earlier destination effect is deleted before the new one is played,
						// so only one marker exists.
						GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.DestinationEffect);
						GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.DestinationEffect,
							new EffectParam(destination.position, Vector3.zero, -1.0f), null);
						UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(
							new MiniMapHintsParam(MiniMapHintsType.ArrivePos, destination.position));
					}
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1.0f);
					entity.m_dGCEdata.m_sCurHrState = HRstates.ShowReady;
				}
				break;
			case HRstates.ShowReady:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					if (uiHorseRide != null)
					{
						uiHorseRide.ShowReady();
					}
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1.0f);
					entity.m_dGCEdata.m_sCurHrState = HRstates.ShowGo;
				}
				break;
			case HRstates.ShowGo:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					if (uiHorseRide != null)
					{
						uiHorseRide.ShowGo();
						// The ride timer starts together with the Go prompt, so the Ready and Go
						// seconds are not counted.
						uiHorseRide.StartRideTime();
					}
					GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_HorseRideGo);
					entity.m_dGCEdata.m_sCurHrState = HRstates.Riding;
				}
				break;
			case HRstates.Riding:
				// This is polled on every Execute call with no time limit. Arrival is checked
				// against the controlled player's current position.
				if (HorseRidePosCtrl.GetInstance().IsArriveDestination(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition()))
				{
					if (uiHorseRide != null)
					{
						uiHorseRide.ArriveDestination();
					}
					GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_ArriveDes);
					// Scoring, the mission check and marker cleanup run exactly once, because the
					// step leaves Riding right after them.
					HorseRideCtrl.Calculate();
					CheckMission();
					ClearDestination();
					entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1.5f);
					entity.m_dGCEdata.m_sCurHrState = HRstates.ArriveDes;
				}
				break;
			case HRstates.ArriveDes:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					ShowGameOver(entity);
				}
				break;
			// GameOver does nothing. The step stays here until a leave message changes the FSM
			// state.
			case HRstates.GameOver:
				break;
			}
		}

		public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
		{
			switch (telegram.msg)
			{
			case FSMMessageType.GameHorseRideGiveUp:
				// Give-up scores with GiveUpCalculate instead of Calculate and skips CheckMission,
				// so it never reports a win.
				HorseRideCtrl.GiveUpCalculate();
				ClearDestination();
				ShowGameOver(entity);
				return true;
			case FSMMessageType.GameHorseRideLeave:
				ClearDestination();
				GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.GameHorseRideLeave);
				UI_Manage.GetInstance().uiHorseRideCreator.Hide(null);
				entity.GetFSM().ChangeState(NormalState.Instance);
				return true;
			}
			return false;
		}

		void ShowGameOver(GameCtrlEntity entity)
		{
			UI_Manage.GetInstance().uiHorseRideCreator.SetCurrentWindow(HorseRideWindows.GameOver, UIWindows.PlayingUI);
			entity.m_dGCEdata.m_sCurHrState = HRstates.GameOver;
		}

		void ClearDestination()
		{
			GunParticalEffectsCtrl.GetInstance().DeleteEffect(Effects.DestinationEffect);
			UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos);
		}

		//任务要求的奖牌：0金 1银 2铜 3没有，任务要求不差于某个奖牌
		void CheckMission()
		{
			RideGameOriData data = HorseRideCtrl.GetHorseGameOriData();
			float costTime = UI_Manage.GetInstance().uiHorseRideCreator.GetCostTime();
			// medal starts at 3 (none), and the first threshold the time fits decides the result.
			// A time equal to a threshold counts as meeting it. For example, with gold 30, silver
			// 40 and bronze 50, a time of 42 fails gold and silver and gets 2.
			int medal = 3;
			if (costTime <= data.gold_time)
			{
				medal = 0;
			}
			else if (costTime <= data.silver_time)
			{
				medal = 1;
			}
			else if (costTime <= data.bronze_time)
			{
				medal = 2;
			}
			if (medal < 3)
			{
				// Only a real medal (0 to 2) is stored and reported as a win. A time above
				// bronze_time reports nothing.
				GameCtrl.GetInstance().m_MissionCtrl.m_dMissionData.HorseRideWinSilver = medal;
				GameCtrlStatesTools.SmallGameWin(MiniGameType.HorseRide);
			}
		}
	}
}
