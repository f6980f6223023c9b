/*
 * Free-roam state: entering it shows the playing UI, and the only message it handles is
 * GameAcceptedMission, which refreshes the replay-mission list. Every mini-game state here returns
 * to this state when left, so this Enter is what brings the playing UI back after them.
 */
using UnityEngine;

namespace GameCtrlStates
{
	/// <summary>
	/// 正常游戏：自由行动、做任务
	/// </summary>
	class NormalState : State<GameCtrlEntity>
	{
		private NormalState() { }

		private static NormalState instance;
		public static NormalState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new NormalState();
				}
				return instance;
			}
		}

		public override void Enter(GameCtrlEntity entity)
		{
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Show, null);
		}

		public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
		{
			switch (telegram.msg)
			{
			case FSMMessageType.GameAcceptedMission:
				//接了任务，可重玩任务列表里的状态跟着变
				UI_Manage.GetInstance().uiReplayMissionCreator.UpdateState();
				return true;
			}
			return false;
		}
	}
}
