using UnityEngine;

namespace MissionPersonStates
{
    class NpcShopowner : State<MissionPerson>
    {
        private static NpcShopowner instance;
        private NpcShopowner() { }
        public static NpcShopowner Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NpcShopowner();

                }
                return NpcShopowner.instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sNpcShopownerState = NpcShopownerStates.Init;
#if DEBUG_MODE
            Debug.Log("NpcShopowner Enter");
#endif
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sNpcShopownerState)
            {
                case NpcShopownerStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        player.m_sNpcShopownerState = NpcShopownerStates.Idle;
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(5f, 10f));
                    }
                    break;

                case NpcShopownerStates.Idle:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_sNpcShopownerState = NpcShopownerStates.ClearingTable;
                            player.m_dPlayer.PlayNpcShow();
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(5, 11) * player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.NPC_Shopowner_show));
                        }
                    }
                    break;

                case NpcShopownerStates.ClearingTable:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.3f, AnimationType.bothHandsIdle_01_ForTransition, 0, true);
                            player.m_sNpcShopownerState = NpcShopownerStates.Idle;
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(30f, 60f));
                        }
                    }
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {
#if DEBUG_MODE
            Debug.Log("NpcShopowner Exit");
#endif
        }

        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            return false;
        }

    }
}
