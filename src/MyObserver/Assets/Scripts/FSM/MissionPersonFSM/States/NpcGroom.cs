/*
 * Runs a MissionPerson through a grooming routine. It idles at a scene position and every second
 * checks whether it has drifted away, walking back if so. After a random 30–60 second wait it
 * plays a show animation and messages a horse NPC to play its touch animation. Enter resets the
 * sub-state to Init and Execute advances it each tick. The sub-state lives on the person, so one
 * shared instance serves every NPC, and two timers on the person's base data split the work: the
 * first times the wait and the show, the second the position check.
 */
using UnityEngine;

namespace MissionPersonStates
{
    class NpcGroom : State<MissionPerson>
    {
        static NpcGroom instance;

        private NpcGroom() { }

        /// <summary>
        /// Creates the single shared instance on first access; it keeps no per-NPC data of its own.
        /// </summary>
        public static NpcGroom Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NpcGroom();
                }
                return NpcGroom.instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sNpcGroomState = NpcGroomStates.Init;
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sNpcGroomState)
            {
                case NpcGroomStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        player.m_sNpcGroomState = NpcGroomStates.Idle;
                        // The wait before the first show is drawn at random, e.g. 42.5 seconds
                        // from the 30–60 range.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(30f, 60f));
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(1f);//看是否该去排班了
                        break;
                    }
                case NpcGroomStates.Idle:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ReEnableRegulator();
                            Transform sPos = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (sPos != null)
                            {
                                Vector3 pPos = player.m_dPlayer.GetPosition();
                                Vector3 sceneP = sPos.position;
                                // Heights are zeroed so only horizontal distance counts. 0.0225 is
                                // 0.15 squared, so an offset of (0.1, 0.1) gives 0.02 and the NPC
                                // stays put.
                                pPos.y = 0f;
                                sceneP.y = 0f;
                                Vector3 vs2p = pPos - sceneP;
                                if (vs2p.sqrMagnitude > 0.0225f)
                                {
                                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,
                                          player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                                    player.m_dPlayer.SetNavMesDestination(sPos.position);
                                    player.m_sNpcGroomState = NpcGroomStates.WalkingDes;
                                }
                                // Facing is matched to the scene point's yaw whether or not the
                                // NPC starts walking.
                                player.m_dPlayer.RotateToDes(sPos.rotation.eulerAngles.y);
                            }
                        }

                        // The show starts only when the wait has ended and the NPC is standing
                        // still. The horse is looked up once and kept on the person for later
                        // shows.
                        if(player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() && !player.m_dPlayer.IsMoving())
                        {
                            player.m_sNpcGroomState = NpcGroomStates.PickWarrant;
                            if(player.m_dMyHorseOrPlayer == null)
                            {
                                player.m_dMyHorseOrPlayer = MissionCtrl.GetInstance().GetNonTaskPerNpc(ModelBonesType.Horse);
                                //未获取马的信息
                                if(player.m_dMyHorseOrPlayer == null)
                                {
                                    player.m_dPlayerBaseData.m_tTimeRegulator.ReEnableRegulator();
                                    return;
                                }
                            }
                            // The timer is set to 95% of the show length that PlayNpcShow returns,
                            // e.g. 3.8 seconds for a 4 second show, so PickWarrant ends just
                            // before the animation does.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.PlayNpcShow() * 0.95f);
                            //发送消息给马  开始播马儿动画
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.m_dMyHorseOrPlayer.m_player.ID(),
                                    FSMMessageType.Mission_PlayTouchAni);
                            player.AudioNpcGroomShow();
                        }
                    }
                    break;
                case NpcGroomStates.WalkingDes:
                    {
                        // On horizontal arrival the NPC stops, faces the scene point's yaw again
                        // and returns to Idle.
                        if(player.m_dPlayer.IsArriveXZ())
                        {
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                            Transform sPos = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (sPos != null)
                            {
                                player.m_dPlayer.RotateToDes(sPos.rotation.eulerAngles.y);
                            }
                            player.m_sNpcGroomState = NpcGroomStates.Idle;
                        }
                        break;
                    }
                case NpcGroomStates.PickWarrant:
                {
                    // After the show period, a fresh random 30–60 second wait begins.
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_sNpcGroomState = NpcGroomStates.Idle;
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(30f, 60f));
                    }
                break;
                }
            }
        }

        /// <summary>
        /// Nothing to undo here, since Enter resets the sub-state.
        /// </summary>
        public override void Exit(MissionPerson player)
        {
        }

        // All of the states should have this method to deal with the telegram
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            // No telegrams are handled in this state.
            return false;
        }
    }
}
