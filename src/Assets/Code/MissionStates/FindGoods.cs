/*
 * Runs a find-goods mission step as a sub-state machine in
 * entity.m_dMissiondata.m_sCurFindGoodsStates. Init reads the current step's record and waits
 * either in KillingEnemy or in FindngGoods. Neither of those sub-states does anything in Execute.
 * Progress comes from OnMessage: clearing the last tracked enemy moves on to FindngGoods. Hitting
 * the bottle whose ID matches the entity's target moves to Finish. Finish removes the minimap hint
 * on the target object, drops the reference and asks MissionCtrl for the next stage.
 */
using UnityEngine;

namespace MissionStates
{
    class FindGoods : State<MissionEntity>
    {
        /// <summary>
        /// Shared lazily created instance with no per-entity fields; progress lives on the entity.
        /// </summary>
        static FindGoods instance;
        
        private FindGoods()
        { }

        public static FindGoods Instance
        {
            get
            {
                if(instance == null)
                    instance = new FindGoods();
                
                return instance;
            }
        }

        public override void Enter(MissionEntity entity)
        {
            // Only rewinds the sub-state; Init does the lookups on the next Execute.
            entity.m_dMissiondata.m_sCurFindGoodsStates = FindGoodsStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch(entity.m_dMissiondata.m_sCurFindGoodsStates)
            {
                case FindGoodsStates.Init:
                {
                    entity.m_dMissiondata.m_bTag = false;

                    int missionID = 0;
                    MissionBaseOriData curMission = null;
       
                    // As in the other mission states, a received main mission wins over the branch
                    // mission. The current step index selects the find-goods record.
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
                    
                    MissionFindGoodsOriData oriData 
                        = MissionFindGoodsLoader.
                        GetMissionFindGoodsOriData(curMission.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                    
                    if(oriData.hasEnemy)
                    {
                        //Has Killing Enemies
                        entity.m_dMissiondata.m_sCurFindGoodsStates = FindGoodsStates.KillingEnemy;                        
                    }
                    else
                    {
                        // The 0.5 period is set whenever FindngGoods is entered, here or after the
                        // last kill. Execute in this file never reads it.
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                        
                        entity.m_dMissiondata.m_sCurFindGoodsStates = FindGoodsStates.FindngGoods;
                    }
                    
                    break;
                }
                
                // Both waiting sub-states are left only through OnMessage.
                case FindGoodsStates.KillingEnemy:
                {
                    break;
                }
                
                case FindGoodsStates.FindngGoods:
                {
                    break;
                }
                
                case FindGoodsStates.Finish:
                {
                    // The hint is looked up by the target object's transform, so
                    // m_dTargetGameObject must still be set here. It is cleared right after.
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl
                        .uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, entity.m_dMissiondata.m_dTargetGameObject.transform, true);
                    
                    entity.m_dMissiondata.m_dTargetGameObject = null;
                    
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
                    // extraInfo must be a PlayerBase; any other type throws on the cast.
                    PlayerBase enemyPlayer = (PlayerBase)telegram.extraInfo;
                    
                    // Only tracked enemies update daily-mission counts and the mission button.
                    // DeleteEnemy is called either way.
                    if(entity.ContainEnemy(enemyPlayer))
                    {
                        DailyMissionLoader.GetDailyMissionRealtimeData().CalculateEnemy(enemyPlayer);
        				UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
                    }
   
                    entity.DeleteEnemy(enemyPlayer);
                    
                    // When no enemies are left, the state resets the regulator and moves to
                    // FindngGoods.
                    if(entity.GetEnemyLeft() <= 0)
                    {
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                        
                        entity.m_dMissiondata.m_sCurFindGoodsStates = FindGoodsStates.FindngGoods;
                    }                    
                    
                    return true;
                }
                
                case FSMMessageType.Mission_HitCollectableBottle:
                {
                    // extraInfo is unboxed as an int and must be a boxed int. This message is
                    // accepted in every sub-state, so hitting the matching bottle jumps to Finish
                    // even while enemies remain. Other IDs are consumed with no effect.
                    int hitId = (int)telegram.extraInfo;

                    if(hitId == entity.GetTargetID())
                    {
                        entity.m_dMissiondata.m_sCurFindGoodsStates = FindGoodsStates.Finish;
                    }
                    
                    return true;
                }
                
                default:  break;
            }

            return false;
        }
    }
}
