/*
 * Drives the EnemyNPC state machine through singleton states. GlobalPlayerState turns incoming
 * telegrams into state changes and swallows every message once Die is current. Attack runs its own
 * sub-step machine in m_sCurAttackStates, using two timers: m_tTimeRegulator2 limits the range and
 * path check to every 0.5 s, and m_tTimeRegulator times aiming, reloading and knife swings.
 * QuickDraw is driven by duel messages that set m_sCurQuickDrawState, while its Execute polls
 * movement and animation progress to step through side-stepping and the shooting sequence.
 * WalkRandom and Die plug NPC data into shared generic base states through override hooks.
 */
using UnityEngine;

//持枪NPC的状态：走到射程内拔枪瞄准、开枪、打完子弹换弹；拿刀的走到身边砍；骑马的在马上开枪，马死了下来步行；
//决斗的对手左右移动、听到开枪信号拔枪；任务中的牛仔跟着主角走，最后走到任务人物身边
namespace EnemyNPCStates
{
    //攻击
    public enum AttackStates
    {
        GoToTarget,
        Aiming,
        Reloading,
        KnifeAttacking,
        WaitingNextAttack,
    }

    //决斗
    public enum QuickDrawStates
    {
        Idle,
        PlayEnterAni,
        MoveStart,
        Moving,
        CanFire,
        Shoot_BeforePullOutGun,
        Shoot_BeforeReachShoot,
        Shoot_BeforePullInGun,
        AfterShoot,
        Finished,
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

        /// <summary>
        /// Returns true for every message handled here, including ones that are only swallowed. It
        /// returns false only for message types not listed.
        /// </summary>
        public override bool OnMessage(EnemyNPC player, Telegram telegram)
        {
            State<EnemyNPC> current = player.GetFSM().GetCurrentState();
            // A dying NPC consumes all messages, so nothing can move it out of Die.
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
                case FSMMessageType.Idle:
                    player.GetFSM().ChangeState(Stand.Instance);
                    return true;
                // InitState is what puts an NPC into the duel state.
                case FSMMessageType.InitState:
                    player.GetFSM().ChangeState(QuickDraw.Instance);
                    return true;
                case FSMMessageType.FollowPlayerToDest:
                case FSMMessageType.Mission_FollowPlayer:
                    // The guard keeps a repeated follow message from restarting the state;
                    // FollowPlayer.Enter would stop the NPC and reset its timer.
                    if (current != FollowPlayer.Instance)
                    {
                        player.GetFSM().ChangeState(FollowPlayer.Instance);
                    }
                    return true;
                case FSMMessageType.Mission_RunToDes:
                    // Only updates the stored point and leaves the current state as it is. Any
                    // extraInfo that is not a Vector3 is ignored. The same field is WalkRandom's
                    // wander centre.
                    if (telegram.extraInfo is Vector3)
                    {
                        player.destination = (Vector3)telegram.extraInfo;
                    }
                    return true;
                case FSMMessageType.Mission_RunToMissionNPC:
                    // A non-Player extraInfo yields null. RunToMissionNPC then reports arrival on
                    // its first Execute without moving.
                    player.missionTarget = telegram.extraInfo as Player;
                    player.GetFSM().ChangeState(RunToMissionNPC.Instance);
                    return true;
                case FSMMessageType.BeHit:
                    // The death check comes first, so a fatal hit goes straight to Die without the
                    // hit reaction.
                    if (EnemyAI.IsDead(player))
                    {
                        player.GetFSM().ChangeState(Die.Instance);
                        return true;
                    }
                    //上半身受击，不打断当前的动作
                    player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.beHit, true);
                    player.AudioBeHit();
                    // Only an NPC that is wandering or still in Init, and whose canAttack flag is
                    // set, is provoked into Attack. A hit in Attack, FollowPlayer, QuickDraw or
                    // another state leaves that state running.
                    if (player.m_dPlayerBaseData.m_dAIdata.canAttack && (current == WalkRandom.Instance || current == Init.Instance))
                    {
                        player.GetFSM().ChangeState(Attack.Instance);
                    }
                    return true;
                case FSMMessageType.HorseDie:
                    // While attacking, Attack is entered again. Its Enter resets the sub-step to
                    // GoToTarget and zeroes the path timer, so the NPC, now on foot, re-checks
                    // distance at once.
                    player.GetOffDeadHorse();
                    if (current == Attack.Instance)
                    {
                        player.GetFSM().ChangeState(Attack.Instance);
                    }
                    return true;
                case FSMMessageType.HorseBeHit:
                    // Hits on the horse are consumed with no reaction from the rider.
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
        /// <summary>
        /// Has no overrides, so an NPC in Init does nothing per frame. It leaves only through
        /// GlobalPlayerState messages, including a BeHit when canAttack is set.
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
            // Stops and idles once on entry. Execute then keeps turning it toward the main player
            // every frame.
            EnemyAI.StopMoving(player);
            player.m_dPlayer.PlayIdle();
        }

