//马的各状态的子状态

//HorseStates.Die
public enum DieStates
{
	/// <summary>
	/// Init is value 0, so a fresh field of this type starts here.
	/// </summary>
	Init,
	PlayingDieAnimation,
	waitingToDestroy,
	HasDisappeared,
}

//HorseStates.BeingRiding
public enum BeingRidingStates
{
	Init,
	BeHiting,
	Riding,
}
