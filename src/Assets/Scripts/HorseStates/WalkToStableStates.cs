// HorseStates.WalkToStable 的子状态（Horse.m_sCurWalkToStableStates）：马被牵回马棚
public enum WalkToStableStates
{
	/// <summary>
	/// Init is value 0, so an unassigned field of this type starts here.
	/// </summary>
	Init,
	Walking,
	Reached,
}
