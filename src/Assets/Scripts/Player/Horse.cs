/*
 * Horse entity driven by a state machine with HorseStates.GlobalPlayerState as its global state
 * and a caller-chosen initial state. Its public fields hold the sub-steps of its die, ridden and
 * walk-to-stable states, and AudioDie plays its fall sound.
 */
using UnityEngine;

//马：主角的马和AI的马，由HorseStates状态机驱动
public class Horse : FSMPlayerBase<Horse>
{
	//各状态的子状态
	public DieStates m_sCurrentHorseDieStates = DieStates.Init;
	public BeingRidingStates m_sCurBeingRidingStates = BeingRidingStates.Init;
	public WalkToStableStates m_sCurWalkToStableStates = WalkToStableStates.Init;

	//构造函数
	public Horse(PlayerBaseType type, Player player, State<Horse> initState) :
	base(type, player)
	{
		// The model type is set before InitFSM, so it is already in place when the initial state's
		// Enter runs inside InitFSM.
		m_dPlayerBaseData.m_dProperty.modelType = ModelBonesType.Horse;
		InitFSM(initState, HorseStates.GlobalPlayerState.Instance);
	}

	//马死的声音
	public void AudioDie()
	{
		AudioController.GetInstance().PlaySound(AudioName.horse_down, 1.0f);
	}
}
