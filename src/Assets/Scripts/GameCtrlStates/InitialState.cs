/*
 * Waits for the GameStart telegram, then picks the first real state from saved flags, checked in
 * this order: tutorial not yet played, revival after death, pending mission replay, and otherwise
 * normal play. Every other message is left unhandled.
 */
using UnityEngine;

namespace GameCtrlStates
{
	/// <summary>
	/// 进入场景，角色还在生成：等GameStart(此前玩家已收到BeControlled开始受控)
	/// </summary>
	class InitialState : State<GameCtrlEntity>
	{
		private InitialState() { }

		private static InitialState instance;
		public static InitialState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new InitialState();
				}
				return instance;
			}
		}

		public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
		{
			switch (telegram.msg)
			{
			case FSMMessageType.GameStart:
				if (!GameDataSave.HasPlayedTutorial)
				{
					entity.GetFSM().ChangeState(TutorialState.Instance);
				}
				else if (GameDataSave.ShouldRevival)
				{
					//死亡后在酒馆醒来
					GameDataSave.ShouldRevival = false;
					GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_WakeUp);
					entity.GetFSM().ChangeState(NormalState.Instance);
				}
				else if (GameDataSave.ShouldReplayMission)
				{
					entity.GetFSM().ChangeState(ReplayMissionState.Instance);
				}
				else
				{
					entity.GetFSM().ChangeState(NormalState.Instance);
				}
				return true;
			}
			return false;
		}
	}
}
