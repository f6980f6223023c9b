/*
 * Plays out a mission person's death over several ticks, tracked in m_sCurrentDieStates and timed
 * by the person's shared time regulator. Init clears the minimap hint, stops movement, starts the
 * die animation, disables both hit colliders and the shadow, and plays the death sound.
 * PlayingDieAnimation waits for 95% of the clip. waitingToDestroy waits a further 0.3 s, then may
 * spawn a drop item, removes the blood bar, counts the kill and passes the body to the enemy
 * collector. HasDisappeared is terminal. Exit turns timed rotation back on, and no telegram is
 * handled.
 */
using UnityEngine;

namespace MissionPersonStates
{
    class Die : State<MissionPerson>
    {
        static Die instance;

        private Die() { }

        public static Die Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Die();
                }
                return Die.instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sCurrentDieStates = DieStates.Init;
            // Timed rotation is switched off for the duration of the death, and Exit switches it
            // back on.
            player.m_dPlayer.EnableTimeRotate = false;
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sCurrentDieStates)
            {
                case DieStates.Init:
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.
                        DestroyHint(MiniMapHintsType.EnemyPos, player.m_dPlayer.Root, false);
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                    // The clip returned by PlayDieAnimation is looked up for its length, and the
                    // wait is 95% of that; for example a 2 s clip gives 1.9 s.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.95f * player.m_dPlayer.animationCtrl.GetAnimationTime(player.m_dPlayer.PlayDieAnimation()));
                    // With both the body and head colliders off, the corpse no longer takes
                    // collisions.
                    player.m_dPlayer.bodyBoxCollider.enabled = false;
                    player.m_dPlayer.headBoxCollider.enabled = false;
                    // Advancing in this same tick keeps the one-time Init work from repeating.
                    player.m_sCurrentDieStates = DieStates.PlayingDieAnimation;
                    if (player.m_dPlayer.Shadow != null)
                    {
                        GameObject.Destroy(player.m_dPlayer.Shadow);
                        player.m_dPlayer.Shadow = null;
                    }

                    // The death hint goes to the game controller only while the tutorial has not
                    // been played.
                    if (!GameDataSave.HasPlayedTutorial)
                    {
                        MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.Die);//PC提示系统
                    }
                    player.AudioDie();
                    break;
                case DieStates.PlayingDieAnimation:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // A short 0.3 s pause between the end of the animation and the removal.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.3f);
                        player.m_sCurrentDieStates = DieStates.waitingToDestroy;
                    }
                    break;

                case DieStates.waitingToDestroy:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        if (player.m_dPlayerBaseData.m_dAIdata.hasDropItem)
                        {
                            int itemId = player.m_dPlayerBaseData.m_dAIdata.dropItemID;
                            int itemIDs = -1;
                            int itemNum = 0;
                            // GetDropGoods fills in the item IDs and count through ref. A false
                            // result spawns nothing, but the sequence still goes on to remove the
                            // body.
                            if (MissionCtrl.GetInstance().GetDropGoods(itemId, ref itemIDs, ref itemNum))
                            {
                                Object goodsPrefab = Resources.Load(MyString.DropItemPrefab);
                                // The drop is placed at the dead person's position and registered
                                // with MissionCtrl.
                                GameObject goods = GameObject.Instantiate(goodsPrefab) as GameObject;
                                goods.transform.position = player.m_dPlayer.GetPosition();
                                DropItemCtrl dropItemCtrl = goods.GetComponent<DropItemCtrl>();
                                dropItemCtrl.GoodIDs = itemIDs;
                                dropItemCtrl.GoodNum = itemNum;
                                MissionCtrl.GetInstance().AddDropItems(goods);

                                if (!GameDataSave.HasPlayedTutorial)
                                {
                                    MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.DropItem, goods.transform.position);
                                }
                            }
                        }

                        // Set before the cleanup calls, so every later tick lands in the
                        // HasDisappeared branch and does nothing.
                        player.m_sCurrentDieStates = DieStates.HasDisappeared;
                        UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(player.m_dPlayer.Neck);

                        AchievementLoader.GetAchievementRealtimeData().CalculateKillEnemy(player.m_dPlayerBaseData.m_dProperty.modelType);//统计成就
                        GameCtrl.GetInstance().m_pEnermyGC.EnemyGC(player.m_dPlayer);
                    }
                    break;
                case DieStates.HasDisappeared:
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {
            player.m_dPlayer.EnableTimeRotate = true;
            // If paired with a horse, the person is turned to match the horse's yaw.
            if (player.m_dMyHorseOrPlayer != null)
            {
               player.m_dPlayer.SetRotation(player.m_dMyHorseOrPlayer.GetRotation().eulerAngles.y);
            }
        }
        // All of the states should have this method to deal with the telegram
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            // A dying person ignores all telegrams.
            return false;
        }
    }
}
