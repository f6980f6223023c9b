//有限状态机：全局状态 + 当前状态 + 上一个状态
public class StateMachine<T>
{
    private T m_pOwner;
    private State<T> m_pCurrentState = null;
    private State<T> m_pPreviousState = null;
    private State<T> m_pGlobalState = null;

    public StateMachine(T owner)
    {
        m_pOwner = owner;
    }

    public void SetCurrentState(State<T> state)
    {
        // Unlike ChangeState, calls neither Exit nor Enter and leaves the previous state
        // unchanged.
        m_pCurrentState = state;
    }

    public void SetGlobalState(State<T> state)
    {
        m_pGlobalState = state;
    }

    public void SetPreviousState(State<T> state)
    {
        m_pPreviousState = state;
    }

    public State<T> GetCurrentState()
    {
        return m_pCurrentState;
    }

    //先执行全局状态，再执行当前状态
    public void Update()
    {
        if (m_pGlobalState != null)
            m_pGlobalState.Execute(m_pOwner);
        if (m_pCurrentState != null)
            m_pCurrentState.Execute(m_pOwner);
    }

    //当前状态先处理消息，没有处理再交给全局状态
    public bool HandleMessage(Telegram msg)
    {
        if (m_pCurrentState != null && m_pCurrentState.OnMessage(m_pOwner, msg))
            return true;
        if (m_pGlobalState != null && m_pGlobalState.OnMessage(m_pOwner, msg))
            return true;
        return false;
    }

    //切换状态：退出旧状态，记住它，进入新状态
    public void ChangeState(State<T> newState)
    {
        // A null target is ignored, so RevertToPreviousState does nothing when no previous state
        // is recorded.
        if (newState == null)
            return;
        // The previous state is recorded before Exit runs. Changing to the current state itself
        // still calls Exit and then Enter on it.
        m_pPreviousState = m_pCurrentState;
        if (m_pCurrentState != null)
            m_pCurrentState.Exit(m_pOwner);
        m_pCurrentState = newState;
        m_pCurrentState.Enter(m_pOwner);
    }

    //回到上一个状态
    public void RevertToPreviousState()
    {
        // Reverting swaps current and previous. With current A and previous B, one call gives B
        // with A recorded, and a second call returns to A.
        ChangeState(m_pPreviousState);
    }
}
