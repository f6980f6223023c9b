// 发任务的触发器（主线/支线任务特效）带的参数：哪种任务、任务ID，玩家点“交谈”时打开接任务界面
public class ColliderMissionParam
{
	public MissionUnlockType missionType;
	public int missionID;

	/// <summary>
	/// Stores both values as given, with no range check on the ID.
	/// </summary>
	public ColliderMissionParam(MissionUnlockType _missionType, int _missionID)
	{
		missionType = _missionType;
		missionID = _missionID;
	}
}
