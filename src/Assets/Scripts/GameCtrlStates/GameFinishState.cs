/*
 * Plays the end-of-game sequence as a GameCtrlEntity state, stepping through GameFinishStates on
 * the shared m_tTimeRegulator. The first Execute hides the playing UI, stops the player from being
 * hit, clears input and plays a black effect. After 0.3 s the player walks out of town for 5 s
 * when the novice village has a walk-to point; otherwise the credits show at once. A skip message
 * restores sound and control, then returns to NormalState.
 */
using UnityEngine;

namespace GameCtrlStates
{
	/// <summary>
	/// 通关(最后一个主线任务完成)：黑屏，主角走出小镇，播放制作人员名单，之后回到正常游戏
	/// </summary>
	class GameFinishState : State<GameCtrlEntity>
	{
		private GameFinishState() { }

		private static GameFinishState instance;
		public static GameFinishState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameFinishState();
				}
				return instance;
			}
		}

		public override void Enter(GameCtrlEntity entity)
		{
			// Resetting to Init on each entry lets the sequence run again if this state is entered
			// a second time.
			entity.m_dGCEdata.m_sCurFinishState = GameFinishStates.Init;
		}

		public override void Execute(GameCtrlEntity entity)
		{
			switch (entity.m_dGCEdata.m_sCurFinishState)
			{
			case GameFinishStates.Init:
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Hide, null);
				GameCtrl.GetInstance().SetCanHitPlayer(false);
				InputPool.ClearAll();
				GameCtrlStatesTools.PlayBlackEffect();
				entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.3f);
				entity.m_dGCEdata.m_sCurFinishState = GameFinishStates.WaitingBlackEffect;
				break;
			case GameFinishStates.WaitingBlackEffect:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					//在新手村就走出小镇，其他场景直接播名单
					if (GameSceneCtrl.GetCurrentScene() == GameScenes.NoviceVillage
						&& ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_GameFinishWalkTo) != null)
					{
						GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_GameFinishWalkOutTown);
						entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(5.0f);
						entity.m_dGCEdata.m_sCurFinishState = GameFinishStates.WalkingOutTown;
					}
					else
					{
						ShowCredits(entity);
					}
				}
				break;
			case GameFinishStates.WalkingOutTown:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					ShowCredits(entity);
				}
				break;
			// Waits here until GameFinish_CreditSkip arrives in OnMessage.
			case GameFinishStates.ShowingCredits:
				break;
			}
		}

		void ShowCredits(GameCtrlEntity entity)
		{
			// Clears the environment music and plays the main theme. OnMessage reverses this pair
			// when the credits end.
			AudioController.GetInstance().ClearMusic(AudioName.env);
			AudioController.GetInstance().PlaySound(AudioName.music_main, 1.0f);
			GetCreditsCreator().Show(UIWindows.PlayingUI);
			entity.m_dGCEdata.m_sCurFinishState = GameFinishStates.ShowingCredits;
		}

		//制作人员名单的界面生成器，放在界面根物体(UI_Manage)下
		UI_Credits_Creator GetCreditsCreator()
		{
			Transform uiRoot = UI_Manage.GetInstance().transform;
			// A creator found anywhere under the UI root is reused, so a new one is built only
			// when none exists there.
			UI_Credits_Creator creator = uiRoot.GetComponentInChildren<UI_Credits_Creator>();
			if (creator == null)
			{
				GameObject go = new GameObject("uiCreditsCreator");
				go.transform.parent = uiRoot;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				creator = go.AddComponent<UI_Credits_Creator>();
			}
			return creator;
		}

		public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
		{
			switch (telegram.msg)
			{
			case FSMMessageType.GameFinish_CreditSkip:
				//名单播完(或跳过)：回到正常游戏
				AudioController.GetInstance().ClearMusic(AudioName.music_main);
				AudioController.GetInstance().PlaySound(AudioName.env, 1.0f);
				GameCtrl.GetInstance().SetCanHitPlayer(true);
				GameCtrlStatesTools.StartPlayerControl(entity);
				// The mission check runs after ChangeState, so NormalState is already current when
				// navigation is refreshed.
				entity.GetFSM().ChangeState(NormalState.Instance);
				GameCtrl.GetInstance().m_MissionCtrl.CheckMissionMainNav();
				return true;
			}
			return false;
		}
	}
}
