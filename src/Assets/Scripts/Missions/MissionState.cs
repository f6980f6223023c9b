// 主线/支线任务是否已接（GameDataSave.ReceivedCurMissionMain/Branch）
public enum MissionState
{
	/// <summary>
	/// Value 0, so an unset field reads as no mission.
	/// </summary>
	NoMission,
	DoingMission,
}
