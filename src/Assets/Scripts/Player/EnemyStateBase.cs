/*
 * Generic state classes shared by the enemy, resident and animal state machines. Each concrete
 * state supplies its sub-step storage, animations, sounds and target states through the abstract
 * and virtual hooks, and these bases supply the timing flow. The die, melee-attack, generate and
 * be-hit states keep a sub-step per character through GetStep/SetStep and advance it inside
 * Execute. They time each step with the character's m_tTimeRegulator, and the melee state also
 * uses m_tTimeRegulator2. MonsterGlobalState turns incoming telegrams into state changes and
 * ignores every message-driven change once the die state is current. EnemyAI supplies the
 * movement, facing, distance and damage helpers.
 */
using UnityEngine;

//敌人、居民、动物的状态机里做法相同的状态：各自命名空间里的单例状态继承这里的基类，只填上自己不同的地方
//(食人魔、僵尸的子状态枚举各在自己的命名空间里，次序和这里的相同，互相转换)

//死亡的子状态，Dead表示没有在死亡过程中
public enum EnemyDieSteps
{
    /// <summary>
    /// Dead is the first member, so it is the zero value that an unset field of this type holds.
    /// </summary>
    Dead,
    Init,
    PlayingDieAnimation,
    WaitingToDestroy,
    HasDisappeared,
}

//近身攻击的子状态
public enum EnemyAttackSteps
{
    GoToTarget,
    Attacking,
    WaitingNextAttack,
}

//出生的子状态
public enum EnemyGenerateSteps
{
    Wait,
    Finished,
}

//被击中的子状态，Dead表示没有在被击中
public enum EnemyBeHitSteps
{
    /// <summary>
    /// Dead is the first member, so it is the zero value that an unset field of this type holds.
    /// </summary>
    Dead,
    PlayingBeHit,
}

//死亡：播死亡动作，掉落物品，回收
public abstract class EnemyDieState<T> : State<T> where T : PlayerBase
{
    /// <summary>
    /// The sub-step is stored per character through these hooks, so the state object itself keeps
    /// no per-character data.
    /// </summary>
    protected abstract EnemyDieSteps GetStep(T player);
    protected abstract void SetStep(T player, EnemyDieSteps step);
    //开始死亡：播死亡动作和声音，返回死亡动作的时间
    protected abstract float StartDying(T player);

    /// <summary>
    /// Enter only marks Init; the dying animation starts on the first Execute tick, which calls
    /// StartDying once.
    /// </summary>
    public override void Enter(T player)
    {
        SetStep(player, EnemyDieSteps.Init);
    }

    public override void Execute(T player)
    {
        switch (GetStep(player))
        {
            case EnemyDieSteps.Init:
                float dieTime = StartDying(player);
                // The timer is set to 95% of the returned death-animation time, so the next step
                // begins just before the clip ends. For example, dieTime 2 s gives 1.9 s, then a
                // 0.3 s wait, so FinishDie is reached about 2.2 s after the first tick.
                player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.95f * dieTime);
                SetStep(player, EnemyDieSteps.PlayingDieAnimation);
                break;
            case EnemyDieSteps.PlayingDieAnimation:
                if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                {
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.3f);
                    SetStep(player, EnemyDieSteps.WaitingToDestroy);
                }
                break;
            case EnemyDieSteps.WaitingToDestroy:
                if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                {
                    // The step moves to HasDisappeared before FinishDie, so later Execute calls
                    // fall into the empty case and FinishDie is not repeated.
                    SetStep(player, EnemyDieSteps.HasDisappeared);
                    EnemyAI.FinishDie(player);
                }
                break;
            case EnemyDieSteps.HasDisappeared:
                break;
        }
    }
}

