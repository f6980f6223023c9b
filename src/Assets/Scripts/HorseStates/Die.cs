/*
 * Runs a horse's death as a three-step sub-state machine kept in m_sCurrentHorseDieStates. Enter
 * notifies the linked rider, and Init stops the horse and starts the death timer. When that timer
 * ends, PlayingDieAnimation spawns any drop and hands the horse to the enemy collector.
 * HasDisappeared then does nothing, so the drop and collection run once.
 */
using System;
using UnityEngine;

namespace HorseStates
{
	/// <summary>
	/// 死亡
	/// </summary>
	class Die : State<Horse>
	{
		private Die() { }
		
		private static Die instance;
		public static Die Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new Die();
				}
				return instance;
			}
		}

		#region 基类实现
		public override void Enter(Horse player)
		{
			//死亡状态
			player.m_sCurrentHorseDieStates = DieStates.Init;
			// A horse with no linked rider skips the HorseDie telegram, which is sent with sender
			// -1.
			if (null != player.m_dMyHorseOrPlayer)
			{
				MessageDispatcher.Instance.DispatchMsg(-1, player.m_dMyHorseOrPlayer.m_player.ID(), FSMMessageType.HorseDie);
			}
		}

		public override void Execute(Horse player)
		{
			switch(player.m_sCurrentHorseDieStates)
			{
			case DieStates.Init:
				player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
				player.m_dPlayer.DisableAllCollider();
				// The regulator's period is whatever PlayHorseToDie returns, so the next step
				// waits that long.
				player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.PlayHorseToDie());
				player.m_sCurrentHorseDieStates = DieStates.PlayingDieAnimation;
				player.AudioDie();
				break;
			case DieStates.PlayingDieAnimation:
				if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
				{
					//生成掉落物品
					if (player.m_dPlayerBaseData.m_dAIdata.hasDropItem)
					{
						int tempgoodID = player.m_dPlayerBaseData.m_dAIdata.dropItemID;
						int tempRGoodID = -1;
						int tempNum = 0;
						// GetDropGoods resolves dropItemID to the good ID and count through its
						// ref arguments; nothing is spawned when it returns false.
						if (MissionCtrl.GetInstance().GetDropGoods(tempgoodID, ref tempRGoodID, ref tempNum))
						{
							UnityEngine.Object tempObject = Resources.Load(MyString.DropItemPrefab);
							GameObject tempDrop = MonoBehaviour.Instantiate(tempObject) as GameObject;
							tempDrop.transform.position = player.m_dPlayer.GetPosition();
							DropItemCtrl scripts = tempDrop.GetComponent<DropItemCtrl>();
							scripts.GoodIDs = tempRGoodID;
							scripts.GoodNum = tempNum;
							MissionCtrl.GetInstance().AddDropItems(tempDrop);
						}
					}
					player.m_sCurrentHorseDieStates = DieStates.HasDisappeared;
					GameCtrl.GetInstance().m_pEnermyGC.EnemyGC(player.m_dPlayer);
				}
				break;
			case DieStates.HasDisappeared:
				break;
			}
		}

		public override void Exit(Horse player)
		{

		}
		#endregion

		public override bool OnMessage(Horse player, Telegram telegram)
		{
			return false;
		}
	}
}
