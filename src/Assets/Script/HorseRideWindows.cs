//骑马比赛界面的子窗口
public enum HorseRideWindows
{
	/// <summary>
	/// Value 0; Riding is 1 and GameOver is 2.
	/// </summary>
	Ready2Enter,
	Riding,
	GameOver,
}
