/*
 * State objects for the zombie enemy's finite state machine. Each state is a single shared
 * instance created on first access, so a state holds no per-zombie data. Per-zombie progress lives
 * in fields on the Zombies object that the GetStep and SetStep overrides read and write. The
 * generic base classes run the shared enemy logic and call these overrides for zombie-specific
 * answers: which state comes next, which animation to play, how far to stop and whether the target
 * is in reach. A crawling zombie, flagged in its AI data, swaps in crawl variants of the attack,
 * hit and death animations.
 */
using UnityEngine;

//僵尸的状态：出生后稍等扑向主角，在攻击范围内抓咬；不是任务里的僵尸在出生点附近游荡，主角走近才进攻
namespace ZombiesStates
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

    /// <summary>
    /// Supplies the shared global state with the concrete zombie states it switches between, and
    /// with the zombie's own state machine.
    /// </summary>
    public class GlobalPlayerState : MonsterGlobalState<Zombies>
    {
        static GlobalPlayerState instance;

        private GlobalPlayerState() { }

        public static GlobalPlayerState Instance
        {
            get
            {
                // Lazy creation on first read; the private constructor leaves this getter as the
                // only way to obtain the instance.
                if (instance == null)
                {
                    instance = new GlobalPlayerState();
                }
                return instance;
            }
        }

        protected override StateMachine<Zombies> GetFSM(Zombies player) { return player.GetFSM(); }
        protected override State<Zombies> GetGenerateState() { return EnemyGenerate.Instance; }
        protected override State<Zombies> GetWalkRandomState() { return WalkRandom.Instance; }
        protected override State<Zombies> GetAttackState() { return Attack.Instance; }
        protected override State<Zombies> GetBeHitState() { return BeHit.Instance; }
        protected override State<Zombies> GetDieState() { return Die.Instance; }
    }

    //刚生成，等待消息
    public class Init : State<Zombies>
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
    public class EnemyGenerate : MonsterGenerateState<Zombies>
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

        protected override StateMachine<Zombies> GetFSM(Zombies player) { return player.GetFSM(); }
        protected override State<Zombies> GetAttackState() { return Attack.Instance; }
        /// <summary>
        /// The generate step is kept on the zombie rather than on this shared instance, because one
        /// instance serves every zombie.
        /// </summary>
        protected override EnemyGenerateSteps GetStep(Zombies player) { return (EnemyGenerateSteps)player.m_sCurEnemyGenerateStates; }
        protected override void SetStep(Zombies player, EnemyGenerateSteps step) { player.m_sCurEnemyGenerateStates = (EnemyGenerateStates)step; }
    }

    //在出生点附近游荡，主角走近就进攻
    public class WalkRandom : EnemyWalkRandomState<Zombies>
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

        protected override StateMachine<Zombies> GetFSM(Zombies player) { return player.GetFSM(); }
        /// <summary>
        /// The wander center is kept in the zombie's destination field, so anything else that
        /// writes destination also moves the center.
        /// </summary>
        protected override Vector3 GetCenter(Zombies player) { return player.destination; }
        protected override void SetCenter(Zombies player, Vector3 center) { player.destination = center; }
        protected override State<Zombies> GetAttackState() { return Attack.Instance; }
    }

    //进攻：跑到主角身边，在攻击范围内出手，打完停一会儿再来
    public class Attack : EnemyMeleeAttackState<Zombies>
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

        protected override EnemyAttackSteps GetStep(Zombies player) { return (EnemyAttackSteps)player.m_sCurAttackStates; }
        protected override void SetStep(Zombies player, EnemyAttackSteps step) { player.m_sCurAttackStates = (AttackStates)step; }

        protected override AnimationType GetAttackAnimation(Zombies player)
        {
            return player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl ? AnimationType.attackCrawl : AnimationType.attack;
        }

        protected override float GetAttackHitPoint(Zombies player)
        {
            return player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl ? AnimationCtrl.zombiesCrawlAttackHit : AnimationCtrl.zombiesAttackHit1;
        }

        /// <summary>
        /// GetBestZombiesRange refreshes the zombie's bestRange as a side effect. The method then
        /// hands bestUpdateTime back to the base attack state.
        /// </summary>
        protected override float UpdateBestRange(Zombies player)
        {
            player.GetBestZombiesRange();
            return player.bestUpdateTime;
        }

        /// <summary>
        /// Stops at half the last computed best range, e.g. a bestRange of 3 stops the zombie 1.5
        /// away from its target.
        /// </summary>
        protected override float GetStopDistance(Zombies player) { return player.bestRange * 0.5f; }

        protected override bool IsInAttackRange(Zombies player, float offset)
        {
            // The range check is made against the local player's position, not against any stored
            // target.
            return player.IsInAttackRange(EnemyAI.GetMyPlayerPosition(), offset);
        }
    }

    //被击中：停下播受击动作，然后进攻
    public class BeHit : MonsterBeHitState<Zombies>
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

        protected override StateMachine<Zombies> GetFSM(Zombies player) { return player.GetFSM(); }
        protected override State<Zombies> GetAttackState() { return Attack.Instance; }
        protected override EnemyBeHitSteps GetStep(Zombies player) { return (EnemyBeHitSteps)player.m_sCurBeHitStates; }
        protected override void SetStep(Zombies player, EnemyBeHitSteps step) { player.m_sCurBeHitStates = (BeHitStates)step; }

        protected override AnimationType ChooseBeHitAnimation(Zombies player)
        {
            // The chosen animation is also saved on the zombie before being returned.
            player.beHitAnimation = player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl ? AnimationType.beHitCrawl : AnimationType.beHit;
            return player.beHitAnimation;
        }

        protected override void PlayBeHitSound(Zombies player)
        {
            AudioController.GetInstance().PlaySound(AudioName.zombie_hit, 1.0f);
        }
    }

    //死亡：播死亡动作，掉落物品，回收
    public class Die : EnemyDieState<Zombies>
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

        protected override EnemyDieSteps GetStep(Zombies player) { return (EnemyDieSteps)player.m_sCurrentDieStates; }
        protected override void SetStep(Zombies player, EnemyDieSteps step) { player.m_sCurrentDieStates = (DieStates)step; }

        protected override float StartDying(Zombies player)
        {
            // dieAnimation is assigned before EnemyAI.BeginDie runs. The time BeginDie returns
            // becomes the result handed back to the base die state.
            player.dieAnimation = player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl ? AnimationType.dieCrawl : AnimationType.die01;
            float dieTime = EnemyAI.BeginDie(player);
            AudioController.GetInstance().PlaySound(AudioName.zombie_die, 1.0f);
            return dieTime;
        }
    }
}
