//到达目标时的速度：UserDefined为ArriveParam里给出的速度
public enum SpeedType
{
	/// <summary>
	/// The only member, so it is also the enum's default value.
	/// </summary>
	UserDefined,
}