        public override void Execute(EnemyNPC player)
        {
            EnemyAI.FaceMyPlayer(player);
        }
    }

    //在出生点附近游荡，主角走近就进攻
    public class WalkRandom : EnemyWalkRandomState<EnemyNPC>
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

        /// <summary>
        /// Hooks for the shared wander state: the wander centre is the destination field, Attack is
        /// the state to switch to, and riding NPCs do not wander.
        /// </summary>
        protected override StateMachine<EnemyNPC> GetFSM(EnemyNPC player) { return player.GetFSM(); }
        protected override Vector3 GetCenter(EnemyNPC player) { return player.destination; }
        protected override void SetCenter(EnemyNPC player, Vector3 center) { player.destination = center; }
        protected override State<EnemyNPC> GetAttackState() { return Attack.Instance; }
        protected override bool CanWander(EnemyNPC player) { return !player.IsRiding(); }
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
            // The path timer is zeroed so that the first Execute checks range immediately instead
            // of waiting 0.5 s.
            player.m_sCurAttackStates = AttackStates.GoToTarget;
            player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(0f);
        }

        public override void Execute(EnemyNPC player)
        {
            // With the main player dead, the NPC stops if it is moving and is held in GoToTarget,
            // so it begins a fresh approach if the main player becomes alive again.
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
            // Squared distances avoid a square root. For example, a gun range of 12 means in range
            // at a distance squared of 144 or less.
            bool inRange = EnemyAI.DistanceSqToMyPlayer(player) <= range * range;
            switch (player.m_sCurAttackStates)
            {
                case AttackStates.GoToTarget:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                    {
                        // Range and path are re-evaluated at most every 0.5 s, not every frame.
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(0.5f);
                        if (inRange)
                        {
                            // A riding NPC is not stopped and does not run; it attacks from the
                            // saddle only once its mount has brought it into range.
                            if (!player.IsRiding())
                            {
                                EnemyAI.StopMoving(player);
                            }
                            EnemyAI.FaceMyPlayer(player);
                            StartAttack(player);
                        }
                        else if (!player.IsRiding())
                        {
                            // Aims for 60% of the range so it ends well inside it: 7.2 units with
                            // a gun, 0.9 with a knife.
                            EnemyAI.RunToMyPlayer(player, range * 0.6f);
                        }
                    }
                    break;
                case AttackStates.Aiming:
                    EnemyAI.FaceMyPlayer(player);
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // Aiming is abandoned only beyond 1.2 times the range (1.44 is 1.2
                        // squared), so a target at 13 units keeps being shot at, and one past 14.4
                        // is chased again. The path timer is zeroed so the chase starts on the
                        // next frame.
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
                        // When reloading ends, the magazine is refilled to maxBulletNum and the
                        // next shot comes after attackWaitTime.
                        player.m_dPlayerBaseData.m_dAIdata.currentBulletNum = player.m_dPlayerBaseData.m_dAIdata.maxBulletNum;
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayerBaseData.m_dAIdata.attackWaitTime);
                        player.m_sCurAttackStates = AttackStates.Aiming;
                    }
                    break;
                case AttackStates.KnifeAttacking:
                    EnemyAI.FaceMyPlayer(player);
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // The hit is tested at the blade's impact moment with 0.5 extra reach. A
                        // knife range of 1.5 therefore connects within 2 units (4 squared).
                        if (EnemyAI.DistanceSqToMyPlayer(player) <= (range + 0.5f) * (range + 0.5f))
                        {
                            EnemyAI.HitMyPlayer(player, player.m_dPlayerBaseData.m_dAIdata.attack);
                        }
                        float knifeTime = player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.knifeAttack);
                        // Waits out the rest of the swing animation plus attackWaitTime. For
                        // example, a 1 s animation with KnifeHitTime1 at 0.4 hits at 0.4 s, then
                        // waits 0.6 s plus attackWaitTime.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(knifeTime * (1f - AnimationCtrl.KnifeHitTime1)
                            + player.m_dPlayerBaseData.m_dAIdata.attackWaitTime);
                        player.m_sCurAttackStates = AttackStates.WaitingNextAttack;
                    }
                    break;
                case AttackStates.WaitingNextAttack:
                    EnemyAI.FaceMyPlayer(player);
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // Returns to GoToTarget with a zeroed path timer, so the next attack
                        // starts from a fresh range check on the next frame.
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(0f);
                        player.m_sCurAttackStates = AttackStates.GoToTarget;
                    }
                    break;
            }
        }

        public override void Exit(EnemyNPC player)
        {
            // Leaves the sub-step at GoToTarget, so the state starts clean whenever it is entered
            // again.
            player.m_sCurAttackStates = AttackStates.GoToTarget;
        }

        //到了攻击距离：拔枪瞄准，或者挥刀
        private void StartAttack(EnemyNPC player)
        {
            // Gun: the draw animation plays, and the first shot fires after attackWaitTime in the
            // Aiming step.
            if (player.IsUsingGun())
            {
                player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.rightHandsPullOut_01, true);
                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayerBaseData.m_dAIdata.attackWaitTime);
                player.m_sCurAttackStates = AttackStates.Aiming;
            }
            else
            {
                // Knife: the timer is set to the impact moment, a fraction KnifeHitTime1 of the
                // swing's length. The KnifeAttacking step applies the damage when it runs out.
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
            // Random.Range(0f, 1f) is uniform in [0, 1], so a HitRate of 0.3 hits about 30% of
            // shots. A rate above 1 always hits, and one of 0 or below never does.
            if (Random.Range(0f, 1f) < player.m_dPlayerBaseData.m_dAIdata.HitRate)
            {
                EnemyAI.HitMyPlayer(player, player.m_dPlayerBaseData.m_dAIdata.attack);
            }
            // Every shot uses a bullet whether or not it hits. With maxBulletNum 6, the sixth shot
            // triggers the reload instead of the usual wait.
            player.m_dPlayerBaseData.m_dAIdata.currentBulletNum--;
            if (player.m_dPlayerBaseData.m_dAIdata.currentBulletNum <= 0)
            {
                player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.rightHandReload, true);
                // The reload lasts rightHandReloadTime. Reloading then refills the magazine and
                // returns to Aiming.
                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(AnimationCtrl.rightHandReloadTime);
                player.m_sCurAttackStates = AttackStates.Reloading;
            }
            else
            {
                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayerBaseData.m_dAIdata.attackWaitTime);
            }
        }
    }

    //站着不动(等主角来救的人)
    public class Stand : State<EnemyNPC>
    {
        static Stand instance;

        private Stand() { }

        public static Stand Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Stand();
                }
                return instance;
            }
        }

        public override void Enter(EnemyNPC player)
        {
            // Stops and idles once on entry and has no Execute, so the NPC stays put until a
            // message moves it on.
            EnemyAI.StopMoving(player);
            player.m_dPlayer.PlayIdle();
        }
    }

    //跟着主角走：离主角远了就跑过去，近了就站着
    public class FollowPlayer : State<EnemyNPC>
    {
        static FollowPlayer instance;

        private FollowPlayer() { }

        public static FollowPlayer Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FollowPlayer();
                }
                return instance;
            }
        }

        public const float FollowDistance = 2f;
        /// <summary>
        /// Two thresholds give hysteresis: the NPC starts running only beyond 3.5 units and stops
        /// only within 2. Between them it keeps doing whatever it was doing, so it does not flicker
        /// between running and standing.
        /// </summary>
        public const float StartFollowDistance = 3.5f;

        public override void Enter(EnemyNPC player)
        {
            EnemyAI.StopMoving(player);
            player.m_dPlayer.PlayIdle();
            // The check timer is zeroed so the first distance check happens on the first Execute.
            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0f);
        }

        public override void Execute(EnemyNPC player)
        {
            if (!player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
            {
                return;
            }
            // Distance is checked at most every 0.5 s.
            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.5f);
            float distanceSq = EnemyAI.DistanceSqToMyPlayer(player);
            if (distanceSq > StartFollowDistance * StartFollowDistance)
            {
                // For example, at 4 units (16 > 12.25) it runs toward the main player, aiming to
                // end 2 units away.
                EnemyAI.RunToMyPlayer(player, FollowDistance);
            }
            else if (player.m_dPlayer.IsMoving() && distanceSq <= FollowDistance * FollowDistance)
            {
                EnemyAI.StopMoving(player);
                player.m_dPlayer.PlayIdle();
                EnemyAI.FaceMyPlayer(player);
            }
        }
    }

    //走到任务人物身边，到了告诉任务
    public class RunToMissionNPC : State<EnemyNPC>
    {
        static RunToMissionNPC instance;

        private RunToMissionNPC() { }

        public static RunToMissionNPC Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RunToMissionNPC();
                }
                return instance;
            }
        }

        /// <summary>
        /// The NPC is sent to a point this far from the mission character rather than onto it.
        /// </summary>
        public const float StopDistance = 1.5f;

        public override void Enter(EnemyNPC player)
        {
            if (player.missionTarget == null)
            {
                return;
            }
            Vector3 target = player.missionTarget.GetPosition();
            // The flattened direction from the target toward this NPC puts the stop point on the
            // near side. With the target at (0,0,0) and the NPC at (10,0,0), the destination
            // becomes (1.5,0,0). If they are within 0.01 of each other, the target's own position
            // is used.
            Vector3 dir = player.m_dPlayer.GetPosition() - target;
            dir.y = 0f;
            if (dir.sqrMagnitude > 0.0001f)
            {
                target += dir.normalized * StopDistance;
            }
            // The stop point is snapped onto the nav mesh, and the NPC walks there at its maximum
            // walk speed.
            MathfVec.SampleNavMesh(ref target, GameCtrl.NavMeshAllMask);
            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,
                player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
            player.m_dPlayer.SetNavMesDestination(target);
        }

        public override void Execute(EnemyNPC player)
        {
            // Arrival and a missing target take the same path, so a null target reports arrival at
            // once without facing anyone.
            if (player.missionTarget == null || player.m_dPlayer.IsArriveXZ())
            {
                EnemyAI.StopMoving(player);
                if (player.missionTarget != null)
                {
                    Vector3 dir = player.missionTarget.GetPosition() - player.m_dPlayer.GetPosition();
                    dir.y = 0f;
                    if (dir.sqrMagnitude > 0.0001f)
                    {
                        player.m_dPlayer.RotateToDir(dir);
                    }
                }
                player.m_dPlayer.PlayTalkAni();
                // Tells the mission entity the NPC has arrived. The switch to Init below ensures
                // this message is sent only once.
                MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().m_MissionEntity.ID(),
                    FSMMessageType.Mission_ReachMissionNPC);
                player.GetFSM().ChangeState(Init.Instance);
            }
        }
    }

    //决斗的对手：走到决斗位置，开始后左右移动几次，开枪信号后由游戏决定谁先开枪
    public class QuickDraw : State<EnemyNPC>
    {
        static QuickDraw instance;

        private QuickDraw() { }

        public static QuickDraw Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new QuickDraw();
                }
                return instance;
            }
        }

        public override void Enter(EnemyNPC player)
        {
            // Every duel starts in Idle, the pose and gun placement used while the NPC waits for
            // the duel messages.
            player.m_sCurQuickDrawState = QuickDrawStates.Idle;
            player.m_dPlayerBaseData.isMoving = false;
            EnemyAI.StopMoving(player);
            player.m_dPlayer.PlayQdIdle();
            player.m_dPlayer.QdPutGunOnFoot();
        }

        public override void Execute(EnemyNPC player)
        {
            QuickDrawPosCtrl posCtrl = QuickDrawPosCtrl.GetInstance();
            switch (player.m_sCurQuickDrawState)
            {
                // Idle, CanFire and Finished do nothing per frame; they wait for the duel messages
                // handled in OnMessage.
                case QuickDrawStates.Idle:
                    break;
                case QuickDrawStates.PlayEnterAni:
                    // After the walk-in ends on arrival, the NPC waits in Idle.
                    // GameQuickDrawFinishEnterAni can also end the walk-in early by snapping it
                    // into place.
                    if (player.m_dPlayer.IsArriveXZ())
                    {
                        EnemyAI.StopMoving(player);
                        player.m_dPlayer.PlayQdIdle();
                        player.m_sCurQuickDrawState = QuickDrawStates.Idle;
                    }
                    break;
                case QuickDrawStates.MoveStart:
                    // Once the delay ends and moves remain, a side is chosen 50/50 (the int Range
                    // excludes 2), and a step count between move_min_step and move_max_step
                    // inclusive. The move is counted before trying it. If the chosen side is
                    // blocked, the other side is tried; if both are blocked, it waits 0.3–1 s and
                    // retries with one move fewer. At zero moves it stays here doing nothing.
                    if (player.qdMoveNum > 0 && player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        DrawGameOriData data = QuickDrawCtrl.GetDrawGameOriData();
                        player.m_dPlayerBaseData.isMoveLeft = Random.Range(0, 2) == 0;
                        player.qdStepNum = Random.Range(data.move_min_step, data.move_max_step + 1);
                        player.qdMoveNum--;
                        if (!MoveOneStep(player, posCtrl))
                        {
                            player.m_dPlayerBaseData.isMoveLeft = !player.m_dPlayerBaseData.isMoveLeft;
                            if (!MoveOneStep(player, posCtrl))
                            {
                                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(0.3f, 1f));
                            }
                        }
                    }
                    break;
                case QuickDrawStates.Moving:
                    // Keeps facing the duel centre while side-stepping around it.
                    player.m_dPlayer.SetRotation(posCtrl.DrawCenterPos.position - player.m_dPlayer.GetPosition());
                    bool finished = player.m_dPlayerBaseData.isMoveLeft ?
                        player.m_dPlayer.IsQdMoveLeftFinished() : player.m_dPlayer.IsQdMoveRightFinished();
                    // A step ends when the side-step animation finishes or the NPC arrives at the
                    // step's target.
                    if (finished || player.m_dPlayer.IsArriveXZ())
                    {
                        // Keeps stepping the same way while steps remain and the next step is
                        // allowed. Otherwise it stops, pauses 0.3–1 s, and goes back to MoveStart
                        // for the next move.
                        player.qdStepNum--;
                        if (player.qdStepNum > 0 && MoveOneStep(player, posCtrl))
                        {
                            break;
                        }
                        StopQdMove(player);
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(0.3f, 1f));
                        player.m_sCurQuickDrawState = QuickDrawStates.MoveStart;
                    }
                    break;
                case QuickDrawStates.CanFire:
                    break;
                case QuickDrawStates.Shoot_BeforePullOutGun:
                    // The shooting sequence advances by polling animation moments in order: the
                    // gun moves to the hand on the draw, the shot sound plays at the firing
                    // moment, the gun returns on the pull-in, and the win animation plays when the
                    // shot animation ends.
                    if (player.m_dPlayer.IsQdPullOutGunReach())
                    {
                        player.m_dPlayer.QdPutGunOnHand();
                        player.m_sCurQuickDrawState = QuickDrawStates.Shoot_BeforeReachShoot;
                    }
                    break;
                case QuickDrawStates.Shoot_BeforeReachShoot:
                    if (player.m_dPlayer.IsQdShootReach())
                    {
                        AudioController.GetInstance().PlaySound(AudioName.npc_shoot_pistol, 1.0f);
                        player.m_sCurQuickDrawState = QuickDrawStates.Shoot_BeforePullInGun;
                    }
                    break;
                case QuickDrawStates.Shoot_BeforePullInGun:
                    if (player.m_dPlayer.IsQdPullInReach())
                    {
                        player.m_dPlayer.QdPutGunOnFoot();
                        player.m_sCurQuickDrawState = QuickDrawStates.AfterShoot;
                    }
                    break;
                case QuickDrawStates.AfterShoot:
                    if (player.m_dPlayer.IsQdShootFinish())
                    {
                        player.m_dPlayer.PlayQdWin();
                        player.m_sCurQuickDrawState = QuickDrawStates.Finished;
                    }
                    break;
                case QuickDrawStates.Finished:
                    break;
            }
        }

        public override void Exit(EnemyNPC player)
        {
            // Clears the moving flag so no side-step is left marked as in progress when the duel
            // state is left.
            player.m_dPlayerBaseData.isMoving = false;
        }

        public override bool OnMessage(EnemyNPC player, Telegram telegram)
        {
            QuickDrawPosCtrl posCtrl = QuickDrawPosCtrl.GetInstance();
            switch (telegram.msg)
            {
                // Swallowed here so the duel start causes no state change.
                case FSMMessageType.GameQuickDrawBegin:
                    return true;
                case FSMMessageType.GameQuickDrawPlayEnterAni:
                    // The upper-body layer is stopped, and the NPC walks at its maximum walk speed
                    // to its duel position.
                    player.m_dPlayer.animationCtrl.StopAnimationLayer1();
                    player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,
                        player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                    player.m_dPlayer.SetNavMesDestination(posCtrl.EnemyDrawPos.position);
                    player.m_sCurQuickDrawState = QuickDrawStates.PlayEnterAni;
                    return true;
                case FSMMessageType.GameQuickDrawFinishEnterAni:
                    EnemyAI.StopMoving(player);
                    // Snaps to the exact duel position and facing whether or not the walk-in
                    // arrived. Navigation is off while the position is set.
                    player.m_dPlayer.SetNavMesEnable(false);
                    player.m_dPlayer.SetPosition(posCtrl.EnemyDrawPos.position);
                    player.m_dPlayer.SetRotation(posCtrl.EnemyDrawPos.rotation.eulerAngles.y);
                    player.m_dPlayer.SetNavMesEnable(true);
                    player.m_dPlayer.PlayQdIdle();
                    player.m_dPlayer.QdPutGunOnFoot();
                    player.m_sCurQuickDrawState = QuickDrawStates.Idle;
                    return true;
                case FSMMessageType.GameQuickDrawMove:
                    {
                        DrawGameOriData data = QuickDrawCtrl.GetDrawGameOriData();
                        // Move count is drawn from move_min_num to move_max_num inclusive; the
                        // first move starts after 0.2–0.8 s.
                        player.qdMoveNum = Random.Range(data.move_min_num, data.move_max_num + 1);
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(0.2f, 0.8f));
                        player.m_sCurQuickDrawState = QuickDrawStates.MoveStart;
                    }
                    return true;
                // Any side-step in progress is cut off, and the NPC waits in CanFire for either
                // GameQuickDrawAIFire or GameQuickDrawMyFire.
                case FSMMessageType.GameQuickDrawCanFire:
                    StopQdMove(player);
                    player.m_sCurQuickDrawState = QuickDrawStates.CanFire;
                    return true;
                case FSMMessageType.GameQuickDrawAIFire:
                    StopQdMove(player);
                    player.m_dPlayer.PlayQdShootAni();
                    player.m_sCurQuickDrawState = QuickDrawStates.Shoot_BeforePullOutGun;
                    return true;
                // The main player fired first: the NPC plays the failed animation and its death
                // sound, and its duel ends in Finished.
                case FSMMessageType.GameQuickDrawMyFire:
                    StopQdMove(player);
                    player.m_dPlayer.PlayQdFailed();
                    player.AudioDie();
                    player.m_sCurQuickDrawState = QuickDrawStates.Finished;
                    return true;
            }
            return false;
        }

        //沿决斗的圆周左右走一步，走不了返回false
        private bool MoveOneStep(EnemyNPC player, QuickDrawPosCtrl posCtrl)
        {
            bool left = player.m_dPlayerBaseData.isMoveLeft;
            // The left step uses a positive angle and the right step a negative one.
            // GetCircleMovePos turns this into the next point on the duel circle, and CanMove may
            // refuse it for that side.
            float angle = left ? ParamData.QuickDrawMoveAngleL : -ParamData.QuickDrawMoveAngleR;
            Vector3 target = posCtrl.GetCircleMovePos(player.m_dPlayer.GetPosition(), angle);
            if (!posCtrl.CanMove(target, left ? QuickDrawPosCtrl.MoveType.AIMoveLeft : QuickDrawPosCtrl.MoveType.AIMoveRight))
            {
                return false;
            }
            // Moves to the point at the per-side duel speed without the movement animation. The
            // side-step animation is played separately below.
            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.ArriveNoAnimation,
                new ArriveParam(target, Deceleration.normal, SpeedType.UserDefined,
                left ? ParamData.QuickDrawMoveSpeedL : ParamData.QuickDrawMoveSpeedR));
            if (left)
            {
                player.m_dPlayer.PlayQdMoveLeftAni(1.5f);
            }
            else
            {
                player.m_dPlayer.PlayQdMoveRightAni(1.5f);
            }
            player.m_dPlayerBaseData.isMoving = true;
            // Callers rely on the true return value meaning Moving is set. On false, nothing has
            // been changed.
            player.m_sCurQuickDrawState = QuickDrawStates.Moving;
            return true;
        }

        //停下，回到决斗的站姿
        private void StopQdMove(EnemyNPC player)
        {
            // Does not change m_sCurQuickDrawState; every caller sets the next duel step itself.
            player.m_dPlayerBaseData.isMoving = false;
            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
            player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.duelIdle01, true);
        }
    }

    //死亡：播死亡动作，掉落物品，回收
    public class Die : EnemyDieState<EnemyNPC>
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

        /// <summary>
        /// The shared death state stores its progress in the NPC's m_sCurrentDieStates through
        /// these hooks.
        /// </summary>
        protected override EnemyDieSteps GetStep(EnemyNPC player) { return player.m_sCurrentDieStates; }
        protected override void SetStep(EnemyNPC player, EnemyDieSteps step) { player.m_sCurrentDieStates = step; }

        /// <summary>
        /// Stops the upper-body layer so a hit or aim pose does not play over the death animation.
        /// It returns the duration from EnemyAI.BeginDie to the shared death state, along with
        /// playing the dying sound.
        /// </summary>
        protected override float StartDying(EnemyNPC player)
        {
            player.m_dPlayer.animationCtrl.StopAnimationLayer1();
            float dieTime = EnemyAI.BeginDie(player);
            player.AudioDie();
            return dieTime;
        }
    }
}
