//快速拔枪界面的子窗口
public enum QuickDrawWindows
{
	/// <summary>
	/// SetCurrentWindow takes one of these to pick the shown sub-window.
	/// </summary>
	Ready2Enter,
	Shooting,
	GameOver,
}
