/*
 * Ogre is an enemy character whose behaviour is run by a finite state machine. The constructor
 * builds the machine with the given initial state and the OgreStates global state, and afterwards
 * each MyUpdate call and each incoming Telegram is forwarded to it. The public sub-state fields
 * (die, be-hit, enemy-generate, attack), the animation fields and destination are data that the
 * state code reads and sets. Helper methods test whether a target is within attack range on the
 * ground plane, and choose approach distances and update intervals from the number of enemies of
 * this model type still left in the mission.
 */
using UnityEngine;

public class Ogre: PlayerBase
{
    //FSM
    private StateMachine<Ogre> m_pStateMachine = null;
    //State
    public OgreStates.DieStates m_sCurrentDieStates = OgreStates.DieStates.Dead;
    public OgreStates.BeHitStates m_sCurBeHitStates = OgreStates.BeHitStates.Dead;
    public OgreStates.EnemyGenerateStates m_sCurEnemyGenerateStates = OgreStates.EnemyGenerateStates.Wait;
    public OgreStates.AttackStates m_sCurAttackStates = OgreStates.AttackStates.GoToTarget;
    public AnimationType dieAnimation;
    public AnimationType beHitAnimation;

    public Vector3 destination;

    // ai
    public float bestRange;
    public float maxDistance;
    public float bestUpdateTime;

    //构造函数
    public Ogre(PlayerBaseType type,Player player, State<Ogre> initState) :
    base(type, player)
    {
        //FSM
        m_pStateMachine = new StateMachine<Ogre>(this);
        // Current and previous state both start as initState, so a RevertToPreviousState before
        // any transition returns to it. Enter is called explicitly for this first state once the
        // global state is set.
        m_pStateMachine.SetCurrentState(initState);
        m_pStateMachine.SetPreviousState(initState);
        m_pStateMachine.SetGlobalState(OgreStates.GlobalPlayerState.Instance);
        m_pStateMachine.GetCurrentState().Enter(this);
    }

    //更新
    public override void MyUpdate()
    {
        if (m_pStateMachine != null)
        {
            m_pStateMachine.Update();
        }
    }

    //处理消息
    public override bool HandleMessage(Telegram msg)
    {
        return m_pStateMachine.HandleMessage(msg);
    }

    //获取FSM状态机
    public StateMachine<Ogre> GetFSM()
    {
        return m_pStateMachine;
    }

    public override void RecoverPreviousState()
    {
        m_pStateMachine.RevertToPreviousState();
    }

    // 是否处在攻击距离内
    public bool IsInAttackRange(Vector3 playerPos, float offset)
    {
        // Measures from this character's current position.
        return IsInAttackRange(m_dPlayer.GetPosition(), playerPos, offset);
    }

    // 是否处在攻击距离内
    public bool IsInAttackRange(Vector3 myPos, Vector3 playerPos, float offset)
    {
        playerPos.y = 0;
        myPos.y = 0;
        // The reach is the caller's offset plus this enemy's configured attack_range, looked up by
        // its AI data ID.
        float range = offset + EnemyOgreLoader.GetOgreOriData(m_dPlayerBaseData.m_dAIdata.ID).attack_range;
        // Compares squared lengths, so no square root is needed, and y is zeroed so height is
        // ignored. Example: attack_range 1.5 and offset 0.5 give range 2; a target at (1, 5, 1)
        // seen from the origin flattens to squared distance 2, which is ≤ 4, so it is in range.
        return (range * range >= (playerPos - myPos).sqrMagnitude);
    }

    /// <summary>
    /// get different mission mob range when mob destination.
    /// </summary>
    public void GetBestOgreRange()
    {
        // Fewer remaining enemies of this model type give a smaller bestRange and maxDistance and
        // a shorter bestUpdateTime.
        int enemyLeft = GameCtrl.GetInstance().m_MissionEntity.GetEnemyLeft(m_dPlayerBaseData.m_dProperty.modelType);
        bestRange = 2;
        maxDistance = 3;
        bestUpdateTime = 0.8f;

        // The counts 0 and 1 share the tightest values (0, 1, 0.3 s). A count of 5 or more, and
        // any negative count, falls to the default (2, 3, 1 s).
        switch (enemyLeft)
        {
            case 0:
            case 1:
                bestRange = 0;
                maxDistance = 1;
                bestUpdateTime = 0.3f;
                break;
            case 2:
                bestRange = 1;
                maxDistance = 1.5f;
                bestUpdateTime = 0.5f;
                break;
            case 3:
                bestRange = 1.5f;
                maxDistance = 2.0f;
                bestUpdateTime = 0.6f;
                break;
            case 4:
                bestRange = 1.7f;
                maxDistance = 2.5f;
                bestUpdateTime = 0.8f;
                break;
            default:
                bestRange = 2;
                maxDistance = 3f;
                bestUpdateTime = 1f;
                break;
        }
    }
}
