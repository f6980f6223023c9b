using UnityEngine;

//食人魔(及首领)的状态：出生后稍等扑向主角，在攻击范围内挥击；不是任务里的食人魔在出生点附近游荡，主角走近才进攻
namespace OgreStates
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

    //被击中的子状态，Dead表示没有在被击中
    public enum BeHitStates
    {
        Dead,
        PlayingBeHit,
    }

    //出生
    public enum EnemyGenerateStates
    {
        Wait,
        Finished,
    }

    //攻击
    public enum AttackStates
    {
        GoToTarget,
        Attacking,
        WaitingNextAttack,
    }

    public class GlobalPlayerState : State<Ogre>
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

        public override bool OnMessage(Ogre player, Telegram telegram)
        {
            bool isDying = player.GetFSM().GetCurrentState() == Die.Instance;
            switch (telegram.msg)
            {
                case FSMMessageType.ModelGenerate:
                    if (!isDying)
                    {
                        player.GetFSM().ChangeState(EnemyGenerate.Instance);
                    }
                    return true;
                case FSMMessageType.WalkRondom:
                    if (!isDying)
                    {
                        player.GetFSM().ChangeState(WalkRandom.Instance);
                    }
                    return true;
                case FSMMessageType.EnemyAttack:
                    if (!isDying)
                    {
                        player.GetFSM().ChangeState(Attack.Instance);
                    }
                    return true;
                case FSMMessageType.BeHit:
                    if (!isDying)
                    {
                        player.GetFSM().ChangeState(EnemyAI.IsDead(player) ? (State<Ogre>)Die.Instance : BeHit.Instance);
                    }
                    return true;
                case FSMMessageType.Die:
                    if (!isDying)
                    {
                        player.GetFSM().ChangeState(Die.Instance);
                    }
                    return true;
            }
            return false;
        }
    }

    //刚生成，等待消息
    public class Init : State<Ogre>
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

    //出生：原地停一会儿再进攻，各只错开
    public class EnemyGenerate : State<Ogre>
    {
        static EnemyGenerate instance;

        private EnemyGenerate() { }

        public static EnemyGenerate Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EnemyGenerate();
                }
                return instance;
            }
        }

        public override void Enter(Ogre player)
        {
            player.m_sCurEnemyGenerateStates = EnemyGenerateStates.Wait;
            EnemyAI.StopMoving(player);
            player.m_dPlayer.PlayIdle();
            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(0.5f, 1.5f));
        }

        public override void Execute(Ogre player)
        {
            switch (player.m_sCurEnemyGenerateStates)
            {
                case EnemyGenerateStates.Wait:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_sCurEnemyGenerateStates = EnemyGenerateStates.Finished;
                        player.GetFSM().ChangeState(Attack.Instance);
                    }
                    break;
                case EnemyGenerateStates.Finished:
                    break;
            }
        }
    }

    //在出生点附近游荡，主角走近就进攻
    public class WalkRandom : State<Ogre>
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

        public override void Enter(Ogre player)
        {
            player.destination = player.m_dPlayer.GetPosition();
            EnemyAI.BeginWander(player, Random.Range(1f, 4f));
        }

        public override void Execute(Ogre player)
        {
            if (player.m_dPlayerBaseData.m_dAIdata.canAttack && EnemyAI.IsMyPlayerAlive()
                && EnemyAI.DistanceSqToMyPlayer(player) < EnemyAI.AlertDistance * EnemyAI.AlertDistance)
            {
                player.GetFSM().ChangeState(Attack.Instance);
                return;
            }
            EnemyAI.UpdateWander(player, player.destination, 3f, 6f);
        }
    }

    //进攻：跑到主角身边，在攻击范围内出手，打完停一会儿再来
    public class Attack : State<Ogre>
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

        public override void Enter(Ogre player)
        {
            player.m_sCurAttackStates = AttackStates.GoToTarget;
            player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(0f);
        }

        public override void Execute(Ogre player)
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

            AnimationType attackAni = AnimationType.attack;
            float attackTime = player.m_dPlayer.animationCtrl.GetAnimationTime(attackAni);
            float hitPoint = player.m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.OgreBoss ?
                AnimationCtrl.OgreBossAttackHit : AnimationCtrl.OgreAttackHit;

            switch (player.m_sCurAttackStates)
            {
                case AttackStates.GoToTarget:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                    {
                        player.GetBestOgreRange();
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(player.bestUpdateTime);
                        if (player.IsInAttackRange(EnemyAI.GetMyPlayerPosition(), 0f))
                        {
                            EnemyAI.StopMoving(player);
                            EnemyAI.FaceMyPlayer(player);
                            player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, attackAni, true);
                            AudioController.GetInstance().PlaySound(AudioName.monster_atk, 1.0f);
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(attackTime * hitPoint);
                            player.m_sCurAttackStates = AttackStates.Attacking;
                        }
                        else
                        {
                            EnemyAI.RunToMyPlayer(player, player.bestRange * 0.5f);
                        }
                    }
                    break;
                case AttackStates.Attacking:
                    EnemyAI.FaceMyPlayer(player);
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        if (player.IsInAttackRange(EnemyAI.GetMyPlayerPosition(), 0.5f))
                        {
                            EnemyAI.HitMyPlayer(player, player.m_dPlayerBaseData.m_dAIdata.attack);
                        }
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(attackTime * (1f - hitPoint)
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
    }

    //被击中：停下播受击动作，然后进攻
    public class BeHit : State<Ogre>
    {
        static BeHit instance;

        private BeHit() { }

        public static BeHit Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BeHit();
                }
                return instance;
            }
        }

        public override void Enter(Ogre player)
        {
            player.beHitAnimation = AnimationType.beHit;
            EnemyAI.StopMoving(player);
            player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, player.beHitAnimation, true);
            AudioController.GetInstance().PlaySound(AudioName.monster_hit, 1.0f);
            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.8f * player.m_dPlayer.animationCtrl.GetAnimationTime(player.beHitAnimation));
            player.m_sCurBeHitStates = BeHitStates.PlayingBeHit;
        }

        public override void Execute(Ogre player)
        {
            if (player.m_sCurBeHitStates == BeHitStates.PlayingBeHit && player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
            {
                player.GetFSM().ChangeState(Attack.Instance);
            }
        }

        public override void Exit(Ogre player)
        {
            player.m_sCurBeHitStates = BeHitStates.Dead;
        }
    }

    //死亡：播死亡动作，掉落物品，回收
    public class Die : State<Ogre>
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

        public override void Enter(Ogre player)
        {
            player.m_sCurrentDieStates = DieStates.Init;
        }

        public override void Execute(Ogre player)
        {
            switch (player.m_sCurrentDieStates)
            {
                case DieStates.Init:
                    player.dieAnimation = AnimationType.die01;
                    float dieTime = EnemyAI.BeginDie(player);
                    AudioController.GetInstance().PlaySound(player.m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.OgreBoss ?
                        AudioName.monster_boss_die : AudioName.monster_die, 1.0f);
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
