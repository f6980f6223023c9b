/*
 * Helper routines shared by the enemy, NPC and animal states. Movement helpers take the controlled
 * player's position, pick a target, snap it to the NavMesh and pass it to the model's nav agent.
 * Wandering alternates two timers on PlayerBaseData between standing and walking. HitMyPlayer
 * applies damage to the player's realtime data and triggers the hit effects. Dying has two steps:
 * BeginDie stops the model, turns off its hit boxes, notifies missions and returns the animation
 * length. FinishDie drops loot and hands the model to m_pEnermyGC.
 */
using UnityEngine;

//敌人、NPC、动物的状态共用的做法：找主角、走动、攻击主角、死亡的收尾
public static class EnemyAI
{
    //游荡的敌人发现主角的距离
    public const float AlertDistance = 12f;
    //游荡的范围
    public const float WanderRadius = 5f;

    //主角(骑马时是马)的位置
    public static Vector3 GetMyPlayerPosition()
    {
        return GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
    }

    //水平距离的平方
    public static float DistanceSqXZ(Vector3 a, Vector3 b)
    {
        // The parameters are copies, because Vector3 is a struct, so zeroing y leaves the caller's
        // values alone. For example, (0,5,0) and (3,0,4) give 25.
        a.y = 0f;
        b.y = 0f;
        return (a - b).sqrMagnitude;
    }

    public static float DistanceSqToMyPlayer(PlayerBase enemy)
    {
        return DistanceSqXZ(enemy.m_dPlayer.GetPosition(), GetMyPlayerPosition());
    }

    //主角还活着，可以被攻击
    public static bool IsMyPlayerAlive()
    {
        return !GameCtrl.GetInstance().GetIsPlayerDead();
    }

    //血量没了
    public static bool IsDead(PlayerBase enemy)
    {
        // Zero or negative blood counts as dead, which also covers damage beyond the remaining
        // blood.
        return enemy.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood <= 0;
    }

    //面向主角
    public static void FaceMyPlayer(PlayerBase enemy)
    {
        Vector3 dir = GetMyPlayerPosition() - enemy.m_dPlayer.GetPosition();
        dir.y = 0f;
        // Turning is skipped when standing on the player, where no direction exists.
        if (dir.sqrMagnitude > 0.0001f)
        {
            enemy.m_dPlayer.RotateToDir(dir);
        }
    }

    //停下
    public static void StopMoving(PlayerBase enemy)
    {
        enemy.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
    }

    //跑向主角，停在离主角stopDistance远的地方
    public static void RunToMyPlayer(PlayerBase enemy, float stopDistance)
    {
        Vector3 target = GetMyPlayerPosition();
        // The target is the player's position moved stopDistance back toward the enemy. For
        // example, an enemy at (10,0,0), the player at the origin and stopDistance 1 give (1,0,0).
        Vector3 dir = enemy.m_dPlayer.GetPosition() - target;
        dir.y = 0f;
        if (dir.sqrMagnitude > 0.0001f)
        {
            target += dir.normalized * stopDistance;
        }
        // The target is snapped onto the NavMesh before it becomes the agent's destination.
        MathfVec.SampleNavMesh(ref target, GameCtrl.NavMeshAllMask);
        enemy.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,
            enemy.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
        enemy.m_dPlayer.SetNavMesDestination(target);
    }

    //开始游荡：先站一会儿(m_tTimeRegulator计站的时间，m_tTimeRegulator2计走的时间)
    public static void BeginWander(PlayerBase enemy, float firstWait)
    {
        StopMoving(enemy);
        enemy.m_dPlayer.PlayIdle();
        // Only the standing timer is armed at the start; the walking timer is switched off.
        enemy.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(firstWait);
        enemy.m_dPlayerBaseData.m_tTimeRegulator2.DisableRegulator();
    }

    //游荡：站够了就在center附近走到一个地方，走到了再站一会儿
    public static void UpdateWander(PlayerBase enemy, Vector3 center, float minWait, float maxWait)
    {
        PlayerBaseData data = enemy.m_dPlayerBaseData;
        // When standing time is over, a walk starts and the walk timer is armed at 0.2 s. Arrival
        // is therefore not checked in the first moments after the new destination is set.
        if (data.m_tTimeRegulator.IsTimeEnd())
        {
            data.m_tTimeRegulator.DisableRegulator();
            WalkRandom(enemy, center);
            data.m_tTimeRegulator2.ResetPeriodTime(0.2f);
        }
        else if (data.m_tTimeRegulator2.IsTimeEnd() && enemy.m_dPlayer.IsArriveXZ())
        {
            // The model has arrived after at least 0.2 s of walking. It stands for a random time,
            // so with waits of 2 and 5 the next stand lasts 2 to 5 s.
            data.m_tTimeRegulator2.DisableRegulator();
            StopMoving(enemy);
            enemy.m_dPlayer.PlayIdle();
            data.m_tTimeRegulator.ResetPeriodTime(Random.Range(minWait, maxWait));
        }
    }

