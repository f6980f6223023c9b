/*
 * Holds the states of a townsperson: a global handler turns incoming messages into switches
 * between wandering, fleeing and dying. Each state is a lazily created singleton shared by every
 * townsperson, so per-character data stays on NonPermanentNpc. Wander, flee and die only fill in
 * hooks of shared generic enemy states, and once Die is current the global handler drops every
 * message.
 */
using UnityEngine;

//普通居民的状态：闲逛、受惊跑开、死亡
namespace NonPermanentNpcStates
{
    public class GlobalPlayerState : State<NonPermanentNpc>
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

        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            // Returning true here marks late hits and wander orders as handled, so nothing can
            // pull a dying character back out of Die.
            if (player.GetFSM().GetCurrentState() == Die.Instance)
            {
                return true;
            }
            switch (telegram.msg)
            {
                case FSMMessageType.ModelGenerate:
                // Spawn, wander and idle orders all lead to the same wandering state.
                case FSMMessageType.WalkRondom:
                case FSMMessageType.Idle:
                    player.GetFSM().ChangeState(WalkRandom.Instance);
                    return true;
                case FSMMessageType.PlayerAttackNpc:
                    // The sender may attach where the danger came from; anything that is not a
                    // Vector3, including null, falls back to the main player's position.
                    player.dangerPos = telegram.extraInfo is Vector3 ? (Vector3)telegram.extraInfo : EnemyAI.GetMyPlayerPosition();
                    player.GetFSM().ChangeState(Flee.Instance);
                    return true;
                case FSMMessageType.BeHit:
                    // Death is checked first, so a killing hit skips the hit animation and sound
                    // and goes straight to Die.
                    if (EnemyAI.IsDead(player))
                    {
                        player.GetFSM().ChangeState(Die.Instance);
                        return true;
                    }
                    player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.beHit, true);
                    player.AudioBeHit();
                    // dangerPos is set before the switch so Flee reads the current player position
                    // rather than an older one.
                    player.dangerPos = EnemyAI.GetMyPlayerPosition();
                    player.GetFSM().ChangeState(Flee.Instance);
                    return true;
                case FSMMessageType.Die:
                    player.GetFSM().ChangeState(Die.Instance);
                    return true;
            }
            // Unlisted messages return false, so the machine sees them as not handled here.
            return false;
        }
    }

    //刚生成，等待消息
    public class Init : State<NonPermanentNpc>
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

    //在出生点附近闲逛
    public class WalkRandom : EnemyWalkRandomState<NonPermanentNpc>
    {
        static WalkRandom instance;

        private WalkRandom() : base(2f, 6f, 4f, 10f) { }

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

        protected override StateMachine<NonPermanentNpc> GetFSM(NonPermanentNpc player) { return player.GetFSM(); }
        /// <summary>
        /// The wander centre is stored on the character, so the single shared state can serve many
        /// townspeople.
        /// </summary>
        protected override Vector3 GetCenter(NonPermanentNpc player) { return player.destination; }
        protected override void SetCenter(NonPermanentNpc player, Vector3 center) { player.destination = center; }
    }

    //受惊：喊一声，从危险的地方跑开，跑到了再闲逛
    public class Flee : EnemyFleeState<NonPermanentNpc>
    {
        static Flee instance;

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

        /// <summary>
        /// Being a const, it can be passed to the base constructor call above.
        /// </summary>
        public const float FleeDistance = 10f;

        protected override StateMachine<NonPermanentNpc> GetFSM(NonPermanentNpc player) { return player.GetFSM(); }
        protected override State<NonPermanentNpc> GetWalkRandomState() { return WalkRandom.Instance; }
        protected override Vector3 GetDangerPos(NonPermanentNpc player) { return player.dangerPos; }

        protected override void PlayFleeSound(NonPermanentNpc player)
        {
            // Lady models get the woman's voice; every other model type gets the man's.
            AudioController.GetInstance().PlaySound(player.m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.Lady ?
                AudioName.npc_woman_talk : AudioName.npc_man_talk, 1.0f);
        }
    }

    //死亡：播死亡动作，掉落物品，回收
    public class Die : EnemyDieState<NonPermanentNpc>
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

        protected override EnemyDieSteps GetStep(NonPermanentNpc player) { return player.m_sCurrentDieStates; }
        protected override void SetStep(NonPermanentNpc player, EnemyDieSteps step) { player.m_sCurrentDieStates = step; }

        protected override float StartDying(NonPermanentNpc player)
        {
            // The extra animation layer is stopped before dying begins, and the time
            // EnemyAI.BeginDie returns is passed back to the shared die state.
            player.m_dPlayer.animationCtrl.StopAnimationLayer1();
            float dieTime = EnemyAI.BeginDie(player);
            player.AudioDie();
            return dieTime;
        }
    }
}
