/*
 * Runs one bring-back mission step as a small sub-state machine stored in
 * entity.m_dMissiondata.m_sCurBringBootyBack. Enter rewinds it to Init, and each Execute call acts
 * on the current sub-state. Init looks up the current mission step, sets the destination, adds a
 * minimap hint and arms the timers. RunToTargetDest then redraws a navmesh path on the minimap and
 * waits for the controlled player to reach the mission player. TransferBootyFinsh clears the path
 * and the hint and hands control to MissionCtrl.
 */
using UnityEngine;

namespace MissionStates
{
    class BringBootyBack : State<MissionEntity>
    {
        /// <summary>
        /// Created on first use of Instance and shared by every entity in this state; since it has
        /// no other fields, all progress lives on the entity.
        /// </summary>
        static BringBootyBack instance;
        
        private BringBootyBack()
        { }
        
        public static BringBootyBack Instance
        {
            get
            {
                if (instance == null)
                    instance = new BringBootyBack();
                
                return instance;
            }
        }

        /// <summary>
        /// Only rewinds the sub-state. The lookups and setup wait for the first Execute call.
        /// </summary>
        public override void Enter(MissionEntity entity)
        {
            entity.m_dMissiondata.m_sCurBringBootyBack = BringBootyBackStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurBringBootyBack)
            {
                case BringBootyBackStates.Init:
                {
 					MissionUnlockType missionType = MissionUnlockType.Branch;
   					int missionID = 0;
   					MissionBaseOriData curMission = null;

               		// A received main mission wins; otherwise the branch mission is used. Its
               		// mission_IDs list is indexed by GameDataSave.MissionTypeCurrentIndex, so an
               		// index of 2 selects the bring-back record of the third step.
               		if(GameDataSave.ReceivedCurMissionMain)
               		{
                    	missionID = GameDataSave.ReadMissionMainID();
                       	curMission = MissionMainLoader.GetMissionOriData(missionID);
                       	missionType = MissionUnlockType.Main;
                    }
               		else
               		{
               			missionID = GameDataSave.ReadMissionBranchID();
                       	curMission = MissionBranchLoader.GetMissionBranchOriData(missionID);
                       	missionType = MissionUnlockType.Branch;
                    }
                    
                    MissionBringBackOriData oriData 
                        = MissionBringBackLoader
                        .GetMissionBringBackOriData(curMission.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                    
                    // scenePosType is resolved in the current scene, with no check of which scene
                    // the record names.
                    Vector3 targetPos 
                        = ScenePosCtrl.GetInstance()
                          .GetScenePos(oriData.scenePosType).position;

                    entity.SetTargetPos(targetPos);
                    
                    // The ArrivePos hint added here is the one TransferBootyFinsh destroys.
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl
                        .uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos,
                                                                               targetPos,
                                                                               -1));

                    // m_tFirstTimeRegulator, with a 0.5 period, paces the path redraws in
                    // RunToTargetDest.
                    entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                    entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.1f);
                    
                    // Setting the next sub-state last means this setup runs once per Enter.
                    entity.m_dMissiondata.m_sCurBringBootyBack = BringBootyBackStates.RunToTargetDest;
                    
                    break;
                }              
                case BringBootyBackStates.RunToTargetDest:
                    {
                        // Path work happens only when the regulator has elapsed and GameCtrl
                        // allows drawing. ReEnableRegulator is called before the query so the next
                        // redraw can follow.
                        if(entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd())
                        {
                            if(GameCtrl.GetInstance().GetMissionCanDrawPath())
                            {
                                entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();
                                
                                UnityEngine.NavMeshPath path = new UnityEngine.NavMeshPath();

                                // The route runs from the controlled player to m_dTargetPos over
                                // GameCtrl.NavMeshAllMask. If no path is found, the old line is
                                // cleared so a stale route is not shown.
                                if (UnityEngine.NavMesh.CalculatePath(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), 
                                                                     entity.m_dMissiondata.m_dTargetPos, 
                                                                     GameCtrl.NavMeshAllMask, 
                                                                     path))
                                    MiniMapCtrl.Instance.DrawPath(path.corners);
                                else
                                    MiniMapCtrl.Instance.ClearPath();
                            }
                        }

                        // Arrival is measured to the mission player, not to m_dTargetPos, and is
                        // checked only once m_dMissionPlayer is set. Heights are zeroed, so only
                        // horizontal distance counts. Squared lengths are compared with 9: a gap
                        // of 2 gives 4 < 9 and finishes the step, while a gap of exactly 3 gives 9
                        // and does not.
                        if(entity.m_dMissiondata.m_dMissionPlayer != null)
                    	{
                       		Vector3 targetPos = entity.m_dMissiondata.m_dMissionPlayer.GetPosition();
                       		Vector3 ctrlPlayerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();

                       		targetPos.y = 0;
                       		ctrlPlayerPos.y = 0;

                       		if((ctrlPlayerPos - targetPos).sqrMagnitude < 3 * 3)
                       		{
                        		entity.m_dMissiondata.m_sCurBringBootyBack = BringBootyBackStates.TransferBootyFinsh;
                       		}
                    	}
                        
                        break;
                    }                
                case BringBootyBackStates.TransferBootyFinsh:
                    // The path and the ArrivePos hint are removed before MissionCtrl advances to
                    // the next mission stage.
                    MiniMapCtrl.Instance.ClearPath();
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl
                             .uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);

                    // Go to next mission small stage
                    MissionCtrl.GetInstance().FinishedSmallStage();    
                    break;
            }
        }

        public override void Exit(MissionEntity entity)
        { }

        /// <summary>
        /// Every telegram returns false, so this state handles no messages.
        /// </summary>
        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        { return false; }
    }
}
