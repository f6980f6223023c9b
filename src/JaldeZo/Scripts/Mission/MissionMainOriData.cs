/*
 * Defines the row shape of the main-mission table. ParseData fills the public fields whose names
 * match header columns, and the loader fills the enum and enum-list fields from their string
 * twins. MissionMainOriData adds nothing to the base class.
 */
using UnityEngine;
using System.Collections.Generic; 

public class MissionBaseOriData
{
	public int ID;				// 任务ID
	public string name;			// 任务名
	public int mission_animal_ID;				// 生物ID（该任务中，接任务的NPC的生物ID，如ID=？表示动物是？）
	public string mission_receive_scene;			// 接任务场景
	public GameScenes missionReceiveScene;
	public string mission_receive_pos;			// 接任务地点
	public ScenePosType missionRecPosType;
	public int reward_ID1;			// 任务完成时奖励物ID
	public int reward_num1;			// 任务完成时奖励物数量
	public int reward_ID2;			// 任务完成时奖励物ID
	public int reward_num2;			// 任务完成时奖励物数量
	public int reward_ID3;			// 任务完成时奖励物ID
	public int reward_num3;			// 任务完成时奖励物数量
	public string special_mission_01;		// 特殊任务
	public MissionSpecialType specialMission01;	// 特殊任务类型
	public int special_01_para;		// 特殊任务参数（可以用来表示“10分钟之内完成”“限杀害某种猎物”等）
	public int special_ID1;	// 特殊任务完成时奖励物ID
	public int special_num1;	// 特殊任务完成时奖励物数量
	public string special_mission_02;		// 特殊任务
	public MissionSpecialType specialMission02;	// 特殊任务类型
	public int special_02_para;		// 特殊任务参数（可以用来表示“10分钟之内完成”“限杀害某种猎物”等）
	public int special_ID2;	// 特殊任务完成时奖励物ID
	public int special_num2;	// 特殊任务完成时奖励物数量
	public int replay_ID1;			// 重玩所奖励物ID
	public int replay_num1;		// 重玩时奖励物数量
	public int replay_ID2;			// 重玩所奖励物ID
	public int replay_num2;		// 重玩时奖励物数量
	/// <summary>
	/// Filled from one cell split on single spaces, so "A B" gives two entries; MissionMainLoader
	/// parses each into missionTypes in the same order.
	/// </summary>
	public List<string> mission_types = new List<string>();	// 子任务类型（说话类—谈任务/说话/类交付任务；动作类—只要做某事；战斗类—击败某NPC，或找到并击败某NPC；杀手类—杀掉某生物一定数量，或找到某生物）
	public List<MissionType> missionTypes = new List<MissionType>();
	/// <summary>
	/// Paired with mission_types by count; the loader logs an error when the two lengths differ.
	/// </summary>
	public List<int> mission_IDs = new List<int>();			// 子任务ID
	/// <summary>
	/// Starts true, and MissionMainLoader sets it true again for every row it loads.
	/// </summary>
	public bool isMissionMain = true;

	public MissionBaseOriData ()
    {
	}
}
public class MissionMainOriData : MissionBaseOriData
{
	public MissionMainOriData ()
    {
	}
}
