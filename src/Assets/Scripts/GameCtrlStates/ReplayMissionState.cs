/*
 * Starts a replay of the mission saved in GameDataSave once the player is in the scene where that
 * mission is received. Execute reads the main or branch flag and the mission ID, then loads that
 * mission's data. If the current scene differs, it quits to the receiving scene and parks in
 * WaitingSceneLoad. Otherwise it clears the replay flags, accepts the mission and moves to
 * NormalState.
 */
using UnityEngine;

namespace GameCtrlStates
{
	/// <summary>
	/// 重玩任务：任务从接任务的场景开始，不在那个场景就先切换场景，到了再接任务
	/// </summary>
	class ReplayMissionState : State<GameCtrlEntity>
	{
		private ReplayMissionState() { }

		private static ReplayMissionState instance;
		public static ReplayMissionState Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ReplayMissionState();
				}
				return instance;
			}
		}

		public override void Enter(GameCtrlEntity entity)
		{
			entity.m_dGCEdata.m_sCurReplayState = ReplayMissionStates.Init;
		}

		public override void Execute(GameCtrlEntity entity)
		{
			switch (entity.m_dGCEdata.m_sCurReplayState)
			{
			case ReplayMissionStates.Init:
				{
					MissionUnlockType missionType = GameDataSave.IsReplayMissionMain ? MissionUnlockType.Main : MissionUnlockType.Branch;
					int missionID = GameDataSave.ReplayMissionID;
					MissionBaseOriData missionData = null;
					if (missionType == MissionUnlockType.Main)
					{
						missionData = MissionMainLoader.GetMissionOriData(missionID);
					}
					else
					{
						missionData = MissionBranchLoader.GetMissionBranchOriData(missionID);
					}

					if (missionData.missionReceiveScene != GameSceneCtrl.GetCurrentScene())
					{
						//到了新场景后GameStart会再进入这个状态
						entity.m_dGCEdata.m_sCurReplayState = ReplayMissionStates.WaitingSceneLoad;
						GameCtrl.GetInstance().Quit(missionData.missionReceiveScene, SceneState.ForFighting);
						return;
					}

					// The flags are cleared only on this path, so they survive the scene change
					// that the other path triggers. ReplayMissionID is reset to -1.
					GameDataSave.ShouldReplayMission = false;
					GameDataSave.ReplayMissionID = -1;
					MissionCtrl.GetInstance().AcceptMission(missionType, missionID);
					entity.GetFSM().ChangeState(NormalState.Instance);
				}
				break;
			case ReplayMissionStates.WaitingSceneLoad:
				// Idles here; nothing in this state moves it on.
				break;
			}
		}
	}
}
