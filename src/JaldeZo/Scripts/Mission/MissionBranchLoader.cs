/*
 * Loads branch mission definitions from text, converting their string columns to enums, and keeps
 * per-mission progress that is restored from and saved to JSON. LoadData fills the definition map
 * and an ID list in file order, then rebuilds progress so every defined mission has one entry.
 * Unlocking depends on main mission progress from MissionMainLoader, so that data must be loaded
 * before IfMissionUnlock is called.
 */
using UnityEngine;
using System.Collections.Generic; 

public class MissionBranchLoader
{
	private static int MISSION_NUM = 13;

	private static List<int> MissionBranchIDs = new List<int>();

	private static Dictionary<int, MissionBranchOriData> missionOriDatas = new Dictionary<int, MissionBranchOriData>();
	private static Dictionary<int, MissionBranchRealData> realtimeDatas = new Dictionary<int, MissionBranchRealData>();

	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.MissionBranchsDir);

		MissionBranchOriData data = new MissionBranchOriData();
		foreach (MissionBranchOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, MISSION_NUM))
		{
			data = item;

			// Each type name is parsed and appended to missionTypes in the same order, so index i
			// lines up with mission_IDs[i].
			for (int i = 0; i < data.mission_types.Count; i++)
            {
				data.missionTypes.Add((MissionType)System.Enum.Parse(typeof(MissionType), data.mission_types[i]));
			}

			data.missionReceiveScene = (GameScenes)System.Enum.Parse(typeof(GameScenes), data.mission_receive_scene);
			data.missionRecPosType = (ScenePosType)System.Enum.Parse(typeof(ScenePosType), data.mission_receive_pos);
			data.specialMission01 = (MissionSpecialType)System.Enum.Parse(typeof(MissionSpecialType), data.special_mission_01);
			data.specialMission02 = (MissionSpecialType)System.Enum.Parse(typeof(MissionSpecialType), data.special_mission_02);
			// Rows from this loader are always marked as non-main missions.
			data.isMissionMain = false;
			
			missionOriDatas.Add(data.ID, data);
			MissionBranchIDs.Add(data.ID);

			// A count mismatch is only logged; the row stays loaded.
			if (data.mission_types.Count != data.mission_IDs.Count)
			{
				Debug.LogError("Mission mission_types.Count!=enemy_IDs.Count .");
			}
		}
		
		LoadMissionBranchRealtimeData();
	}

	public static MissionBranchOriData GetMissionBranchOriData(int ID)
	{
		return missionOriDatas[ID];
	}

	public static MissionBranchRealData GetMissionBranchRealData(int ID)
	{
		return realtimeDatas[ID];
	}

	public static List<int> GetMissionBranchKindIDs()
    {
		return MissionBranchIDs;
	}

	// 支线在其解锁主线完成后出现
	public static bool IfMissionUnlock(int ID)
	{
		int mainID = missionOriDatas[ID].unlock_main_ID;
		// Any negative value, not only -1, counts as unlocked.
		if (mainID < 0)
		{
			return true;
		}
		// Otherwise the branch is unlocked exactly when its main mission's saved hasFinished is
		// true.
		return MissionMainLoader.GetMissionMainRealData(mainID).hasFinished;
	}

	public static bool IfMissionFinished(int ID)
	{
		return realtimeDatas[ID].hasFinished;
	}

	public static void LoadMissionBranchRealtimeData()
	{
		realtimeDatas.Clear();
		if (!GameDataSave.ReadFirstInstallGame())
		{
			string json = string.Empty;
			GameDataSave.ReadMissionBranchRealTimeData(ref json);
			List<MissionBranchRealData> saved = LitJson.JsonMapper.ToObject<List<MissionBranchRealData>>(json);
			if (saved != null)
			{
				for (int i = 0; i < saved.Count; i++)
				{
					// Saved progress for IDs that are no longer defined is dropped.
					if (missionOriDatas.ContainsKey(saved[i].ID))
					{
						realtimeDatas[saved[i].ID] = saved[i];
					}
				}
			}
		}
		for (int i = 0; i < MissionBranchIDs.Count; i++)
		{
			if (!realtimeDatas.ContainsKey(MissionBranchIDs[i]))
			{
				// Missing entries start with every finished flag false.
				MissionBranchRealData realData = new MissionBranchRealData();
				realData.ID = MissionBranchIDs[i];
				realtimeDatas.Add(realData.ID, realData);
			}
		}
	}

	public static void SaveMissionBranchRealtimeData()
	{
		List<MissionBranchRealData> list = new List<MissionBranchRealData>();
		for (int i = 0; i < MissionBranchIDs.Count; i++)
		{
			// Save writes in definition order and relies on LoadMissionBranchRealtimeData having
			// created an entry for each ID.
			list.Add(realtimeDatas[MissionBranchIDs[i]]);
		}
		string json = LitJson.JsonMapper.ToJson(list);
		GameDataSave.SaveMissionBranchRealTimeData(ref json);
	}
}
