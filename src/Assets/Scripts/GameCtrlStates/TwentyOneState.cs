/*
 * Seats the player at the twenty-one table, then leaves the card game to its UI. Enter resets
 * TwentyOneCtrl and the step. Execute sends the accept telegram with a black screen; after 0.2 s
 * it places the player, hides the playing UI, opens the bet window and idles in Playing. Give-up
 * and leave both go through Leave, which tells the player character, hides the table UI and
 * returns to NormalState.
 */
using UnityEngine;

namespace GameCtrlStates
{
	/// <summary>
	/// 二十一点：黑屏后玩家坐到牌桌前，牌局在牌桌界面里进行，离开时回到正常游戏
	/// </summary>
	class TwentyOneState : State<GameCtrlEntity>
	{
		private TwentyOneState() { }

		private static TwentyOneState instance;
		public static TwentyOneState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new TwentyOneState();
				}
				return instance;
			}
		}

		public override void Enter(GameCtrlEntity entity)
		{
			TwentyOneCtrl.InitTO();
			entity.m_dGCEdata.m_sCurToState = TwentyOnestates.Init;
		}

		public override void Execute(GameCtrlEntity entity)
		{
			switch (entity.m_dGCEdata.m_sCurToState)
			{
			case TwentyOnestates.Init:
				GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_AcceptTwentyOneGame);
				GameCtrlStatesTools.PlayBlackEffect();
				entity.m_dGCEdata.m_tTimeRegulator.ResetPeriodTime(0.2f);
				entity.m_dGCEdata.m_sCurToState = TwentyOnestates.WaitingBlackEffect;
				break;
			case TwentyOnestates.WaitingBlackEffect:
				if (entity.m_dGCEdata.m_tTimeRegulator.IsTimeEnd())
				{
					GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.MyCtrl_IsBlackInitPlayer);
					UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Hide, null);
					UI_TwentyOne uiTwentyOne = MonoInstance<UI_TwentyOne>.instance;
					// The window is switched only when the bet window is not already the current
					// one.
					if (uiTwentyOne != null && uiTwentyOne.uiPara.showWhich != TwentyOneWindows.Playing_Bet)
					{
						uiTwentyOne.SetCurrentWindow(TwentyOneWindows.Playing_Bet, UIWindows.PlayingUI);
					}
					entity.m_dGCEdata.m_sCurToState = TwentyOnestates.Playing;
				}
				break;
			case TwentyOnestates.Playing:
				// There is nothing to drive per call; the game ends through a leave or give-up
				// telegram.
				break;
			}
		}

		public override bool OnMessage(GameCtrlEntity entity, Telegram telegram)
		{
			switch (telegram.msg)
			{
			case FSMMessageType.GameTwentyOneGiveUp:
				//牌局中途离开，本局下注输掉
				TwentyOneCtrl.GiveUp = true;
				Leave(entity);
				return true;
			case FSMMessageType.GameTwentyOneLeave:
				Leave(entity);
				return true;
			}
			return false;
		}

		void Leave(GameCtrlEntity entity)
		{
			GameCtrlStatesTools.SendToPlayer(entity, FSMMessageType.GameTwentyOneLeave);
			UI_TwentyOne uiTwentyOne = MonoInstance<UI_TwentyOne>.instance;
			// The table UI is hidden only if its game object is active.
			if (uiTwentyOne != null && uiTwentyOne.gameObject.active)
			{
				uiTwentyOne.Hide(null);
			}
			entity.GetFSM().ChangeState(NormalState.Instance);
		}
	}
}
