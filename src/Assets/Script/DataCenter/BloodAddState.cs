/// <summary>
/// 血量增加按钮状态机
/// </summary>
/// 
public enum BloodAddState
{
	/// <summary>
	/// Null is 0, so an unset field of this type reads as Null.
	/// </summary>
	Null,
	ShowSmall,
	ShowBig,
	ShowBuySmall,
	ShowBuyBig
}
