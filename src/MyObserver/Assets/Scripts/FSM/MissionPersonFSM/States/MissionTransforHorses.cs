/*
 * Scripted horse handover, run as a sub-state machine in m_sCurMissionTransforHorsesState and
 * moved on both by Execute and by telegrams. The person runs to the Groom_show point of the
 * player's horse, giving up after 5 s, then faces the horse and reports Mission_ArrivePos to the
 * mission entity. A Mission_PlayTouchAni telegram snaps the person into place for the touch
 * animation; afterwards it reports Mission_TouchAniFinish and waits. Mission_BringHorseFinished
 * starts the return trip: the paired horse's layers are restored, the horse is told to follow, and
 * the person walks to the stable spot and faces its rotation. In Finished, each time the first
 * regulator's 8 s period ends, it signals the horse, plays its own show animation and plays the
 * show sound.
 */
using UnityEngine;

namespace MissionPersonStates
{
    class MissionTransforHorses: State<MissionPerson>
    {
        static MissionTransforHorses instance;

        private MissionTransforHorses() { }

        public static MissionTransforHorses Instance
        {
            get
            {
                if(instance == null)
                {
                    instance = new MissionTransforHorses();
                }
            return MissionTransforHorses.instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            // Entering always restarts the handover from Init.
            player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.Init;
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sCurMissionTransforHorsesState)
            {
                case MissionTransforHorsesStates.Init:
                    // The target is the show point on the controlled player's horse, not on the
                    // paired horse.
                    Vector3 vTargetPos = GameCtrl.GetInstance().m_pCtrlPlayer.myHorse.Groom_show.position;
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,
                                  player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
                    player.m_dPlayer.SetNavMesDestination(vTargetPos);
                    // A 5 s cap, so a path that never arrives still ends the run.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(5f);
                    player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.RunToHorse;
                    break;
                case MissionTransforHorsesStates.RunToHorse:
                    // Either arrival on the XZ plane or the timeout moves on to ArriveDes.
                    if (player.m_dPlayer.IsArriveXZ() || player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        Vector3 dir = GameCtrl.GetInstance().m_pCtrlPlayer.myHorse.GetPosition() - player.m_dPlayer.GetPosition();
                        // Flattening the direction limits the turn to yaw only.
                        dir.y = 0;
                        player.m_dPlayer.RotateToDir(dir);
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(-1f);
                        player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.ArriveDes;
                    }
                    break;
                case MissionTransforHorsesStates.ArriveDes:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // The regulator is disabled here, and the sub-state stays ArriveDes until
                        // a telegram moves it on.
                        player.m_dPlayerBaseData.m_tTimeRegulator.DisableRegulator();
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().m_MissionEntity.ID(),
                                FSMMessageType.Mission_ArrivePos);
                    }
                    break;
                case MissionTransforHorsesStates.TouchingHorse:
                    // The wait set by Mission_PlayTouchAni ends here, at 90% of the show clip.
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().m_MissionEntity.ID(),
                             FSMMessageType.Mission_TouchAniFinish);
                        player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.Waitting;
                    }
                    break;
                // Waitting has no work per tick; the next step comes from
                // Mission_BringHorseFinished.
                case MissionTransforHorsesStates.Waitting:
                    break;
                case MissionTransforHorsesStates.HorseReadyToGo:
                    // Reached 0.1 s after Mission_BringHorseFinished set this sub-state.
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        //恢复马的layer
                        GameObject horse = player.m_dMyHorseOrPlayer.gameObject;
                        Transform[] alltransforms = horse.GetComponentsInChildren<Transform>();
                        foreach(Transform trans in alltransforms)
                        {
                            // GetComponentsInChildren includes the horse's root transform, so the
                            // whole hierarchy goes back to the default layer.
                            trans.gameObject.layer = GameCtrl.DefaultLayer;
                        }
                        //发送消息给马  开始牵马过去
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.m_dMyHorseOrPlayer.m_player.ID(),
                                FSMMessageType.Mission_BringHorseBack);
                        // A half-second gap after telling the horse, before the person starts
                        // walking.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.5f);
                        player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.GroomReadtToGo;
                    }
                    break;
                case MissionTransforHorsesStates.GroomReadtToGo:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        //开始牵马回去
                        Transform sPos = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_StableGroomB);
                        // Walk speed rather than run speed while leading the horse back.
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,
                                  player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                        player.m_dPlayer.SetNavMesDestination(sPos.position);
                        player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.bringBackHorse;
                    }
                    break;
                case MissionTransforHorsesStates.bringBackHorse:
                {
                    // There is no timeout here, so the person stays in this sub-state until the
                    // agent reports arrival.
                    if (player.m_dPlayer.IsArriveXZ())
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        Transform sPos = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.NV_StableGroomB);
                        player.m_dPlayer.RotateToDes(sPos.rotation.eulerAngles.y);
                        player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.Finished;
                        // The separate first regulator is used, leaving the main regulator for the
                        // other steps.
                        player.m_dPlayerBaseData.m_tFirstTimeRegulator.ResetPeriodTime(8f);
                    }
                    break;
                }
                case MissionTransforHorsesStates.Finished:
                    if (player.m_dPlayerBaseData.m_tFirstTimeRegulator.IsTimeEnd())
                    {
                        //发送消息给马  开始播马儿动画
                        player.m_dPlayerBaseData.m_tFirstTimeRegulator.ReEnableRegulator();
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), player.m_dMyHorseOrPlayer.m_player.ID(),
                                FSMMessageType.Mission_PlayTouchAni);
                        player.m_dPlayer.PlayNpcShow();
                        player.AudioNpcGroomShow();
                    }
                break;
            }
        }

        public override void Exit(MissionPerson player)
        {
        }

        // All of the states should have this method to deal with the telegram
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                // Snaps the person to the show point's position and yaw, so it lines up with the
                // horse for the paired animation.
                case FSMMessageType.Mission_PlayTouchAni:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        Transform sPos = GameCtrl.GetInstance().m_pCtrlPlayer.myHorse.Groom_show;
                        player.m_dPlayer.SetPosition(sPos.position);
                        player.m_dPlayer.SetRotation(sPos.rotation.eulerAngles.y);

                        //告诉马儿牵手啦
                        GameCtrl.GetInstance().m_pCtrlPlayer.myHorse.PlayNpcShow();

                        // The wait is 90% of the show clip; for example 2 s gives 1.8 s, after
                        // which TouchingHorse sends Mission_TouchAniFinish.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.PlayNpcShow() * 0.9f);
                        player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.TouchingHorse;
                        break;
                    }
                case FSMMessageType.Mission_BringHorseFinished:
                    {
                        // A 0.1 s delay before HorseReadyToGo acts.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.1f);
                        player.m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.HorseReadyToGo;
                        break;
                    }
            }
            // Both handled cases still return false.
            return false;
        }
    }
}
