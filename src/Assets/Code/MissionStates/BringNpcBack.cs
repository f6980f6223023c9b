/*
 * Escorts an NPC back to a destination as a sub-state machine kept in
 * entity.m_dMissiondata.m_sCurBringNpcBack. Init reads the bring-back record for the current
 * mission step and picks a target. If the record has enemies in the current scene, the state waits
 * in KillingEnemy until OnMessage sees the last one die. JudgeRunToDesOrScene then picks either
 * the final spot in this scene or the jump point toward another scene. The run states redraw a
 * minimap path and, near the mission player, send the NPC over. Once Mission_ReachMissionNPC
 * arrives, the stage ends. m_bTag records that the follow and run orders have already gone to the
 * NPC, so they are sent once.
 */
using UnityEngine;

namespace MissionStates
{
    class BringNpcBack : State<MissionEntity>
    {
        /// <summary>
        /// Created on first use and shared. There are no per-entity fields, so all progress is kept
        /// in entity.m_dMissiondata.
        /// </summary>
        static BringNpcBack instance;
        
        private BringNpcBack()
        { }

        public static BringNpcBack Instance
        {
            get
            {
                if(instance == null)
                    instance = new BringNpcBack();
                
                return instance;
            }
        }
        
        /// <summary>
        /// Only rewinds the sub-state; all setup runs on the next Execute.
        /// </summary>
        public override void Enter(MissionEntity entity)
        {
            entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurBringNpcBack)
            {
                case BringNpcBackStates.Init:
                {
                    // Clearing m_bTag here lets the follow orders be sent again for this run of
                    // the state.
                    entity.m_dMissiondata.m_bTag = false;
               
                    int missionID = 0;
                    MissionBaseOriData curMission = null;

                    // The main mission takes precedence over the branch one. The current step
                    // index then selects the bring-back record in mission_IDs.
                    if(GameDataSave.ReceivedCurMissionMain)
                    {
                        missionID = GameDataSave.ReadMissionMainID();
                        curMission = MissionMainLoader.GetMissionOriData(missionID);
                    }
                    else
                    {
                        missionID = GameDataSave.ReadMissionBranchID();
                        curMission = MissionBranchLoader.GetMissionBranchOriData(missionID);
                    }
                    
                    MissionBringBackOriData bringBackOriData 
                        = MissionBringBackLoader
                        .GetMissionBringBackOriData(curMission.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);

                    // In the destination scene the target is the record's scene position.
                    // Elsewhere it is the jump point from the current scene toward the record's
                    // scene, so the escort leaves the scene first.
                    if(bringBackOriData.gameScene == GameSceneCtrl.GetCurrentScene())
                    {
                        entity.SetTargetPos(ScenePosCtrl.GetInstance()
                                  .GetScenePos(bringBackOriData.scenePosType).position);
                    }
                    else
                    {
                        entity.SetTargetPos(ScenePosCtrl.GetInstance()
                                                        .GetSceneJumpPos(GameSceneCtrl.GetCurrentScene(), 
                                                                         bringBackOriData.gameScene).position);
                    }
                    
                    // Enemies hold up the escort only when their kill record belongs to the
                    // current scene. Enemies placed in another scene leave the state going
                    // straight to JudgeRunToDesOrScene.
                    if(bringBackOriData.hasEnemy)
                    {
                        MissionKillEnemyOriData enemyOriData
                            = MissionKillEnemyLoader
                            .GetMissionKillEnemyOriData(bringBackOriData.kill_enemy_id);
                        
                        if(enemyOriData.gameScene == GameSceneCtrl.GetCurrentScene())
                        {
                            entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.KillingEnemy;
                            // A 0.5 period sets how often KillingEnemy retries if the NPC is not
                            // available yet.
                            entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.5f);
                            
                            Player target = entity.GetTargetPlayer();
                            
                           	// The NPC may not exist yet. In that case m_bTag stays false and
                           	// KillingEnemy keeps retrying the orders.
                           	if(target != null)
                            {
								entity.m_dMissiondata.m_bTag = true;

                                // The follow order is sent before the run order, and the run order
                                // carries m_dTargetPos as its extra data.
                                MessageDispatcher.Instance.DispatchMsg(entity.ID(),
                                                                       target.m_player.ID(),
                                                                       FSMMessageType.Mission_FollowPlayer);
                               	MessageDispatcher.Instance.DispatchMsg(entity.ID(), 
                                                                       target.m_player.ID(),
                                                                       FSMMessageType.Mission_RunToDes, 
                                                                       entity.m_dMissiondata.m_dTargetPos);
                                 
                            }
                        }
                    }

                    // Any path other than KillingEnemy goes on to JudgeRunToDesOrScene on the next
                    // Execute call.
                    if(entity.m_dMissiondata.m_sCurBringNpcBack != BringNpcBackStates.KillingEnemy)
                        entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.JudgeRunToDesOrScene;
                    
                    break;
                }
                
