/*
 * Loads the main-mission table through ParseData and converts each row's sub-mission types,
 * receive scene, receive position and both special-mission kinds from text to enums. Rows are
 * indexed by ID in file order. A MissionMainRealData is then built for each mission: blank records
 * on first install, otherwise records read back as JSON from GameDataSave. LoadData must run
 * first, because both the realtime load and SaveMissionMainRealTimeData iterate the ID list it
 * fills.
 */
using UnityEngine;
using System.Collections.Generic; 

public class MissionMainLoader
{
	private static int MISSION_NUM = 17;

	private static List<int> MissionMainIDs = new List<int>();

	private static Dictionary<int, MissionMainOriData> missionOriDatas = new Dictionary<int, MissionMainOriData>();
	private static Dictionary<int, MissionMainRealData> realtimeDatas = new Dictionary<int, MissionMainRealData>();

	public static void LoadData()
	{
		string[] s1 = TxtReadUtil.ReadFromFileInResources(MyString.MissionsMainDir);

		MissionMainOriData data = new MissionMainOriData();
		foreach (MissionMainOriData item in ParseData.ParseObjects(data.GetType(), s1, 0, MISSION_NUM))
		{
			data = item;

			for (int i = 0; i < data.mission_types.Count; i++)
            {
				data.missionTypes.Add((MissionType)System.Enum.Parse(typeof(MissionType), data.mission_types[i]));
			}

			data.missionReceiveScene = (GameScenes)System.Enum.Parse(typeof(GameScenes), data.mission_receive_scene);
			data.missionRecPosType = (ScenePosType)System.Enum.Parse(typeof(ScenePosType), data.mission_receive_pos);
			data.specialMission01 = (MissionSpecialType)System.Enum.Parse(typeof(MissionSpecialType), data.special_mission_01);
			data.specialMission02 = (MissionSpecialType)System.Enum.Parse(typeof(MissionSpecialType), data.special_mission_02);
			data.isMissionMain = true;
			
			missionOriDatas.Add(data.ID, data);
			MissionMainIDs.Add(data.ID);

			// Runs after the row is already stored, so a mismatch between the sub-mission type and
			// ID counts only logs an error and does not stop loading.
			if (data.mission_types.Count != data.mission_IDs.Count)
			{
				Debug.LogError("Mission mission_types.Count!=enemy_IDs.Count .");
			}
		}
		
		// Must follow the loop, because the realtime pass creates one record per ID in
		// MissionMainIDs.
		LoadMissionMainRealTimeData();
	}

	public static MissionMainOriData GetMissionOriData(int ID)
	{
		return missionOriDatas[ID];
	}

	public static MissionMainRealData GetMissionMainRealData(int ID)
	{
		return realtimeDatas[ID];
	}

	public static List<int> GetMissionKindIDs()
    {
		return MissionMainIDs;
	}

	public static void LoadMissionMainRealTimeData()
	{
		// On first install every mission gets a fresh record with only ID set, so all completion
		// flags start false.
		if (GameDataSave.ReadFirstInstallGame())
		{
			for (int i = 0; i < MissionMainIDs.Count; i++)
			{
				MissionMainRealData realData = new MissionMainRealData();
				realData.ID = MissionMainIDs[i];
				
				realtimeDatas.Add(realData.ID, realData);
			}
		}
		else
        {
			string json = string.Empty;
			for (int i = 0; i < MissionMainIDs.Count; i++)
			{
				json = string.Empty;
				GameDataSave.ReadMissionMainRealTimeData(MissionMainIDs[i], ref json);
				
				// A missing save (empty string) and JSON that maps to null both fall back to a
				// fresh record, so every ID ends up with an entry for GetMissionMainRealData.
				if (json.Equals(string.Empty))
				{
					MissionMainRealData newData = new MissionMainRealData();
					newData.ID = MissionMainIDs[i];
					
					realtimeDatas.Add(newData.ID, newData);
				}
				else
				{
					MissionMainRealData data = LitJson.JsonMapper.ToObject<MissionMainRealData>(json);
					
					if (data != null)
					{
						// The record is keyed by the list ID, not by the ID stored inside the
						// JSON.
						realtimeDatas.Add(MissionMainIDs[i], data);
					}
					else
					{
						data = new MissionMainRealData();
						data.ID = MissionMainIDs[i];
						
						realtimeDatas.Add(data.ID, data);
					}
				}
			}
		}

	}

	/// <summary>
	/// Serialises each mission's record separately and passes it to GameDataSave under that
	/// mission's ID; an ID without a realtime record throws KeyNotFoundException.
	/// </summary>
	public static void SaveMissionMainRealTimeData()
	{
		string json = string.Empty;
		for (int i = 0; i < MissionMainIDs.Count; i++)
		{
			json = LitJson.JsonMapper.ToJson(realtimeDatas[MissionMainIDs[i]]);
			GameDataSave.SaveMissionMainRealTimeData(MissionMainIDs[i], ref json);
		}
	}
}
