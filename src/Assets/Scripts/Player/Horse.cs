using UnityEngine;

//马：主角的马和AI的马，由HorseStates状态机驱动
public class Horse : PlayerBase
{
	//FSM
	private StateMachine<Horse> m_pStateMachine = null;

	//各状态的子状态
	public DieStates m_sCurrentHorseDieStates = DieStates.Init;
	public BeingRidingStates m_sCurBeingRidingStates = BeingRidingStates.Init;
	public WalkToStableStates m_sCurWalkToStableStates = WalkToStableStates.Init;

	//构造函数
	public Horse(PlayerBaseType type, Player player, State<Horse> initState) :
	base(type, player)
	{
		m_dPlayerBaseData.m_dProperty.modelType = ModelBonesType.Horse;
		//FSM
		m_pStateMachine = new StateMachine<Horse>(this);
		m_pStateMachine.SetCurrentState(initState);
		m_pStateMachine.SetPreviousState(initState);
		m_pStateMachine.SetGlobalState(HorseStates.GlobalPlayerState.Instance);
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
	public StateMachine<Horse> GetFSM()
	{
		return m_pStateMachine;
	}

	public override void RecoverPreviousState()
	{
		m_pStateMachine.RevertToPreviousState();
	}

	//马死的声音
	public void AudioDie()
	{
		AudioController.GetInstance().PlaySound(AudioName.horse_down, 1.0f);
	}
}
