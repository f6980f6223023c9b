//任务相关界面中要显示的窗口
public enum MissionRelateWindows
{
	/// <summary>
	/// First member, value 0, which an unset field of this type holds.
	/// </summary>
	MissionAccept,
	MissionSuccess,
	MissionFailed_Retry,
	MissionFailed_RetryContinue,
	MissionGiveUp,
}
