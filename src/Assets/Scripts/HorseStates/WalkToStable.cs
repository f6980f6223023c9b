/*
 * Walks a horse to the NV_StableHorseB scene marker through a sub-state stored on the horse. Enter
 * resets it to Init, and Init starts navmesh movement at the maximum walk speed. Walking waits for
 * arrival on the XZ plane, then stops the horse and turns it to the marker's yaw; Reached does
 * nothing. Mission_PlayTouchAni plays the NPC show animation, and other telegrams return false.
 */
using UnityEngine;

namespace HorseStates
{
	/// <summary>
	/// 出现后马走到马棚
	/// </summary>
    class WalkToStable : State<Horse>
	{
		private WalkToStable() { }
		
		private static WalkToStable instance;
		public static WalkToStable Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new WalkToStable();
				}
				return instance;
			}
		}

		#region 基类实现
		public override void Enter(Horse player)
		{
			player.m_sCurWalkToStableStates = WalkToStableStates.Init;
			
		}

		public override void Execute(Horse player)
		{
			switch(player.m_sCurWalkToStableStates)
			{
			case WalkToStableStates.Init:
			{
				Transform tempTransfom = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_StableHorseB);
				player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,
				                                      player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
				player.m_dPlayer.SetNavMesDestination(tempTransfom.position);
				player.m_sCurWalkToStableStates = WalkToStableStates.Walking;
				break;
			}
			case WalkToStableStates.Walking:
			{
				if (player.m_dPlayer.IsArriveXZ())
				{
					player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
					Transform tempTransfom = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_StableHorseB);
					// Only the Y Euler angle of the marker's rotation is used, so the horse takes
					// the marker's heading but not its pitch or roll.
					player.m_dPlayer.RotateToDes(tempTransfom.rotation.eulerAngles.y);
					player.m_sCurWalkToStableStates = WalkToStableStates.Reached;
				}
				break;
			}
			case WalkToStableStates.Reached:
				break;
			}
		}
		
		public override void Exit(Horse player)
		{

		}
		#endregion
		
		public override bool OnMessage(Horse player, Telegram telegram)
		{
			switch(telegram.msg)
			{
			case FSMMessageType.Mission_PlayTouchAni:
			{
				player.m_dPlayer.PlayNpcShow();
				return true;
			}
			default:
				return false;
			}
		}
	}
}