                // Entered from Init, or from OnMessage once no enemies remain. It re-reads the
                // mission record because the scene may differ from the one seen in Init.
                case BringNpcBackStates.JudgeRunToDesOrScene:
                {
                    int missionID = 0;
                    MissionBaseOriData curMission = null;

                    if(GameDataSave.ReceivedCurMissionMain)
                    {
                        missionID = GameDataSave.ReadMissionMainID();
                        curMission = MissionMainLoader.GetMissionOriData(missionID);
                    }
                    else
                    {
                        missionID = GameDataSave.ReadMissionBranchID();
                        curMission = MissionBranchLoader.GetMissionBranchOriData(missionID);
                    }
                    
                    MissionBringBackOriData bringBackOriData 
                        = MissionBringBackLoader
                        .GetMissionBringBackOriData(curMission.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);

                    if(bringBackOriData.gameScene == GameSceneCtrl.GetCurrentScene())
                    {
                        Vector3 targetPos 
                            = ScenePosCtrl.GetInstance()
                                .GetScenePos(bringBackOriData.scenePosType).position;
                        
                        // The existing ArrivePos hint is destroyed before the new one is made, so
                        // only the final destination is marked.
                        entity.SetTargetPos(targetPos);
                        
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl
                                 .uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl
                        	.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos,
                                                                                   targetPos,
                                                                                   -1));

                        entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.RunToTargetDest;
                        
                        // Both regulators get 0.5 here. The reset after the if/else then sets
                        // m_tTimeRegulator to 0.1, and that later value is the one that stays.
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.5f);

                        Player npc = entity.GetTargetPlayer();
                            
