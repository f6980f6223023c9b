/*
 * Runs the dart mini game as a GameCtrlEntity state, keeping its sub-step in
 * m_dGCEdata.m_sCurDartState and timing it with the shared m_tTimeRegulator. Enter sets up
 * DartCtrl from the bet and player counts on the dart UI. Execute plays a black effect, waits 0.2
 * s, opens the throwing window and shows each round for 1 s before telling the player to throw.
 * Later steps are driven by messages.
 */
using UnityEngine;

namespace GameCtrlStates
{
	/// <summary>
	/// 飞镖：301倒数，每轮显示轮次后让玩家投掷，一方刚好减到0结束
	/// </summary>
	class DartGameState : State<GameCtrlEntity>
	{
		private DartGameState() { }

		private static DartGameState instance;
		public static DartGameState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DartGameState();
				}
				return instance;
			}
		}

		public override void Enter(GameCtrlEntity entity)
		{
			UI_Dart_Creator uiDartCreator = UI_Manage.GetInstance().uiDartCreator;
			DartCtrl.InitDart(uiDartCreator.GetBetNumber(), uiDartCreator.GetPlayerNumber());
			// Enter only sets Init. The first Execute starts the visible sequence.
			entity.m_dGCEdata.m_sCurDartState = Dartstates.Init;
		}

		public override void Execute(GameCtrlEntity entity)
		{
			switch (entity.m_dGCEdata.m_sCurDartState)
			{
			case Dartstates.Init:
				GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_AcceptDartGame);
				GameCtrlStatesTools.PlayBlackEffect();
				entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
				entity.m_dGCEdata.m_sCurDartState = Dartstates.WaitingBlackEffect;
				break;
			case Dartstates.WaitingBlackEffect:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					//玩家收到后站到投掷位置，切到飞镖相机
					GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_IsBlackInitPlayer);
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Hide, null);
					UI_Manage.GetInstance().uiDartCreator.SetCurrentWindow(DartWindows.Shooting, UIWindows.PlayingUI);
					StartRound(entity);
				}
				break;
			case Dartstates.ShowRound:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_DartBeginShoot);
					entity.m_dGCEdata.m_sCurDartState = Dartstates.Shooting;
				}
				break;
			// Shooting and GameOver do nothing here and wait for messages handled in OnMessage.
			case Dartstates.Shooting:
				break;
			case Dartstates.GameOver:
				break;
			}
		}

		public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
		{
			switch (telegram.msg)
			{
			case FSMMessageType.GameDartNextRound:
				// Each round restarts the 1 s round banner, so a GameDartNextRound arriving at any
				// sub-step goes back to ShowRound.
				StartRound(entity);
				return true;
			case FSMMessageType.GameDartFinish:
				// Finish and give up differ only in which DartCtrl calculation runs before the
				// result window.
				DartCtrl.Calculate();
				ShowGameOver(entity);
				return true;
			case FSMMessageType.GameDartGiveUp:
				DartCtrl.GiveUpCalculate();
				ShowGameOver(entity);
				return true;
			case FSMMessageType.GameDartLeave:
				GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.GameDartLeave);
				DartPosCtrl.GetInstance().SetCameraActive(false);
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Dart_Hide, null);
				// The state changes last, so NormalState.Enter runs after the dart camera and UI
				// are already off.
				entity.GetFSM().ChangeState(NormalState.Instance);
				return true;
			}
			return false;
		}

		void StartRound(GameCtrlEntity entity)
		{
			UI_Manage.GetInstance().uiDartCreator.ShowShootingRound();
			UI_Manage.GetInstance().uiDartCreator.UpdateShootingScore();
			entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(1.0f);
			entity.m_dGCEdata.m_sCurDartState = Dartstates.ShowRound;
		}

		void ShowGameOver(GameCtrlEntity entity)
		{
			UI_Manage.GetInstance().uiDartCreator.SetCurrentWindow(DartWindows.GameOver, UIWindows.PlayingUI);
			entity.m_dGCEdata.m_sCurDartState = Dartstates.GameOver;
		}
	}
}