//近身攻击：跑到主角身边，在攻击范围内出手，打完停一会儿再来；主角死了就停下
public abstract class EnemyMeleeAttackState<T> : State<T> where T : PlayerBase
{
    /// <summary>
    /// Uses two timers: m_tTimeRegulator2 paces how often range is re-checked and the chase
    /// re-issued, while m_tTimeRegulator times the swing up to the hit and then the recovery.
    /// </summary>
    protected abstract EnemyAttackSteps GetStep(T player);
    protected abstract void SetStep(T player, EnemyAttackSteps step);
    //攻击动作，和动作中打到的时刻(占动作时间的比例)
    protected abstract AnimationType GetAttackAnimation(T player);
    protected abstract float GetAttackHitPoint(T player);
    //看看该停在离主角多远，返回过多久再看
    protected abstract float UpdateBestRange(T player);
    //跑向主角时停在离主角多远
    protected abstract float GetStopDistance(T player);
    protected abstract bool IsInAttackRange(T player, float offset);
    //出手的声音
    protected virtual void PlayAttackSound(T player) { }

    public override void Enter(T player)
    {
        SetStep(player, EnemyAttackSteps.GoToTarget);
        // A zero re-check period lets the first GoToTarget tick evaluate range at once instead of
        // waiting.
        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(0f);
    }

    public override void Execute(T player)
    {
        // With the main player dead, the enemy halts, goes idle if it was moving, and is reset to
        // GoToTarget, so a later swing starts from the approach again; no attack timing runs.
        if (!EnemyAI.IsMyPlayerAlive())
        {
            if (player.m_dPlayer.IsMoving())
            {
                EnemyAI.StopMoving(player);
                player.m_dPlayer.PlayIdle();
            }
            SetStep(player, EnemyAttackSteps.GoToTarget);
            return;
        }

        // Clip length and hit fraction are read every tick because both Attacking and
        // WaitingNextAttack derive their timers from them.
        AnimationType attackAni = GetAttackAnimation(player);
        float attackTime = player.m_dPlayer.animationCtrl.GetAnimationTime(attackAni);
        float hitPoint = GetAttackHitPoint(player);

        switch (GetStep(player))
        {
            case EnemyAttackSteps.GoToTarget:
                if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                {
                    // UpdateBestRange returns the delay until the next re-check, and that delay is
                    // stored before the range test.
                    player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(UpdateBestRange(player));
                    if (IsInAttackRange(player, 0f))
                    {
                        EnemyAI.StopMoving(player);
                        EnemyAI.FaceMyPlayer(player);
                        player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, attackAni, true);
                        PlayAttackSound(player);
                        // The first timer covers only the part of the clip before the hit; for
                        // example, a 1.2 s clip with hitPoint 0.5 lands the hit 0.6 s after the
                        // swing starts.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(attackTime * hitPoint);
                        SetStep(player, EnemyAttackSteps.Attacking);
                    }
                    else
                    {
                        // When out of range, the enemy runs toward the player and stops at
                        // GetStopDistance, and it only re-checks when m_tTimeRegulator2 expires.
                        EnemyAI.RunToMyPlayer(player, GetStopDistance(player));
                    }
                }
                break;
            case EnemyAttackSteps.Attacking:
                EnemyAI.FaceMyPlayer(player);
                if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                {
                    // Range is re-tested at hit time with a 0.5 offset instead of 0. Damage from
                    // the AI data's attack is dealt only if that test passes, and the swing
                    // finishes either way.
                    if (IsInAttackRange(player, 0.5f))
                    {
                        EnemyAI.HitMyPlayer(player, player.m_dPlayerBaseData.m_dAIdata.attack);
                    }
                    // Recovery covers the rest of the clip plus the AI's attackWaitTime. With a
                    // 1.2 s clip, hitPoint 0.5 and a 1 s wait, that is 0.6 + 1 = 1.6 s before the
                    // next approach check.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(attackTime * (1f - hitPoint)
                        + player.m_dPlayerBaseData.m_dAIdata.attackWaitTime);
                    SetStep(player, EnemyAttackSteps.WaitingNextAttack);
                }
                break;
            case EnemyAttackSteps.WaitingNextAttack:
                EnemyAI.FaceMyPlayer(player);
                if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                {
                    // Zeroing the re-check timer makes GoToTarget test range immediately after the
                    // wait.
                    player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(0f);
                    SetStep(player, EnemyAttackSteps.GoToTarget);
                }
                break;
        }
    }
}