                        // If the orders already went out in Init or KillingEnemy, m_bTag blocks
                        // sending them again.
                        if(npc != null && !entity.m_dMissiondata.m_bTag)
                        {
                            entity.m_dMissiondata.m_bTag = true;
                            
                            MessageDispatcher.Instance.DispatchMsg(entity.ID(),
                                                                   npc.m_player.ID(),
                                                                   FSMMessageType.Mission_FollowPlayer);
                            MessageDispatcher.Instance.DispatchMsg(entity.ID(), 
                                                                   npc.m_player.ID(),
                                                                   FSMMessageType.Mission_RunToDes, 
                                                                   entity.m_dMissiondata.m_dTargetPos);                               
                        }
                    }
                    else
                    {
                        // When the target is in another scene, the target scene is recorded on the
                        // entity. m_dTargetPos is then set straight to the jump point toward it.
                        entity.SetTargetScene(bringBackOriData.gameScene);
                        
                        entity.m_dMissiondata.m_dTargetPos 
                            = ScenePosCtrl.GetInstance()
                                          .GetSceneJumpPos(GameSceneCtrl.GetCurrentScene(), 
                                                           entity.m_dMissiondata.m_dTargetScene).position;

                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl
                            .GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos,
                                                                        ScenePosCtrl.GetInstance()
                                                                        .GetSceneJumpPos(GameSceneCtrl.GetCurrentScene(), 
                                                                                         bringBackOriData.gameScene).position,
                                                                        -1));
                            
                        // In this branch the ArrivePos hint is added without first destroying an
                        // older one.
                        entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.RunToTargetScene;
                        
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.5f);

                        Player npc = entity.GetTargetPlayer();
                            
                        if(npc != null && !entity.m_dMissiondata.m_bTag)
                        {
                            entity.m_dMissiondata.m_bTag = true;

                            MessageDispatcher.Instance.DispatchMsg(entity.ID(),
                                                                   npc.m_player.ID(),
                                                                   FSMMessageType.Mission_FollowPlayer);
                            MessageDispatcher.Instance.DispatchMsg(entity.ID(), 
                                                                   npc.m_player.ID(),
                                                                   FSMMessageType.Mission_RunToDes, 
                                                                   entity.m_dMissiondata.m_dTargetPos);                               
                        }
                    }                    

                    // Runs after both branches, so m_tTimeRegulator ends with a 0.1 period.
                    // RunToTargetDest polls it for the proximity check.
                    entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.1f);
                    break;
                }
                
                case BringNpcBackStates.KillingEnemy:
                {
                    // Does nothing until the 0.5 period set in Init has elapsed. If the NPC is
                    // still missing, the regulator is re-enabled to try again. Once the orders
                    // have been sent (m_bTag true), it is disabled. The state only leaves
                    // KillingEnemy when OnMessage counts the last enemy.
                    if(entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd())
                    {
                        if(!entity.m_dMissiondata.m_bTag)
                        {
                            Player target = entity.GetTargetPlayer();
                                
                            if(target != null)
                            {
                                entity.m_dMissiondata.m_bTag = true;
                                
                                MessageDispatcher.Instance.DispatchMsg(entity.ID(),
                                                                       target.m_player.ID(),
                                                                       FSMMessageType.Mission_FollowPlayer);
                           		MessageDispatcher.Instance.DispatchMsg(entity.ID(), 
                                                                       target.m_player.ID(),
                                                                       FSMMessageType.Mission_RunToDes, 
                                                                       entity.m_dMissiondata.m_dTargetPos);                               
                            }
                            else
                                entity.m_dMissiondata.m_tTimeRegulator.ReEnableRegulator();
                        }
                        else entity.m_dMissiondata.m_tTimeRegulator.DisableRegulator();
                    }
                    
                    break;
                }
                
                case BringNpcBackStates.RunToTargetScene:
                {
                    // With no NPC, Execute returns early, which also skips the path redraw below.
                    if(entity.GetTargetPlayer() == null)
                        return;
                    
                    // Covers the case where the NPC appeared only after JudgeRunToDesOrScene ran.
                    // The orders are sent once, on the first tick where the NPC exists.
                    if(!entity.m_dMissiondata.m_bTag)
                    {
                        entity.m_dMissiondata.m_bTag = true;
                                
                       	MessageDispatcher.Instance.DispatchMsg(entity.ID(),
                                                               entity.GetTargetPlayer().m_player.ID(),
                                                               FSMMessageType.Mission_FollowPlayer);
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), 
                                                               entity.GetTargetPlayer().m_player.ID(),
                                                               FSMMessageType.Mission_RunToDes, 
                                                               entity.m_dMissiondata.m_dTargetPos);                               
                    }
                        
                    // The path is redrawn on the same regulator and NavMeshAllMask scheme as
                    // RunToTargetDest. Its end point is the scene jump point set by
                    // JudgeRunToDesOrScene.
                    if(entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd())
                    {
                        if(GameCtrl.GetInstance().GetMissionCanDrawPath())
                        {
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();
                            UnityEngine.NavMeshPath path = new UnityEngine.NavMeshPath();

                            if (UnityEngine.NavMesh.CalculatePath(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), 
                                                                 entity.m_dMissiondata.m_dTargetPos, 
                                                                 GameCtrl.NavMeshAllMask, 
                                                                 path))
                                MiniMapCtrl.Instance.DrawPath(path.corners);
                            else
                                MiniMapCtrl.Instance.ClearPath();
                        }
                    }

                    break;
                }

                case BringNpcBackStates.RunToTargetDest:
                {
                    // Same early return and one-time orders as RunToTargetScene.
                    if(entity.GetTargetPlayer() == null)
                        return;
                    
                    if(!entity.m_dMissiondata.m_bTag)
                    {
                        entity.m_dMissiondata.m_bTag = true;
                                
                       	MessageDispatcher.Instance.DispatchMsg(entity.ID(),
                                                               entity.GetTargetPlayer().m_player.ID(),
                                                               FSMMessageType.Mission_FollowPlayer);
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), 
                                                               entity.GetTargetPlayer().m_player.ID(),
                                                               FSMMessageType.Mission_RunToDes, 
                                                               entity.m_dMissiondata.m_dTargetPos);                               
                    }
                        
                    if(entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd())
                    {
                        if(GameCtrl.GetInstance().GetMissionCanDrawPath())
                        {
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();
                            UnityEngine.NavMeshPath path = new UnityEngine.NavMeshPath();

                            if (UnityEngine.NavMesh.CalculatePath(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(), 
                                                                 entity.m_dMissiondata.m_dTargetPos, 
                                                                 GameCtrl.NavMeshAllMask, 
                                                                 path))
                                MiniMapCtrl.Instance.DrawPath(path.corners);
                            else
                                MiniMapCtrl.Instance.ClearPath();
                        }
                    }

                    // Checked on the 0.1 period of m_tTimeRegulator, using horizontal distance
                    // only. The squared gap is compared with 25: a controlled player 4 units from
                    // the mission player gives 16 < 25, which triggers the handover. At 5 units
                    // the gap is 25 and nothing happens. The regulator is not re-enabled here.
                    if(entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd() && entity.m_dMissiondata.m_dMissionPlayer != null)
                    {
                        Vector3 targetDir = entity.m_dMissiondata.m_dMissionPlayer.GetPosition();
                        Vector3 ctrlPlayerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                        
                        targetDir.y = 0;
                        ctrlPlayerPos.y = 0;
                        
                        if((ctrlPlayerPos - targetDir).sqrMagnitude < 5 * 5)
                        {
                            // The mission player plays its talk animation and the state moves on
                            // before the NPC is told to walk over. The message uses sender -1 and
                            // passes the mission player as extra data.
                            entity.m_dMissiondata.m_dMissionPlayer.PlayTalkAni();
                            
                            entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.WaitingNpc2MissionPlayer;

                            MessageDispatcher.Instance.DispatchMsg(-1, entity.GetTargetPlayer().m_player.ID(),
                                                                   FSMMessageType.Mission_RunToMissionNPC, 
                                                                   entity.m_dMissiondata.m_dMissionPlayer);
                        }
                    }

                    
                    break;
                }

                // Idle until Mission_ReachMissionNPC moves the state to TransferNpcFinsh.
                case BringNpcBackStates.WaitingNpc2MissionPlayer:
                break;
                
                case BringNpcBackStates.TransferNpcFinsh:
                {
                    // Clears the minimap path and ArrivePos hint, then lets MissionCtrl start the
                    // next mission stage.
                    MiniMapCtrl.Instance.ClearPath();
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl
                             .uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, null, true);

                    // Go to next mission small stage
                    MissionCtrl.GetInstance().FinishedSmallStage();     
                    break;
                }
            }
        }

        public override void Exit(MissionEntity entity)
        { }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            // OnMessage acts on this entity's sub-state from outside Execute.
            switch(telegram.msg)
            {
                case FSMMessageType.Mission_KilledOneEnemy:
                {
                    // extraInfo is cast straight to PlayerBase. A telegram carrying another type
                    // would throw InvalidCastException.
                    PlayerBase enemyPlayer = (PlayerBase)telegram.extraInfo;
                    
                    // Only enemies the entity still tracks count toward the daily mission and the
                    // mission button. DeleteEnemy runs in every case.
                    if(entity.ContainEnemy(enemyPlayer))
                    {
                        DailyMissionLoader.GetDailyMissionRealtimeData().CalculateEnemy(enemyPlayer);
        				UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
                    }
   
                    entity.DeleteEnemy(enemyPlayer);
                    
                    // When the count reaches zero or below, the next Execute runs
                    // JudgeRunToDesOrScene. This handler can fire in any sub-state.
                    if(entity.GetEnemyLeft() <= 0)
                    {
                        entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.JudgeRunToDesOrScene;
                    }
                    
                    return true;
                }
                case FSMMessageType.Mission_ReachMissionNPC:
                {
                    // This case breaks and falls to return false after changing the sub-state. The
                    // change happens whether or not the NPC came through this state's own order.
                    entity.m_dMissiondata.m_sCurBringNpcBack = BringNpcBackStates.TransferNpcFinsh;
                
                    break;
                }
            }
            
            return false;
        }
    }
}