    //在center附近随便走到一个地方
    public static void WalkRandom(PlayerBase enemy, Vector3 center)
    {
        // The angle is uniform and the radius runs from 1 to WanderRadius (5). For example, angle
        // 0 and radius 3 give center + (3,0,0).
        float angle = Random.Range(0f, 2f * Mathf.PI);
        float radius = Random.Range(1f, WanderRadius);
        Vector3 target = center + new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * radius;
        // If no NavMesh point is found, the model walks back to center.
        if (!MathfVec.SampleNavMesh(ref target, GameCtrl.NavMeshAllMask))
        {
            target = center;
        }
        enemy.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,
            enemy.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
        enemy.m_dPlayer.SetNavMesDestination(target);
    }

    //从from处跑开distance远
    public static void RunAway(PlayerBase enemy, Vector3 from, float distance)
    {
        Vector3 dir = enemy.m_dPlayer.GetPosition() - from;
        dir.y = 0f;
        // Standing on the danger point gives no direction, so the model runs opposite its heading.
        if (dir.sqrMagnitude < 0.0001f)
        {
            dir = -enemy.m_dPlayer.Heading();
            dir.y = 0f;
        }
        Vector3 target = enemy.m_dPlayer.GetPosition() + dir.normalized * distance;
        // If the NavMesh sample fails, the target is the current position, so the model stays
        // where it is.
        if (!MathfVec.SampleNavMesh(ref target, GameCtrl.NavMeshAllMask))
        {
            target = enemy.m_dPlayer.GetPosition();
        }
        enemy.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,
            enemy.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed);
        enemy.m_dPlayer.SetNavMesDestination(target);
    }

    //打中主角：扣除防御后的血量，屏幕上从敌人那一侧溅血，血量没了主角准备死亡
    public static void HitMyPlayer(PlayerBase enemy, int attack)
    {
        GameCtrl gameCtrl = GameCtrl.GetInstance();
        // Hits are ignored while GameCtrl disallows them and once blood is zero, so the death
        // message below goes out only once.
        if (!gameCtrl.GetCanHitPlayer())
        {
            return;
        }
        MyPlayerRealtimeData playerData = MyPlayerLoader.GetMyPlayerRealtimeData();
        if (playerData.current_blood <= 0)
        {
            return;
        }
        // Defence is a fraction clamped to 0..1, and damage is at least 1. Attack 20 with defence
        // 0.3 deals 14, and defence 1 still deals 1. Attack 5 with defence 0.5 deals 2, because
        // RoundToInt rounds 2.5 to the even number.
        float defence = Mathf.Clamp01(gameCtrl.m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.defence);
        int damage = Mathf.Max(1, Mathf.RoundToInt(attack * (1f - defence)));
        // Blood never drops below zero.
        playerData.current_blood = Mathf.Max(0, playerData.current_blood - damage);
        MissionCtrl.GetInstance().m_dMissionSpecialData.SetPlayerBeHit(true);

        AudioController.GetInstance().PlaySound(AudioName.player_hit, 1.0f);
        UI_Manage.GetInstance().uiCommon.uiScreenEffect.ShowScreenEffect(GetBloodSide(enemy));
        UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateBlood();
        UI_Manage.GetInstance().uiPlayingUICreator.CheckBloodHints();

        // Only the hit that brings blood to zero sends MyCtrl_ReadyToDie to the controlled player.
        if (playerData.current_blood <= 0)
        {
            MessageDispatcher.Instance.DispatchMsg(enemy.ID(), gameCtrl.m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_ReadyToDie);
        }
    }

    //敌人在主角的哪一侧
    private static ScreenColorEffect GetBloodSide(PlayerBase enemy)
    {
        // Compares myPlayer's facing with the direction from the controlled player to the enemy,
        // both flattened to XZ.
        Vector3 heading = GameCtrl.GetInstance().myPlayer.Heading();
        Vector3 dir = enemy.m_dPlayer.GetPosition() - GetMyPlayerPosition();
        heading.y = 0f;
        dir.y = 0f;
        if (dir.sqrMagnitude < 0.0001f || heading.sqrMagnitude < 0.0001f)
        {
            // When the enemy is on top of the player or there is no heading, plain red is shown
            // instead of a side.
            return ScreenColorEffect.Red;
        }
        heading.Normalize();
        dir.Normalize();
        float front = Vector3.Dot(heading, dir);
        float right = Vector3.Cross(heading, dir).y;
        // 0.7071 is cos 45 degrees. Within 45 degrees of the heading is top, and within 45 degrees
        // of straight behind is down.
        if (front >= 0.7071f)
        {
            return ScreenColorEffect.BloodTop;
        }
        if (front <= -0.7071f)
        {
            return ScreenColorEffect.BloodDown;
        }
        // The Y of the cross product is positive when the enemy is to the right. For example,
        // heading (0,0,1) and direction (1,0,0) give 1, which selects BloodRight.
        return right > 0f ? ScreenColorEffect.BloodRight : ScreenColorEffect.BloodLeft;
    }

    //开始死亡，播放人物的死亡动作，返回动作时间
    public static float BeginDie(PlayerBase enemy)
    {
        // PrepareDie runs first. The returned value is the length of the animation that
        // PlayDieAnimation picked.
        PrepareDie(enemy);
        return enemy.m_dPlayer.animationCtrl.GetAnimationTime(enemy.m_dPlayer.PlayDieAnimation());
    }

    //死亡开始时：通知任务、停下、关掉碰撞和阴影
    private static void PrepareDie(PlayerBase enemy)
    {
        Player player = enemy.m_dPlayer;
        MissionEntity missionEntity = GameCtrl.GetInstance().m_MissionEntity;
        // Only enemies that the current mission tracks send Mission_KilledOneEnemy.
        // MissionCtrl.KilledAI is told about every death.
        if (missionEntity.ContainEnemy(enemy))
        {
            MessageDispatcher.Instance.DispatchMsg(enemy.ID(), missionEntity.ID(), FSMMessageType.Mission_KilledOneEnemy, enemy);
        }
        MissionCtrl.GetInstance().KilledAI(player);

        // The minimap enemy hint is keyed by the model's Root.
        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.EnemyPos, player.Root, false);
        player.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
        player.EnableTimeRotate = false;
        // Turning off both hit boxes stops shots from registering on the corpse. GameRegion.SetBox
        // enables them again when the model is set up.
        player.bodyBoxCollider.enabled = false;
        player.headBoxCollider.enabled = false;
        if (player.Shadow != null)
        {
            Object.Destroy(player.Shadow);
            player.Shadow = null;
        }
        //骑着马的敌人死了，告诉马
        if (enemy.m_dMyHorseOrPlayer != null && enemy.m_dMyHorseOrPlayer.m_player != null)
        {
            MessageDispatcher.Instance.DispatchMsg(enemy.ID(), enemy.m_dMyHorseOrPlayer.m_player.ID(), FSMMessageType.RiderDie);
        }

        // An extra Die message goes to the tutorial hint system, only while the tutorial has not
        // been played.
        if (!GameDataSave.HasPlayedTutorial)
        {
            MessageDispatcher.Instance.DispatchMsg(enemy.ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.Die);//PC提示系统
        }
    }

    //死亡动作播完：掉落物品、去掉血条、统计成就、回收模型
    public static void FinishDie(PlayerBase enemy)
    {
        Player player = enemy.m_dPlayer;
        if (enemy.m_dPlayerBaseData.m_dAIdata.hasDropItem)
        {
            // GetDropGoods fills these values; nothing drops when it returns false.
            int itemIDs = -1;
            int itemNum = 0;
            if (MissionCtrl.GetInstance().GetDropGoods(enemy.m_dPlayerBaseData.m_dAIdata.dropItemID, ref itemIDs, ref itemNum))
            {
                // The prefab must carry a DropItemCtrl, which is read right after it is created.
                GameObject goods = Object.Instantiate(Resources.Load(MyString.DropItemPrefab)) as GameObject;
                goods.transform.position = player.GetPosition();
                DropItemCtrl dropItemCtrl = goods.GetComponent<DropItemCtrl>();
                dropItemCtrl.GoodIDs = itemIDs;
                dropItemCtrl.GoodNum = itemNum;
                MissionCtrl.GetInstance().AddDropItems(goods);

                if (!GameDataSave.HasPlayedTutorial)
                {
                    MessageDispatcher.Instance.DispatchMsg(enemy.ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.DropItem, goods.transform.position);
                }
            }
        }

        // The blood bar is keyed by the Neck bone.
        UI_Manage.GetInstance().uiPlayingUIBloods.DestroyBloodPrefab(player.Neck);
        AchievementLoader.GetAchievementRealtimeData().CalculateKillEnemy(enemy.m_dPlayerBaseData.m_dProperty.modelType);//统计成就
        // Restores the flag that PrepareDie cleared, before the model goes to m_pEnermyGC.
        player.EnableTimeRotate = true;
        GameCtrl.GetInstance().m_pEnermyGC.EnemyGC(player);
    }
}
