/*
 * Wraps a mission or town NPC in a StateMachine driven by MissionPersonStates, with per-role
 * sub-state fields that those states read and write. The constructor starts the machine in a given
 * state, and MyUpdate ticks it. HandleMessage handles hits directly and passes other messages on
 * to the machine. The audio helpers play role- and gender-specific sounds.
 */
using UnityEngine;

//任务人物：任务交接NPC、镇上的常驻NPC(警长、马夫、铁匠、店主、舞女、侍者、赏金猎人、马)，由MissionPersonStates状态机驱动
public class MissionPerson : PlayerBase
{
    //FSM
    private StateMachine<MissionPerson> m_pStateMachine = null;

    //各状态的子状态
    public IdleStates m_sCurrentIdleState = IdleStates.Null;
    public DieStates m_sCurrentDieStates = DieStates.Init;
    public EnterMissionAreaStates m_sCurrentEnterMissionAreaState = EnterMissionAreaStates.Null;
    public MissionTransforHorsesStates m_sCurMissionTransforHorsesState = MissionTransforHorsesStates.Init;
    public NpcSheriffStates m_sNpcSheriffState = NpcSheriffStates.Init;
    public NpcGroomStates m_sNpcGroomState = NpcGroomStates.Init;
    public NpcBlacksmithStates m_sNpcBlacksmithState = NpcBlacksmithStates.Init;
    public NpcShopownerStates m_sNpcShopownerState = NpcShopownerStates.Init;
    public NpcHorseStates m_sNpcHorseState = NpcHorseStates.Init;
    public DancerStates m_sDancerState = DancerStates.Init;
    public WaiterStates m_sWaiterState = WaiterStates.Init;
    public NpcBountyHunterStates m_sNpcBountyHunterState = NpcBountyHunterStates.Init;

    //侍者的行走路线和当前走到的路点
    public PermanentNpcPosCtrl permanentNpcPosCtrl;
    /// <summary>
    /// Index of the waypoint in permanentNpcPosCtrl reached so far; it starts at the first one.
    /// </summary>
    public int curIndex = 0;

    //状态中临时挂在人物身上的物体(赏金猎人的杯子)
    public GameObject TemGameObject;

    //构造函数
    public MissionPerson(PlayerBaseType type, Player player, State<MissionPerson> initState) :
    base(type, player)
    {
        //FSM
        m_pStateMachine = new StateMachine<MissionPerson>(this);
        m_pStateMachine.SetCurrentState(initState);
        // The previous state is seeded with the initial state, so RevertToPreviousState before any
        // change returns to it.
        m_pStateMachine.SetPreviousState(initState);
        m_pStateMachine.SetGlobalState(MissionPersonStates.GlobalPlayerState.Instance);
        // The initial state's Enter is called here directly, once, after the global state is set.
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

    //处理消息；被击中由这里处理：血量没了就死亡，否则播受击动作
    public override bool HandleMessage(Telegram msg)
    {
        if (msg.msg == FSMMessageType.BeHit)
        {
            State<MissionPerson> current = m_pStateMachine.GetCurrentState();
            // A dead person swallows any further hits.
            if (current == MissionPersonStates.Die.Instance)
            {
                return true;
            }
            // Blood at or below zero kills: the kill is reported to MissionCtrl before the state
            // changes to Die.
            if (m_dPlayerBaseData.m_dProperty.m_dCurrentBlood <= 0)
            {
                MissionCtrl.GetInstance().KilledAI(m_dPlayer);
                m_pStateMachine.ChangeState(MissionPersonStates.Die.Instance);
            }
            else if (current == MissionPersonStates.BeHit.Instance)
            {
                // A hit during the hit reaction re-runs Enter on the sub-machine's current state
                // rather than changing the main state.
                m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(this);
            }
            else
            {
                m_pStateMachine.ChangeState(MissionPersonStates.BeHit.Instance);
            }
            // BeHit is always reported as handled and never passed to the machine.
            return true;
        }
        // Every other message goes to the state machine.
        return m_pStateMachine.HandleMessage(msg);
    }

    //获取FSM状态机
    public StateMachine<MissionPerson> GetFSM()
    {
        return m_pStateMachine;
    }

    public override void RecoverPreviousState()
    {
        m_pStateMachine.RevertToPreviousState();
    }

    //马夫牵马表演时的声音
    public void AudioNpcGroomShow()
    {
        AudioController.GetInstance().PlaySound(AudioName.npc_groom, 1.0f);
    }

    //警长表演时的声音
    public void AudioNpcSheriffShow()
    {
        AudioController.GetInstance().PlaySound(AudioName.npc_sheriff, 1.0f);
    }

    //死亡的声音，女性和男性不同
    public void AudioDie()
    {
        // Model types other than Lady, Cowboy and NPC play no death sound.
        switch (m_dPlayerBaseData.m_dProperty.modelType)
        {
            case ModelBonesType.Lady:
                AudioController.GetInstance().PlaySound(AudioName.npc_woman_die, 1.0f);
                break;
            case ModelBonesType.Cowboy:
            case ModelBonesType.NPC:
                AudioController.GetInstance().PlaySound(AudioName.npc_man_die, 1.0f);
                break;
        }
    }
}
