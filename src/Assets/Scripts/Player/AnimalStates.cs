/*
 * Singleton states for Animal's state machine. GlobalPlayerState turns messages into state
 * changes. Spawn and attack messages send animals with m_dAIdata.canAttack into Attack and all
 * others into WalkRandom. Hits lead to Attack, Flee or Die, and Die is final. The concrete states
 * mostly plug Animal's fields and helpers into the shared enemy base states.
 */
using UnityEngine;

//动物的状态：闲逛；会攻击的动物发现主角就扑上去咬，不会攻击的被打到就跑开
namespace AnimalStates
{
    public class GlobalPlayerState : State<Animal>
    {
        static GlobalPlayerState instance;

        private GlobalPlayerState() { }

        public static GlobalPlayerState Instance
        {
            get
            {
                // Each state is created lazily, and the private constructor keeps it the only
                // instance, so states can be compared by reference.
                if (instance == null)
                {
                    instance = new GlobalPlayerState();
                }
                return instance;
            }
        }

        public override bool OnMessage(Animal player, Telegram telegram)
        {
            State<Animal> current = player.GetFSM().GetCurrentState();
            // Once an animal is in Die, every message is swallowed, so nothing can pull it out.
            if (current == Die.Instance)
            {
                return true;
            }
            // Animals that cannot attack never enter Attack through these messages; they wander or
            // flee instead.
            bool canAttack = player.m_dPlayerBaseData.m_dAIdata.canAttack;
            switch (telegram.msg)
            {
                case FSMMessageType.ModelGenerate:
                case FSMMessageType.EnemyAttack:
                    player.GetFSM().ChangeState(canAttack ? (State<Animal>)Attack.Instance : WalkRandom.Instance);
                    return true;
                case FSMMessageType.WalkRondom:
                case FSMMessageType.Idle:
                    player.GetFSM().ChangeState(WalkRandom.Instance);
                    return true;
                case FSMMessageType.BeHit:
                    // Blood is checked first, so a killing hit goes straight to Die for every
                    // animal type.
                    if (EnemyAI.IsDead(player))
                    {
                        player.GetFSM().ChangeState(Die.Instance);
                    }
                    else if (canAttack)
                    {
                        // A hit during an attack leaves the state as it is instead of entering
                        // Attack again.
                        if (current != Attack.Instance)
                        {
                            player.GetFSM().ChangeState(Attack.Instance);
                        }
                    }
                    else
                    {
                        // This stores where the player stood at the moment of the hit. Flee runs
                        // FleeDistance (15) away from that point.
                        player.dangerPos = EnemyAI.GetMyPlayerPosition();
                        player.GetFSM().ChangeState(Flee.Instance);
                    }
                    return true;
                case FSMMessageType.Die:
                    player.GetFSM().ChangeState(Die.Instance);
                    return true;
            }
            // Messages not handled here return false.
            return false;
        }
    }

    //刚生成，等待消息
    public class Init : State<Animal>
    {
        /// <summary>
        /// Init overrides nothing. The animal leaves it when GlobalPlayerState handles
        /// ModelGenerate or another message.
        /// </summary>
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

    //在出生点附近闲逛，会攻击的动物发现主角就扑上去
    public class WalkRandom : EnemyWalkRandomState<Animal>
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

        protected override StateMachine<Animal> GetFSM(Animal player) { return player.GetFSM(); }
        /// <summary>
        /// The wander centre is Animal.destination, which the base state can move through
        /// SetCenter.
        /// </summary>
        protected override Vector3 GetCenter(Animal player) { return player.destination; }
        protected override void SetCenter(Animal player, Vector3 center) { player.destination = center; }
        /// <summary>
        /// This is the state the base wander state switches to when it starts an attack.
        /// </summary>
        protected override State<Animal> GetAttackState() { return Attack.Instance; }
    }

    //扑咬主角
    public class Attack : EnemyMeleeAttackState<Animal>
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

        /// <summary>
        /// The attack step is stored on the animal because this Attack object is shared by all
        /// animals.
        /// </summary>
        protected override EnemyAttackSteps GetStep(Animal player) { return player.m_sCurAttackStates; }
        protected override void SetStep(Animal player, EnemyAttackSteps step) { player.m_sCurAttackStates = step; }
        protected override AnimationType GetAttackAnimation(Animal player) { return AnimationType.attack; }
        protected override float GetAttackHitPoint(Animal player) { return player.GetAttackHitPoint(); }
        protected override float UpdateBestRange(Animal player) { return 0.5f; }
        /// <summary>
        /// The animal stops at half its attack range: 1.25 for a bear, 0.9 for a wolf and 1 for
        /// other models.
        /// </summary>
        protected override float GetStopDistance(Animal player) { return player.GetAttackRange() * 0.5f; }
        protected override bool IsInAttackRange(Animal player, float offset) { return player.IsInAttackRange(offset); }
        protected override void PlayAttackSound(Animal player) { player.AudioAttack(); }
    }

    //受惊跑开，跑到了再闲逛
    public class Flee : EnemyFleeState<Animal>
    {
        static Flee instance;

        /// <summary>
        /// Passes FleeDistance (15) to the base flee state.
        /// </summary>
        private Flee() : base(FleeDistance) { }

        public static Flee Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Flee();
                }
                return instance;
            }
        }

        public const float FleeDistance = 15f;

        protected override StateMachine<Animal> GetFSM(Animal player) { return player.GetFSM(); }
        protected override State<Animal> GetWalkRandomState() { return WalkRandom.Instance; }
        protected override Vector3 GetDangerPos(Animal player) { return player.dangerPos; }
    }

    //死亡：播死亡动作，掉落物品(皮毛)，回收
    public class Die : EnemyDieState<Animal>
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

        protected override EnemyDieSteps GetStep(Animal player) { return player.m_sCurrentDieStates; }
        protected override void SetStep(Animal player, EnemyDieSteps step) { player.m_sCurrentDieStates = step; }

        /// <summary>
        /// Plays the death animation through EnemyAI.BeginDie and adds the model's death cry. It
        /// returns the animation length to the base state as the dying time.
        /// </summary>
        protected override float StartDying(Animal player)
        {
            float dieTime = EnemyAI.BeginDie(player);
            player.AudioDie();
            return dieTime;
        }
    }
}
