/*
 * Runs a rescue-the-NPC mission step as a sub-state machine in
 * entity.m_dMissiondata.m_sCurSaveNpcStates. After Init, the NPC in m_dTargetPlayer turns toward
 * the controlled player every 0.1 seconds. This happens in KillingEnemy, and in FindngNpc once
 * enemies are cleared. FindngNpc also shows a follow UI prompt when the player is close and hides
 * it when they leave. m_bTag tracks whether that prompt is showing. A Mission_ClickAnimalButton
 * message leads to Finish, which tears down the hint and the prompt and advances the mission
 * stage.
 */
using UnityEngine;

namespace MissionStates
{
    class SaveNpc : State<MissionEntity>
    {
        /// <summary>
        /// Shared, lazily created instance; per-entity progress lives in entity.m_dMissiondata.
        /// </summary>
        static SaveNpc instance;
        
        private SaveNpc()
        { }

        public static SaveNpc Instance
        {
            get
            {
                if(instance == null)
                    instance = new SaveNpc();
                
                return instance;
            }
        }
        
        public override void Enter(MissionEntity entity)
        {
            // Only rewinds the sub-state; setup waits for the next Execute.
            entity.m_dMissiondata.m_sCurSaveNpcStates = SaveNpcStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurSaveNpcStates)
            {
                case SaveNpcStates.Init:
                {
                    // Resets the prompt-shown flag so the first approach in FindngNpc shows the
                    // prompt.
                    entity.m_dMissiondata.m_bTag = false;
                    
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
                    
                    // The enemy flag for this step is read from the find-goods table, looked up by
                    // the current step's ID.
                    MissionFindGoodsOriData oriData 
                        = MissionFindGoodsLoader
                        .GetMissionFindGoodsOriData(curMission.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                    
                    if(oriData.hasEnemy)
                    {
                        //Has Killing Enemies
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.1f);
                       
                        entity.m_dMissiondata.m_sCurSaveNpcStates = SaveNpcStates.KillingEnemy;
                    }
                    else
                    {
                    	entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.1f);
                        
                        entity.m_dMissiondata.m_sCurSaveNpcStates = SaveNpcStates.FindngNpc;
                    }

                    break;                        
                }
                
                case SaveNpcStates.KillingEnemy:
                {
                    // Execute returns until m_dTargetPlayer is assigned.
                    if(entity.m_dMissiondata.m_dTargetPlayer == null)
                        return;

                    if(entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd())
                    {
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();
                        
                        // targetPos is the NPC's position and targetDir is the controlled
                        // player's, both flattened to y = 0. Their difference points horizontally
                        // from the NPC to the player.
                        Vector3 targetPos = entity.m_dMissiondata.m_dTargetPlayer.GetPosition();
                       	Vector3 targetDir = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                        
                        targetPos.y = 0;
                       	targetDir.y = 0;
                        
                        entity.m_dMissiondata.m_dTargetPlayer.RotateToDir(targetDir - targetPos);
                    }

                    break;
                }                
                case SaveNpcStates.FindngNpc:
                {
                    if(entity.m_dMissiondata.m_dTargetPlayer == null)
                        return;

                    if(entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd())
                    {
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();
                        
                        Vector3 targetPos = entity.m_dMissiondata.m_dTargetPlayer.GetPosition();
                       	Vector3 targetDir = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                        
                        targetPos.y = 0;
                       	targetDir.y = 0;
                        
                        entity.m_dMissiondata.m_dTargetPlayer.RotateToDir(targetDir - targetPos);
                    
                        ColliderParam param = null;
                        
                        // The squared horizontal gap is compared with 4.5, about 2.12 units. A
                        // player 1.5 units away gives 2.25, so the prompt appears. At 3 units the
                        // gap is 9, so the prompt hides. m_bTag makes each branch fire only on
                        // crossing, so the talk animation and sound play once per approach.
                        if ((targetPos - targetDir).sqrMagnitude <= 4.5f && !entity.m_dMissiondata.m_bTag)
                        {
                            if(!entity.m_dMissiondata.m_bTag)
                                entity.m_dMissiondata.m_bTag = true;
                                
                            entity.m_dMissiondata.m_dTargetPlayer.PlayTalkAni();
                        
                            AudioController.GetInstance().PlaySound(AudioName.npc_man_talk, 1.0f);

                            param = new ColliderParam();
                            param.collideType = ColliderType.NearNpc;
                            // The prompt is anchored to the NPC's UpperArm and projected using
                            // both the UI camera and the main game camera.
                            param.followPoint = entity.m_dMissiondata.m_dTargetPlayer.UpperArm;

                            UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(true);
                        	UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowTarget(param, 
                                                                                 UI_Manage.GetInstance().uiCamera, 
                                                                                 GameCtrl.GetInstance().cameraCtrl.MainCamera);
                        }
                        else if((targetPos - targetDir).sqrMagnitude > 4.5f && entity.m_dMissiondata.m_bTag)
                        {
                            if (entity.m_dMissiondata.m_bTag)
                                entity.m_dMissiondata.m_bTag = false;
                            
                            UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                        }

                    }
                    
                    break;
                }
                
                case SaveNpcStates.Finish:
                {   
                    // Uses GetTargetPlayer().Root to find the hint and hides the follow prompt.
                    // MissionCtrl then starts the next stage.
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl
                        .uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, entity.GetTargetPlayer().Root, true);
                    UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                    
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
            switch(telegram.msg)
            {
                case FSMMessageType.Mission_KilledOneEnemy:
                {
                    // extraInfo must be a PlayerBase or the cast throws.
                    PlayerBase enemyPlayer = (PlayerBase)telegram.extraInfo;
                    
                    if(entity.ContainEnemy(enemyPlayer))
                    {
                        DailyMissionLoader.GetDailyMissionRealtimeData().CalculateEnemy(enemyPlayer);
        				UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
                    }
   
                    entity.DeleteEnemy(enemyPlayer);
                    
                    // When the last enemy is gone, the state moves to FindngNpc. The period is set
                    // to 0.5 here, not the 0.1 set by Init, so the NPC turns less often after a
                    // fight.
                    if(entity.GetEnemyLeft() <= 0)
                    {
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                        entity.m_dMissiondata.m_sCurSaveNpcStates = SaveNpcStates.FindngNpc;
                    }
                    
                    return true;
                }
                
                // Finishing depends only on this message, in any sub-state. The proximity prompt
                // is one way it can be triggered.
                case FSMMessageType.Mission_ClickAnimalButton:
                {
                    entity.m_dMissiondata.m_sCurSaveNpcStates = SaveNpcStates.Finish;
                    
                    return true;
                }

                case FSMMessageType.Mission_Giveuped:
                {
                    // On give-up, hides the prompt if it is showing and removes the NPC's hint
                    // when the NPC exists. The result is false, and the sub-state is left
                    // unchanged.
                    if (entity.m_dMissiondata.m_bTag)
                        UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);

                    if(entity.GetTargetPlayer() != null)
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl
                            .uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, entity.GetTargetPlayer().Root, true);

                    break;
                }
            }
            
            return false;
        }
    }
}