//在出生点附近游荡；会攻击的，主角走近就进攻
public abstract class EnemyWalkRandomState<T> : State<T> where T : PlayerBase
{
    //刚开始站多久，走到了再站多久(随机范围)
    private float m_fFirstWaitMin;
    private float m_fFirstWaitMax;
    private float m_fWaitMin;
    private float m_fWaitMax;

    /// <summary>
    /// The parameterless constructor uses a first idle of 1–4 s and later idles of 3–6 s; float
    /// Random.Range can return any value in each inclusive range.
    /// </summary>
    protected EnemyWalkRandomState() : this(1f, 4f, 3f, 6f) { }

    protected EnemyWalkRandomState(float firstWaitMin, float firstWaitMax, float waitMin, float waitMax)
    {
        m_fFirstWaitMin = firstWaitMin;
        m_fFirstWaitMax = firstWaitMax;
        m_fWaitMin = waitMin;
        m_fWaitMax = waitMax;
    }

    protected abstract StateMachine<T> GetFSM(T player);
    //游荡的中心
    protected abstract Vector3 GetCenter(T player);
    protected abstract void SetCenter(T player, Vector3 center);
    //发现主角时进入的攻击状态，不会攻击的为null
    protected virtual State<T> GetAttackState() { return null; }
    //能不能自己走动(骑在马上的不能)
    protected virtual bool CanWander(T player) { return true; }

    public override void Enter(T player)
    {
        // The wander center is reset to the current position on every Enter, so each re-entry
        // wanders around where the character stood at that moment.
        SetCenter(player, player.m_dPlayer.GetPosition());
        if (CanWander(player))
        {
            // A character that cannot wander gets no wander plan but still runs the alert check in
            // Execute.
            EnemyAI.BeginWander(player, Random.Range(m_fFirstWaitMin, m_fFirstWaitMax));
        }
    }

    public override void Execute(T player)
    {
        State<T> attack = GetAttackState();
        // Switching to attack needs all of these: an attack state, canAttack in the AI data, a
        // living main player, and a squared distance under AlertDistance squared. Comparing
        // squares avoids a square root; for example, AlertDistance 10 triggers below 100.
        if (attack != null && player.m_dPlayerBaseData.m_dAIdata.canAttack && EnemyAI.IsMyPlayerAlive()
            && EnemyAI.DistanceSqToMyPlayer(player) < EnemyAI.AlertDistance * EnemyAI.AlertDistance)
        {
            GetFSM(player).ChangeState(attack);
            return;
        }
        // The attack check comes first, so characters that cannot wander can still be pulled into
        // attack.
        if (!CanWander(player))
        {
            return;
        }
        // UpdateWander receives the later idle range; the first range is used only at Enter.
        EnemyAI.UpdateWander(player, GetCenter(player), m_fWaitMin, m_fWaitMax);
    }
}

//受惊：从危险的地方跑开，跑到了(或跑了一阵)再闲逛
public abstract class EnemyFleeState<T> : State<T> where T : PlayerBase
{
    //跑开多远
    private float m_fFleeDistance;

    protected EnemyFleeState(float fleeDistance)
    {
        m_fFleeDistance = fleeDistance;
    }

    protected abstract StateMachine<T> GetFSM(T player);
    protected abstract State<T> GetWalkRandomState();
    //危险来的方向
    protected abstract Vector3 GetDangerPos(T player);
    //受惊的叫声
    protected virtual void PlayFleeSound(T player) { }

    public override void Enter(T player)
    {
        PlayFleeSound(player);
        EnemyAI.RunAway(player, GetDangerPos(player), m_fFleeDistance);
        // This is an 8 s cap: Execute leaves for wandering on arrival or when the cap expires,
        // whichever comes first.
        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(8f);
    }

