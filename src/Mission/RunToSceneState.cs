using UnityEngine;

namespace MissionStates
{
    class RunToSceneState : State<MissionEntity>
    {
        private static RunToSceneState instance;
        private RunToSceneState() { }
        public static RunToSceneState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RunToSceneState();
                }
                return RunToSceneState.instance;
            }
        }

        public override void Enter(MissionEntity entity)
        {
            entity.m_dMissiondata.m_sCurRunToSceneState = RunToSceneStates.Init;
#if DEBUG_MODE
            Debug.Log("RunToSceneState Enter" + entity.m_dMissiondata.currentType);
#endif
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurRunToSceneState)
            {
                case RunToSceneStates.Init:
                    {
                        if (GameSceneCtrl.GetCurrentScene() != entity.m_dMissiondata.m_dTargetScene)
                        {
                            entity.m_dMissiondata.m_dTargetPos = ScenePosCtrl.GetInstance().GetSceneJumpPos(GameSceneCtrl.GetCurrentScene(), entity.m_dMissiondata.m_dTargetScene).position;
                            entity.m_dMissiondata.m_sCurRunToSceneState = RunToSceneStates.RunToScene;
                            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, entity.m_dMissiondata.m_dTargetPos,-1));
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);

                        }
                        else
                        {
                            entity.m_dMissiondata.m_sCurRunToSceneState = RunToSceneStates.Finished;

                        }
                    }
                    break;

                case RunToSceneStates.RunToScene:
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

                case RunToSceneStates.Finished:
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
            Debug.Log("RunToSceneState Exit");
#endif
        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            return false;
        }

    }
}
