//由自己的状态机驱动的人物实体(马、动物、居民、持枪NPC)：建立状态机，每帧更新，消息交给状态机
public class FSMPlayerBase<T> : PlayerBase where T : FSMPlayerBase<T>
{
    //FSM
    private StateMachine<T> m_pStateMachine = null;

    /// <summary>
    /// T is the concrete subclass itself, which is why (T)this is valid and states receive the
    /// concrete type.
    /// </summary>
    public FSMPlayerBase(PlayerBaseType type, Player player) :
    base(type, player)
    {
    }

    //建立状态机，进入初始状态(在子类的构造函数里调用)
    protected void InitFSM(State<T> initState, State<T> globalState)
    {
        // Current and previous both start as the initial state, so RevertToPreviousState before
        // any change returns to it. The global state is set before the single Enter call here.
        m_pStateMachine = new StateMachine<T>((T)this);
        m_pStateMachine.SetCurrentState(initState);
        m_pStateMachine.SetPreviousState(initState);
        m_pStateMachine.SetGlobalState(globalState);
        m_pStateMachine.GetCurrentState().Enter((T)this);
    }

    //更新
    public override void MyUpdate()
    {
        // MyUpdate does nothing until InitFSM has built the machine.
        if (m_pStateMachine != null)
        {
            m_pStateMachine.Update();
        }
    }

    //处理消息
    public override bool HandleMessage(Telegram msg)
    {
        // There is no such check here, so InitFSM must have run before any message arrives.
        return m_pStateMachine.HandleMessage(msg);
    }

    //获取FSM状态机
    public StateMachine<T> GetFSM()
    {
        return m_pStateMachine;
    }

    public override void RecoverPreviousState()
    {
        m_pStateMachine.RevertToPreviousState();
    }
}

//镇上的人(居民、持枪NPC)：按男女发出声音
public class NpcPlayerBase<T> : FSMPlayerBase<T> where T : NpcPlayerBase<T>
{
    public NpcPlayerBase(PlayerBaseType type, Player player) :
    base(type, player)
    {
    }

    //被击中的声音
    public void AudioBeHit()
    {
        // Only the Lady model type picks the woman's sounds; every other model type gets the
        // man's.
        AudioController.GetInstance().PlaySound(m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.Lady ?
            AudioName.npc_woman_hit : AudioName.npc_man_hit, 1.0f);
    }

    //死亡的声音
    public void AudioDie()
    {
        AudioController.GetInstance().PlaySound(m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.Lady ?
            AudioName.npc_woman_die : AudioName.npc_man_die, 1.0f);
    }
}
