//状态机的状态基类，各状态以单例Instance的方式使用
public class State<T>
{
    //进入状态
    public virtual void Enter(T entity) { }

    //每帧执行
    public virtual void Execute(T entity) { }

    //离开状态
    public virtual void Exit(T entity) { }

    //处理消息，处理了返回true
    public virtual bool OnMessage(T entity, Telegram telegram)
    {
        // Returning false lets StateMachine.HandleMessage offer the message to the global state
        // next.
        return false;
    }
}
