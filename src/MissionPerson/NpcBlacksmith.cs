using UnityEngine;

namespace MissionPersonStates
{
    class NpcBlacksmith : State<MissionPerson>
    {
        private static NpcBlacksmith instance;
        private NpcBlacksmith() { }
        public static NpcBlacksmith Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NpcBlacksmith();

                }
                return NpcBlacksmith.instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sNpcBlacksmithState = NpcBlacksmithStates.Init;
#if DEBUG_MODE
            Debug.Log("NpcBlacksmith Enter");
#endif
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sNpcBlacksmithState)
            {
                case NpcBlacksmithStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        player.m_sNpcBlacksmithState = NpcBlacksmithStates.Idle;
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(1f);
                    }
                    break;

                case NpcBlacksmithStates.Idle:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ReEnableRegulator();
                            Transform sp = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (sp != null)
                            {
                                Vector3 position = player.m_dPlayer.GetPosition();
                                Vector3 spPos = sp.position;
                                position.y = 0;
                                spPos.y = 0;
                                Vector3 tem = position - spPos;
                                if (tem.sqrMagnitude > 0.0225f)
                                {
                                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                                    player.m_dPlayer.SetNavMesDestination(sp.position);
                                    player.m_sNpcBlacksmithState = NpcBlacksmithStates.WalkingDes;
                                }
                                else
                                {
                                    player.m_sNpcBlacksmithState = NpcBlacksmithStates.Working;
                                    player.m_dPlayer.PlayNpcShow();
                                }
                                player.m_dPlayer.RotateToDes(sp.rotation.eulerAngles.y);
                            }
                        }
                    }
                    break;

                case NpcBlacksmithStates.WalkingDes:
                    {
                        if (player.m_dPlayer.IsArriveXZ())
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                            Transform sp = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (sp != null)
                            {
                                player.m_dPlayer.RotateToDes(sp.rotation.eulerAngles.y);
                            }
                            player.m_sNpcBlacksmithState = NpcBlacksmithStates.Idle;
                        }
                    }
                    break;

                case NpcBlacksmithStates.Working:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ReEnableRegulator();
                            Transform sp = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (sp != null)
                            {
                                Vector3 position = player.m_dPlayer.GetPosition();
                                Vector3 spPos = sp.position;
                                position.y = 0;
                                spPos.y = 0;
                                Vector3 tem = position - spPos;
                                if (tem.sqrMagnitude > 0.0225f)
                                {
                                    player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.3f, AnimationType.bothHandsIdle_01_ForTransition, 0, true);
                                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                                    player.m_dPlayer.SetNavMesDestination(sp.position);
                                    player.m_sNpcBlacksmithState = NpcBlacksmithStates.WalkingDes;
                                    return;
                                }
                                player.m_dPlayer.RotateToDes(sp.rotation.eulerAngles.y);
                            }

                        }
                    }
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {
#if DEBUG_MODE
            Debug.Log("NpcBlacksmith Exit");
#endif
        }

        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            return false;
        }
    }
}
