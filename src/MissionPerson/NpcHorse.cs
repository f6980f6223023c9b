using UnityEngine;

namespace MissionPersonStates
{
    class NpcHorse : State<MissionPerson>
    {
        private static NpcHorse instance;
        private NpcHorse() { }
        public static NpcHorse Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NpcHorse();

                }
                return NpcHorse.instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sNpcHorseState = NpcHorseStates.Init;
#if DEBUG_MODE
            Debug.Log("NpcHorse Enter");
#endif
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sNpcHorseState)
            {
                case NpcHorseStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        player.m_sNpcHorseState = NpcHorseStates.Idle;
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(1f);
                    }
                    break;

                case NpcHorseStates.Idle:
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
                                    player.m_sNpcHorseState = NpcHorseStates.WalkingDes;
                                }
                                player.m_dPlayer.RotateToDes(sp.rotation.eulerAngles.y);
                            }
                        }
                    }
                    break;

                case NpcHorseStates.WalkingDes:
                    {
                        if (player.m_dPlayer.IsArriveXZ())
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                            Transform sp = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (sp != null)
                            {
                                player.m_dPlayer.RotateToDes(sp.rotation.eulerAngles.y);
                            }
                            player.m_sNpcHorseState = NpcHorseStates.Idle;
                        }
                    }
                    break;

                case NpcHorseStates.PlayingTouch:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_sNpcHorseState = NpcHorseStates.Idle;
                        }
                    }
                    break;
            }

        }

        public override void Exit(MissionPerson player)
        {
#if DEBUG_MODE
            Debug.Log("NpcHorse Exit");
#endif
        }

        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            FSMMessageType e = telegram.msg;
            switch (e)
            {
                case FSMMessageType.Mission_PlayTouchAni:
                    {
                        player.m_dPlayer.PlayNpcShow();
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.PlayNpcShow() * 0.95f);
                        player.m_sNpcHorseState = NpcHorseStates.PlayingTouch;
                        return true;
                    }

            }
            return false;
        }
    }
}
