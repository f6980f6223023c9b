using UnityEngine;

//敌对NPC的状态：走到射程内拔枪瞄准、开枪、打完子弹换弹；拿刀的走到身边砍；骑马的在马上开枪，马死了下来步行
namespace EnemyNPCStates
{
    //死亡的子状态，Dead表示没有在死亡过程中
    public enum DieStates
    {
        Dead,
        Init,
        PlayingDieAnimation,
        WaitingToDestroy,
        HasDisappeared,
    }

    //攻击
    public enum AttackStates
    {
        GoToTarget,
        Aiming,
        Reloading,
        KnifeAttacking,
        WaitingNextAttack,
    }

    public class GlobalPlayerState : State<EnemyNPC>
    {
        static GlobalPlayerState instance;

        private GlobalPlayerState() { }

        public static GlobalPlayerState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GlobalPlayerState();
                }
                return instance;
            }
        }

        public override bool OnMessage(EnemyNPC player, Telegram telegram)
        {
            State<EnemyNPC> current = player.GetFSM().GetCurrentState();
            if (current == Die.Instance)
            {
                return true;
            }
            switch (telegram.msg)
            {
                case FSMMessageType.ModelGenerate:
                case FSMMessageType.EnemyAttack:
                case FSMMessageType.RideAttack:
                    player.GetFSM().ChangeState(Attack.Instance);
                    return true;
                case FSMMessageType.Npc_Tutorial:
                    player.GetFSM().ChangeState(TutorialWait.Instance);
                    return true;
                case FSMMessageType.WalkRondom:
                    player.GetFSM().ChangeState(WalkRandom.Instance);
                    return true;
                case FSMMessageType.BeHit:
                    if (EnemyAI.IsDead(player))
                    {
                        player.GetFSM().ChangeState(Die.Instance);
                        return true;
                    }
                    //上半身受击，不打断当前的动作
                    player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.beHit, true);
                    player.AudioBeHit();
                    if (current == WalkRandom.Instance || current == Init.Instance)
                    {
                        player.GetFSM().ChangeState(Attack.Instance);
                    }
                    return true;
                case FSMMessageType.HorseDie:
                    player.GetOffDeadHorse();
                    if (current == Attack.Instance)
                    {
                        player.GetFSM().ChangeState(Attack.Instance);
                    }
                    return true;
                case FSMMessageType.HorseBeHit:
                    return true;
                case FSMMessageType.Die:
                    player.GetFSM().ChangeState(Die.Instance);
                    return true;
            }
            return false;
        }
    }

    //刚生成，等待消息
    public class Init : State<EnemyNPC>
    {
        static Init instance;

        private Init() { }

        public static Init Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Init();
                }
                return instance;
            }
        }
    }

    //新手教程：站着看着主角，等教程让它进攻
    public class TutorialWait : State<EnemyNPC>
    {
        static TutorialWait instance;

        private TutorialWait() { }

        public static TutorialWait Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TutorialWait();
                }
                return instance;
            }
        }

        public override void Enter(EnemyNPC player)
        {
            EnemyAI.StopMoving(player);
            player.m_dPlayer.PlayIdle();
        }

        public override void Execute(EnemyNPC player)
        {
            EnemyAI.FaceMyPlayer(player);
        }
    }

    //在出生点附近游荡，主角走近就进攻
    public class WalkRandom : State<EnemyNPC>
    {
        static WalkRandom instance;

        private WalkRandom() { }

        public static WalkRandom Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WalkRandom();
                }
                return instance;
            }
        }

        public override void Enter(EnemyNPC player)
        {
            player.destination = player.m_dPlayer.GetPosition();
            if (!player.IsRiding())
            {
                EnemyAI.BeginWander(player, Random.Range(1f, 4f));
            }
        }

        public override void Execute(EnemyNPC player)
        {
            if (player.m_dPlayerBaseData.m_dAIdata.canAttack && EnemyAI.IsMyPlayerAlive()
                && EnemyAI.DistanceSqToMyPlayer(player) < EnemyAI.AlertDistance * EnemyAI.AlertDistance)
            {
                player.GetFSM().ChangeState(Attack.Instance);
                return;
            }
            if (player.IsRiding())
            {
                return;
            }
            EnemyAI.UpdateWander(player, player.destination, 3f, 6f);
        }
    }

    //进攻
    public class Attack : State<EnemyNPC>
    {
        static Attack instance;

        private Attack() { }

        public static Attack Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Attack();
                }
                return instance;
            }
        }

        public override void Enter(EnemyNPC player)
        {
            player.m_sCurAttackStates = AttackStates.GoToTarget;
            player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(0f);
        }

        public override void Execute(EnemyNPC player)
        {
            if (!EnemyAI.IsMyPlayerAlive())
            {
                if (player.m_dPlayer.IsMoving())
                {
                    EnemyAI.StopMoving(player);
                    player.m_dPlayer.PlayIdle();
                }
                player.m_sCurAttackStates = AttackStates.GoToTarget;
                return;
            }

            float range = player.GetAttackRange();
            bool inRange = EnemyAI.DistanceSqToMyPlayer(player) <= range * range;
            switch (player.m_sCurAttackStates)
            {
                case AttackStates.GoToTarget:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                    {
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(0.5f);
                        if (inRange)
                        {
                            if (!player.IsRiding())
                            {
                                EnemyAI.StopMoving(player);
                            }
                            EnemyAI.FaceMyPlayer(player);
                            StartAttack(player);
                        }
                        else if (!player.IsRiding())
                        {
                            EnemyAI.RunToMyPlayer(player, range * 0.6f);
                        }
                    }
                    break;
                case AttackStates.Aiming:
                    EnemyAI.FaceMyPlayer(player);
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        if (EnemyAI.DistanceSqToMyPlayer(player) > range * range * 1.44f)
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(0f);
                            player.m_sCurAttackStates = AttackStates.GoToTarget;
                            break;
                        }
                        Shoot(player);
                    }
                    break;
                case AttackStates.Reloading:
                    EnemyAI.FaceMyPlayer(player);
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayerBaseData.m_dAIdata.currentBulletNum = player.m_dPlayerBaseData.m_dAIdata.maxBulletNum;
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayerBaseData.m_dAIdata.attackWaitTime);
                        player.m_sCurAttackStates = AttackStates.Aiming;
                    }
                    break;
                case AttackStates.KnifeAttacking:
                    EnemyAI.FaceMyPlayer(player);
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        if (EnemyAI.DistanceSqToMyPlayer(player) <= (range + 0.5f) * (range + 0.5f))
                        {
                            EnemyAI.HitMyPlayer(player, player.m_dPlayerBaseData.m_dAIdata.attack);
                        }
                        float knifeTime = player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.knifeAttack);
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(knifeTime * (1f - AnimationCtrl.KnifeHitTime1)
                            + player.m_dPlayerBaseData.m_dAIdata.attackWaitTime);
                        player.m_sCurAttackStates = AttackStates.WaitingNextAttack;
                    }
                    break;
                case AttackStates.WaitingNextAttack:
                    EnemyAI.FaceMyPlayer(player);
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(0f);
                        player.m_sCurAttackStates = AttackStates.GoToTarget;
                    }
                    break;
            }
        }

        public override void Exit(EnemyNPC player)
        {
            player.m_sCurAttackStates = AttackStates.GoToTarget;
        }

        //到了攻击距离：拔枪瞄准，或者挥刀
        private void StartAttack(EnemyNPC player)
        {
            if (player.IsUsingGun())
            {
                player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.rightHandsPullOut_01, true);
                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayerBaseData.m_dAIdata.attackWaitTime);
                player.m_sCurAttackStates = AttackStates.Aiming;
            }
            else
            {
                float knifeTime = player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.knifeAttack);
                player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.knifeAttack, true);
                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(knifeTime * AnimationCtrl.KnifeHitTime1);
                player.m_sCurAttackStates = AttackStates.KnifeAttacking;
            }
        }

        //开一枪，按命中率打中主角；子弹打完换弹
        private void Shoot(EnemyNPC player)
        {
            player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.05f, AnimationType.rightHandShoot, true);
            AudioController.GetInstance().PlaySound(AudioName.npc_shoot_pistol, 1.0f);
            if (Random.Range(0f, 1f) < player.m_dPlayerBaseData.m_dAIdata.HitRate)
            {
                EnemyAI.HitMyPlayer(player, player.m_dPlayerBaseData.m_dAIdata.attack);
            }
            player.m_dPlayerBaseData.m_dAIdata.currentBulletNum--;
            if (player.m_dPlayerBaseData.m_dAIdata.currentBulletNum <= 0)
            {
                player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.rightHandReload, true);
                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(AnimationCtrl.rightHandReloadTime);
                player.m_sCurAttackStates = AttackStates.Reloading;
            }
            else
            {
                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayerBaseData.m_dAIdata.attackWaitTime);
            }
        }
    }

    //死亡：播死亡动作，掉落物品，回收
    public class Die : State<EnemyNPC>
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
                return instance;
            }
        }

        public override void Enter(EnemyNPC player)
        {
            player.m_sCurrentDieStates = DieStates.Init;
        }

        public override void Execute(EnemyNPC player)
        {
            switch (player.m_sCurrentDieStates)
            {
                case DieStates.Init:
                    player.m_dPlayer.animationCtrl.StopAnimationLayer1();
                    float dieTime = EnemyAI.BeginDie(player);
                    player.AudioDie();
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.95f * dieTime);
                    player.m_sCurrentDieStates = DieStates.PlayingDieAnimation;
                    break;
                case DieStates.PlayingDieAnimation:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.3f);
                        player.m_sCurrentDieStates = DieStates.WaitingToDestroy;
                    }
                    break;
                case DieStates.WaitingToDestroy:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_sCurrentDieStates = DieStates.HasDisappeared;
                        EnemyAI.FinishDie(player);
                    }
                    break;
                case DieStates.HasDisappeared:
                    break;
            }
        }
    }
}
