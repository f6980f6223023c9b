using UnityEngine;

namespace MissionPersonStates
{
    class Dancer : State<MissionPerson>
    {
        private static Dancer instance;
        private Dancer() { }
        public static Dancer Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Dancer();

                }
                return Dancer.instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sDancerState = DancerStates.Init;
#if DEBUG_MODE
            Debug.Log("Dancer Enter");
#endif
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sDancerState)
            {
                case DancerStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        player.m_sDancerState = DancerStates.Idle;
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(1f, 10f));
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(1f);
                    }
                    break;

                case DancerStates.Idle:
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
                                    player.m_sDancerState = DancerStates.WalkingDes;
                                    return;
                                }
                                player.m_dPlayer.RotateToDes(sp.rotation.eulerAngles.y);
                            }
                        }
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_sDancerState = DancerStates.Dancing;
                            player.m_dPlayer.PlayNpcShow();
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(5, 11) * player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.dance_pro01));
                            return;
                        }

                        if (player.m_dPlayerBaseData.m_tTimeRegulator3.IsTimeEnd())
                        {
                            player.m_dPlayer.PlayIdleAdd();
                            player.m_dPlayerBaseData.m_tTimeRegulator3.ResetPeriodTime(UnityEngine.Random.Range(10f, 20f));
                        }
                    }
                    break;

                case DancerStates.WalkingDes:
                    {
                        if (player.m_dPlayer.IsArriveXZ())
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                            Transform sp = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (sp != null)
                            {
                                player.m_dPlayer.RotateToDes(sp.rotation.eulerAngles.y);
                            }
                            player.m_sDancerState = DancerStates.Idle;
                        }
                    }
                    break;

                case DancerStates.Dancing:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_dPlayer.PlayLayerTopTransition();
                            player.m_sDancerState = DancerStates.Idle;
                            player.m_dPlayerBaseData.m_tTimeRegulator3.ResetPeriodTime(UnityEngine.Random.Range(3f, 5f));
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(30f, 60f));
                        }
                    }
                    break;

            }
        }

        public override void Exit(MissionPerson player)
        {
#if DEBUG_MODE
            Debug.Log("Dancer Exit");
#endif
        }

        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            return false;
        }

    }
}