    public override void Execute(T player)
    {
        if (player.m_dPlayer.IsArriveXZ() || player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
        {
            // Entering the walk-random state re-centers wandering at the spot where the flight
            // ended, because that state's Enter stores the current position.
            GetFSM(player).ChangeState(GetWalkRandomState());
        }
    }
}

//食人魔、僵尸的全局状态：不在死亡中就按消息换状态，被击中时血没了就死
public abstract class MonsterGlobalState<T> : State<T> where T : PlayerBase
{
    protected abstract StateMachine<T> GetFSM(T player);
    protected abstract State<T> GetGenerateState();
    protected abstract State<T> GetWalkRandomState();
    protected abstract State<T> GetAttackState();
    protected abstract State<T> GetBeHitState();
    protected abstract State<T> GetDieState();

    public override bool OnMessage(T player, Telegram telegram)
    {
        // Dying is checked before the switch, so while the die state is current every recognised
        // message still returns true but changes nothing; unrecognised messages return false.
        bool isDying = GetFSM(player).GetCurrentState() == GetDieState();
        State<T> next;
        switch (telegram.msg)
        {
            case FSMMessageType.ModelGenerate:
                next = GetGenerateState();
                break;
            case FSMMessageType.WalkRondom:
                next = GetWalkRandomState();
                break;
            case FSMMessageType.EnemyAttack:
                next = GetAttackState();
                break;
            case FSMMessageType.BeHit:
                // A BeHit on a character that EnemyAI reports dead goes straight to the die state
                // instead of the be-hit state.
                next = EnemyAI.IsDead(player) ? GetDieState() : GetBeHitState();
                break;
            case FSMMessageType.Die:
                next = GetDieState();
                break;
            default:
                return false;
        }
        if (!isDying)
        {
            GetFSM(player).ChangeState(next);
        }
        return true;
    }
}

//食人魔、僵尸出生：原地停一会儿再进攻，各只错开
public abstract class MonsterGenerateState<T> : State<T> where T : PlayerBase
{
    protected abstract StateMachine<T> GetFSM(T player);
    protected abstract State<T> GetAttackState();
    protected abstract EnemyGenerateSteps GetStep(T player);
    protected abstract void SetStep(T player, EnemyGenerateSteps step);

    public override void Enter(T player)
    {
        SetStep(player, EnemyGenerateSteps.Wait);
        EnemyAI.StopMoving(player);
        player.m_dPlayer.PlayIdle();
        // A random 0.5–1.5 s idle makes monsters spawned together start attacking at different
        // moments.
        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(Random.Range(0.5f, 1.5f));
    }

    public override void Execute(T player)
    {
        // Requiring the Wait step means the change to attack is issued once, since the step
        // becomes Finished first.
        if (GetStep(player) == EnemyGenerateSteps.Wait && player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
        {
            SetStep(player, EnemyGenerateSteps.Finished);
            GetFSM(player).ChangeState(GetAttackState());
        }
    }
}

//食人魔、僵尸被击中：停下播受击动作，然后进攻
public abstract class MonsterBeHitState<T> : State<T> where T : PlayerBase
{
    protected abstract StateMachine<T> GetFSM(T player);
    protected abstract State<T> GetAttackState();
    protected abstract EnemyBeHitSteps GetStep(T player);
    protected abstract void SetStep(T player, EnemyBeHitSteps step);
    //选好受击动作(记在敌人身上)并返回
    protected abstract AnimationType ChooseBeHitAnimation(T player);
    protected abstract void PlayBeHitSound(T player);

    public override void Enter(T player)
    {
        AnimationType beHitAnimation = ChooseBeHitAnimation(player);
        EnemyAI.StopMoving(player);
        player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, beHitAnimation, true);
        PlayBeHitSound(player);
        // The attack resumes at 80% of the be-hit clip, for example 0.5 s into a 0.625 s clip, so
        // it starts before the clip ends.
        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.8f * player.m_dPlayer.animationCtrl.GetAnimationTime(beHitAnimation));
        SetStep(player, EnemyBeHitSteps.PlayingBeHit);
    }

    public override void Execute(T player)
    {
        if (GetStep(player) == EnemyBeHitSteps.PlayingBeHit && player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
        {
            GetFSM(player).ChangeState(GetAttackState());
        }
    }

    public override void Exit(T player)
    {
        // The step is PlayingBeHit only between Enter and Exit; it is reset here whichever state
        // follows.
        SetStep(player, EnemyBeHitSteps.Dead);
    }
}
