/*
 * Holds the states for ogres and ogre bosses: a global handler chooses among spawning, wandering,
 * attacking, being hit and dying, and each state class fills in hooks of a shared generic monster
 * or enemy state. Every state is a lazily created singleton shared by all ogres, so per-ogre
 * progress lives in fields on Ogre, held as the enums declared here and cast to the shared step
 * enums on each read and write. Spawning, wandering and being hit all name Attack as their next
 * state, and the boss differs only in attack hit point and death sound.
 */
using UnityEngine;

//食人魔(及首领)的状态：出生后稍等扑向主角，在攻击范围内挥击；不是任务里的食人魔在出生点附近游荡，主角走近才进攻
namespace OgreStates
{
    //死亡的子状态，Dead表示没有在死亡过程中
    public enum DieStates
    {
        /// <summary>
        /// Die converts between this enum and EnemyDieSteps by integer value, so member order must
        /// match that enum or steps will be misread.
        /// </summary>
        Dead,
        Init,
        PlayingDieAnimation,
        WaitingToDestroy,
        HasDisappeared,
    }

    //被击中的子状态，Dead表示没有在被击中
    public enum BeHitStates
    {
        /// <summary>
        /// Cast to and from EnemyBeHitSteps by integer value in BeHit, so the order here decides
        /// which step each member means.
        /// </summary>
        Dead,
        PlayingBeHit,
    }

    //出生
    public enum EnemyGenerateStates
    {
        /// <summary>
        /// Converted to EnemyGenerateSteps by integer value in EnemyGenerate; the order must stay
        /// aligned with that enum.
        /// </summary>
        Wait,
        Finished,
    }

    //攻击
    public enum AttackStates
    {
        /// <summary>
        /// Cast by integer value to EnemyAttackSteps in Attack, so GoToTarget, Attacking and
        /// WaitingNextAttack map to values 0, 1 and 2 of that enum.
        /// </summary>
        GoToTarget,
        Attacking,
        WaitingNextAttack,
    }

    public class GlobalPlayerState : MonsterGlobalState<Ogre>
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

        /// <summary>
        /// Each hook hands the shared global handler the concrete ogre singleton it should use for
        /// that role.
        /// </summary>
        protected override StateMachine<Ogre> GetFSM(Ogre player) { return player.GetFSM(); }
        protected override State<Ogre> GetGenerateState() { return EnemyGenerate.Instance; }
        protected override State<Ogre> GetWalkRandomState() { return WalkRandom.Instance; }
        protected override State<Ogre> GetAttackState() { return Attack.Instance; }
        protected override State<Ogre> GetBeHitState() { return BeHit.Instance; }
        protected override State<Ogre> GetDieState() { return Die.Instance; }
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
    public class EnemyGenerate : MonsterGenerateState<Ogre>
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

