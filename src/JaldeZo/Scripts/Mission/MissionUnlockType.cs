// 任务种类：主线、支线、每日任务
public enum MissionUnlockType
{
	/// <summary>
	/// The values are implicit, so Main is 0, Branch 1 and Daily 2.
	/// </summary>
	Main,
	Branch,
	Daily,
}
