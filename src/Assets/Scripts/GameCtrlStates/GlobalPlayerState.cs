/*
 * Maps game-level telegrams to state changes of the game control FSM, and holds helpers that the
 * per-mode states share. Begin messages for each mini-game switch straight into that game's state
 * singleton, and the mission, replay and finish messages do the same. Leave, give-up and retry
 * messages that reach this handler are swallowed: they return true and cause no change.
 * GameCtrlStatesTools sends telegrams from the entity either to the player-controlled character or
 * to the mission entity through MessageDispatcher. It also fires the black screen effect that the
 * mini-game states here wait 0.2 s on before moving the player.
 */
using UnityEngine;

namespace GameCtrlStates
{
	/// <summary>
	/// 全局状态：当前状态不处理的消息在这里处理——切换到小游戏、重玩任务、通关
	/// </summary>
	class GlobalPlayerState : State<GameCtrlEntity>
	{
		private GlobalPlayerState() { }

		private static GlobalPlayerState instance;
		public static GlobalPlayerState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GlobalPlayerState();
				}
				return instance;
			}
		}

		public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
		{
			switch (telegram.msg)
			{
			case FSMMessageType.GameNormalMission:
				entity.GetFSM().ChangeState(NormalState.Instance);
				return true;
			case FSMMessageType.GameReady2ReplayMission:
				entity.GetFSM().ChangeState(ReplayMissionState.Instance);
				return true;
			case FSMMessageType.GameFinish:
				entity.GetFSM().ChangeState(GameFinishState.Instance);
				return true;
			case FSMMessageType.GameShootPracticeBegin:
				entity.GetFSM().ChangeState(ShootPracticeState.Instance);
				return true;
			case FSMMessageType.GameQuickDrawBegin:
				entity.GetFSM().ChangeState(QuickDrawState.Instance);
				return true;
			case FSMMessageType.GameHorseRideBegin:
				entity.GetFSM().ChangeState(HorseRideState.Instance);
				return true;
			case FSMMessageType.GameDartBegin:
				entity.GetFSM().ChangeState(DartGameState.Instance);
				return true;
			case FSMMessageType.GameTwentyOneBegin:
				entity.GetFSM().ChangeState(TwentyOneState.Instance);
				return true;
			//小游戏还没开始就离开(在进入界面点了返回)：界面自己关掉了，这里没有要做的
			case FSMMessageType.GameShootPracticeLeave:
			case FSMMessageType.GameShootPracticeGiveUp:
			case FSMMessageType.GameQuickDrawLeave:
			case FSMMessageType.GameQuickDrawGiveUp:
			case FSMMessageType.GameQuickDrawRetry:
			case FSMMessageType.GameHorseRideLeave:
			case FSMMessageType.GameHorseRideGiveUp:
			case FSMMessageType.GameDartLeave:
			case FSMMessageType.GameDartGiveUp:
			case FSMMessageType.GameTwentyOneLeave:
			case FSMMessageType.GameTwentyOneGiveUp:
			case FSMMessageType.GameAcceptedMission:
				// Returning true with no action marks these messages as handled.
				// GameAcceptedMission also lands here whenever the current state does not take it
				// itself, as NormalState does.
				return true;
			}
			// Any other message returns false and is left unhandled.
			return false;
		}
	}

	//各状态共用的操作
	static class GameCtrlStatesTools
	{
		//发给玩家控制的角色(MyCtrlPlayer)
		public static void SendToPlayer(GameCtrlEntity entity, FSMMessageType msg)
		{
			// The sender is this entity's ID. The receiver is looked up through GameCtrl on every
			// call, so it follows whichever character m_pCtrlPlayer currently holds.
			MessageDispatcher.Instance.DispatchMsg(entity.ID(), GameCtrl.GetInstance().m_pCtrlPlayer.ID(), msg);
		}

		public static void PlayBlackEffect()
		{
			UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(ScreenColorEffect.Black);
		}

		//玩家恢复自由控制：骑着马就是骑马跑，否则步行
		public static void StartPlayerControl(GameCtrlEntity entity)
		{
			if (GameCtrl.GetInstance().GetIsOnHorse())
			{
				SendToPlayer(entity, FSMMessageType.MyCtrl_RunWithHorse);
			}
			else
			{
				SendToPlayer(entity, FSMMessageType.MyCtrl_RunWithoutHorse);
			}
		}

		//小游戏(任务要求的)赢了一局，告诉任务
		public static void SmallGameWin(MiniGameType gameType)
		{
			GameCtrl gameCtrl = GameCtrl.GetInstance();
			// -1 is passed as the sender ID. The mini-game type travels as the int extra, so the
			// mission side can tell which game was won.
			MessageDispatcher.Instance.DispatchMsg(-1, gameCtrl.m_MissionEntity.ID(), FSMMessageType.Mission_SmallGameWin, (int)gameType);
		}
	}
}
