using UnityEngine;

namespace MissionStates
{
    class RunToDestinationState : State<MissionEntity>
    {
        private static RunToDestinationState instance;
        private RunToDestinationState() { }
        public static RunToDestinationState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RunToDestinationState();
                }
                return RunToDestinationState.instance;
            }
        }

        public override void Enter(MissionEntity entity)
        {
            entity.m_dMissiondata.m_sCurRunToDestState = RunToDestinationStates.Init;
#if DEBUG_MODE
            Debug.Log("RunToDestinationState Enter");
#endif
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurRunToDestState)
            {
                case RunToDestinationStates.Init:
                    {
                        entity.m_dMissiondata.m_sCurRunToDestState = RunToDestinationStates.RunToDes;
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                    }
                    break;

                case RunToDestinationStates.RunToDes:
                    {
                        if (entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd() && GameCtrl.GetInstance().GetMissionCanDrawPath())
                        {
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();
                            NavMeshPath pPath = new NavMeshPath();
                            if (NavMesh.CalculatePath(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), entity.m_dMissiondata.m_dTargetPos, GameCtrl.NavMeshAllMask, pPath))
                            {
                                MiniMapCtrl.Instance.DrawPath(pPath.corners);
                            }
                            else
                            {
                                MiniMapCtrl.Instance.ClearPath();
                            }
                        }
                    }
                    break;

                case RunToDestinationStates.Finished:
                    {
                    }
                    break;
            }

        }

        public override void Exit(MissionEntity entity)
        {
            MiniMapCtrl.Instance.ClearPath();
            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos);
#if DEBUG_MODE
            Debug.Log("RunToDestinationState Exit");
#endif
        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            FSMMessageType e = telegram.msg;
            switch (e)
            {
                case FSMMessageType.Mission_DestinationArrive:
                    {
                        GameCtrl.GetInstance().m_MissionCtrl.FinishedSmallStage();
                        return true;
                    }

            }
            return false;
        }

    }
}
