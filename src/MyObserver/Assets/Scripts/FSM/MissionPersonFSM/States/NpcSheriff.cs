/*
 * Background routine for the sheriff NPC, built the same way as the groom's: m_sNpcSheriffState
 * steps through Init, Idle, WalkingDes and PickWarrant using two time regulators. Every 1 s in
 * Idle it checks the assigned scene point and walks back if it is more than 0.15 m away on the
 * ground plane. After arriving it waits a random 5–10 s. When the long timer ends while the
 * sheriff stands still, it plays the show animation and sound, waits 95% of the clip, and then
 * rests 30–60 s. No telegrams are handled.
 */
using UnityEngine;

namespace MissionPersonStates
{
    class NpcSheriff: State<MissionPerson>
    {
        static NpcSheriff instance;

        private NpcSheriff() { }

        public static NpcSheriff Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NpcSheriff();
                }
                return NpcSheriff.instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sNpcSheriffState = NpcSheriffStates.Init;
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sNpcSheriffState)
            {
                case NpcSheriffStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        player.m_sNpcSheriffState = NpcSheriffStates.Idle;
                        // The first show comes 30 to 60 s after entering.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(30f, 60f));
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(1f);//看是否该去排班了
                        break;
                    }
                case NpcSheriffStates.Idle:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                        {
                            // Restarts the 1 s check.
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ReEnableRegulator();
                            Transform sPos = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                            if (sPos != null)
                            {
                                Vector3 pPos = player.m_dPlayer.GetPosition();
                                Vector3 sceneP = sPos.position;
                                pPos.y = 0f;
                                sceneP.y = 0f;
                                Vector3 vs2p = pPos - sceneP;
                                // The squared compare needs no square root. 0.0225 is 0.15², so a
                                // 0.2 m offset, with squared length 0.04, starts a walk.
                                if (vs2p.sqrMagnitude > 0.0225f)
                                {
                                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,
                                          player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                                    player.m_dPlayer.SetNavMesDestination(sPos.position);
                                    player.m_sNpcSheriffState = NpcSheriffStates.WalkingDes;
                                }
                                // The rotation target is set even while a walk is starting.
                                player.m_dPlayer.RotateToDes(sPos.rotation.eulerAngles.y);
                            }
                        }

                        // The IsMoving guard keeps the show from starting partway through a walk.
                        if(player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd() && !player.m_dPlayer.IsMoving())
                        {
                            player.m_sNpcSheriffState = NpcSheriffStates.PickWarrant;
                            // For example, a 4 s clip gives a 3.8 s wait.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.PlayNpcShow() * 0.95f);
                            player.AudioNpcSheriffShow();
                        }
                        break;
                    }
                case NpcSheriffStates.WalkingDes:
                    {
                       if (player.m_dPlayer.IsArriveXZ())
                       {
                           player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                           Transform sPos = ScenePosCtrl.GetInstance().GetScenePos(player.m_dPlayerBaseData.m_dAIdata.scenePosType);
                           if (sPos != null)
                           {
                               player.m_dPlayer.RotateToDes(sPos.rotation.eulerAngles.y); ;
                           }
                           player.m_sNpcSheriffState = NpcSheriffStates.Idle;
                           // Unlike the groom, arriving resets the long timer to a shorter 5–10 s.
                           player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(5f, 10f));
                       }
                       break;
                    }
                case NpcSheriffStates.PickWarrant:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_sNpcSheriffState = NpcSheriffStates.Idle;
                            // A new random rest of 30 to 60 s after the show.
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(30f, 60f));
                        }
                        break;
                    }
            }
        }

        public override void Exit(MissionPerson player)
        {
        }

        // All of the states should have this method to deal with the telegram
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            // The sheriff ignores all telegrams.
            return false;
        }
    }
}
