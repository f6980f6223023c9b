using UnityEngine;

//镇上和野外走动的普通居民：平时闲逛，主角开枪或打到他就跑开
public class NonPermanentNpc : PlayerBase
{
    //FSM
    private StateMachine<NonPermanentNpc> m_pStateMachine = null;
    //State
    public NonPermanentNpcStates.DieStates m_sCurrentDieStates = NonPermanentNpcStates.DieStates.Dead;

    //游荡的中心
    public Vector3 destination;
    //危险来的方向(主角开枪的地方)
    public Vector3 dangerPos;

    //构造函数
    public NonPermanentNpc(PlayerBaseType type, Player player, State<NonPermanentNpc> initState) :
    base(type, player)
    {
        //FSM
        m_pStateMachine = new StateMachine<NonPermanentNpc>(this);
        m_pStateMachine.SetCurrentState(initState);
        m_pStateMachine.SetPreviousState(initState);
        m_pStateMachine.SetGlobalState(NonPermanentNpcStates.GlobalPlayerState.Instance);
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
    public StateMachine<NonPermanentNpc> GetFSM()
    {
        return m_pStateMachine;
    }

    public override void RecoverPreviousState()
    {
        m_pStateMachine.RevertToPreviousState();
    }

    //被击中的声音
    public void AudioBeHit()
    {
        if (m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.Lady)
        {
            AudioController.GetInstance().PlaySound(AudioName.npc_woman_hit, 1.0f);
        }
        else
        {
            AudioController.GetInstance().PlaySound(AudioName.npc_man_hit, 1.0f);
        }
    }

    //死亡的声音
    public void AudioDie()
    {
        if (m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.Lady)
        {
            AudioController.GetInstance().PlaySound(AudioName.npc_woman_die, 1.0f);
        }
        else
        {
            AudioController.GetInstance().PlaySound(AudioName.npc_man_die, 1.0f);
        }
    }
}