        protected override StateMachine<Ogre> GetFSM(Ogre player) { return player.GetFSM(); }
        /// <summary>
        /// When the spawn wait ends, the shared spawn state is given Attack as the state to
        /// continue into.
        /// </summary>
        protected override State<Ogre> GetAttackState() { return Attack.Instance; }
        protected override EnemyGenerateSteps GetStep(Ogre player) { return (EnemyGenerateSteps)player.m_sCurEnemyGenerateStates; }
        protected override void SetStep(Ogre player, EnemyGenerateSteps step) { player.m_sCurEnemyGenerateStates = (EnemyGenerateStates)step; }
    }

    //在出生点附近游荡，主角走近就进攻
    public class WalkRandom : EnemyWalkRandomState<Ogre>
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

        protected override StateMachine<Ogre> GetFSM(Ogre player) { return player.GetFSM(); }
        protected override Vector3 GetCenter(Ogre player) { return player.destination; }
        protected override void SetCenter(Ogre player, Vector3 center) { player.destination = center; }
        /// <summary>
        /// Supplies Attack as the state to enter once the main player comes close.
        /// </summary>
        protected override State<Ogre> GetAttackState() { return Attack.Instance; }
    }

    //进攻：跑到主角身边，在攻击范围内出手，打完停一会儿再来
    public class Attack : EnemyMeleeAttackState<Ogre>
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

        protected override EnemyAttackSteps GetStep(Ogre player) { return (EnemyAttackSteps)player.m_sCurAttackStates; }
        protected override void SetStep(Ogre player, EnemyAttackSteps step) { player.m_sCurAttackStates = (AttackStates)step; }

        /// <summary>
        /// Both ogre models use the same attack animation; only the hit point below differs.
        /// </summary>
        protected override AnimationType GetAttackAnimation(Ogre player) { return AnimationType.attack; }

        protected override float GetAttackHitPoint(Ogre player)
        {
            // The boss and the plain ogre take the strike moment from different AnimationCtrl
            // constants.
            return player.m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.OgreBoss ?
                AnimationCtrl.OgreBossAttackHit : AnimationCtrl.OgreAttackHit;
        }

        protected override float UpdateBestRange(Ogre player)
        {
            // GetBestOgreRange is called before bestUpdateTime is read, so the returned delay
            // reflects whatever that call leaves on the ogre.
            player.GetBestOgreRange();
            return player.bestUpdateTime;
        }

        protected override void PlayAttackSound(Ogre player)
        {
            AudioController.GetInstance().PlaySound(AudioName.monster_atk, 1.0f);
        }

        /// <summary>
        /// The ogre stops at half its best range, e.g. a bestRange of 3 gives a stop distance of
        /// 1.5.
        /// </summary>
        protected override float GetStopDistance(Ogre player) { return player.bestRange * 0.5f; }

        protected override bool IsInAttackRange(Ogre player, float offset)
        {
            // Range is always measured to the main player's current position, with the offset
            // passed through from the shared attack state.
            return player.IsInAttackRange(EnemyAI.GetMyPlayerPosition(), offset);
        }
    }

    //被击中：停下播受击动作，然后进攻
    public class BeHit : MonsterBeHitState<Ogre>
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

        protected override StateMachine<Ogre> GetFSM(Ogre player) { return player.GetFSM(); }
        protected override State<Ogre> GetAttackState() { return Attack.Instance; }
        protected override EnemyBeHitSteps GetStep(Ogre player) { return (EnemyBeHitSteps)player.m_sCurBeHitStates; }
        protected override void SetStep(Ogre player, EnemyBeHitSteps step) { player.m_sCurBeHitStates = (BeHitStates)step; }

        protected override AnimationType ChooseBeHitAnimation(Ogre player)
        {
            // The chosen animation is also stored on the ogre before being returned, so other code
            // reading beHitAnimation sees the same value.
            player.beHitAnimation = AnimationType.beHit;
            return player.beHitAnimation;
        }

        protected override void PlayBeHitSound(Ogre player)
        {
            AudioController.GetInstance().PlaySound(AudioName.monster_hit, 1.0f);
        }
    }

    //死亡：播死亡动作，掉落物品，回收
    public class Die : EnemyDieState<Ogre>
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

        protected override EnemyDieSteps GetStep(Ogre player) { return (EnemyDieSteps)player.m_sCurrentDieStates; }
        protected override void SetStep(Ogre player, EnemyDieSteps step) { player.m_sCurrentDieStates = (DieStates)step; }

        protected override float StartDying(Ogre player)
        {
            // dieAnimation is set before EnemyAI.BeginDie runs, so that call already finds die01
            // on the ogre.
            player.dieAnimation = AnimationType.die01;
            float dieTime = EnemyAI.BeginDie(player);
            // The boss gets its own death sound; every other model type uses the ordinary monster
            // one.
            AudioController.GetInstance().PlaySound(player.m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.OgreBoss ?
                AudioName.monster_boss_die : AudioName.monster_die, 1.0f);
            // The duration from BeginDie is handed back to the shared die state.
            return dieTime;
        }
    }
}
