//屏幕效果(黑,红,左血迹,右血迹,上血迹,下血迹)
public enum ScreenColorEffect
{
	/// <summary>
	/// Black is 0, the value an unset field of this type holds.
	/// </summary>
	Black,
	Red,
	BloodLeft,
	BloodRight,
	BloodTop,
	BloodDown,
}
