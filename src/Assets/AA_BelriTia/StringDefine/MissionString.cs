/*
 * Builds the Chinese mission texts shown to the player from the mission tables at the moment they
 * are asked for. Each MissionText field wraps a lookup by mission ID. So a main or branch
 * mission's title, full description or special-goal description is read fresh from
 * MissionMainLoader or MissionBranchLoader on every index. Descriptions are put together step by
 * step: each step's mission type picks a sentence, and its scene name, counts and limits come from
 * that step's own table. Small games and special goals have their own sentence tables.
 */
using UnityEngine;

/// <summary>
/// 任务文字：标题、描述、每一步的描述、特殊任务的描述，由任务表的数据组成，按任务ID取
/// </summary>
public class MissionString
{
	//按任务ID取文字：MissionString.MissionMainTitle[missionID]
	public class MissionText
	{
		private System.Func<int, string> m_pGetText;

		public MissionText(System.Func<int, string> getText)
		{
			m_pGetText = getText;
		}

		/// <summary>
		/// Nothing is cached: every read calls the lookup again, so the text follows the current
		/// table data and repeats the loader work each time.
		/// </summary>
		public string this[int missionID]
		{
			get { return m_pGetText(missionID); }
		}
	}

	//任务名
	static public MissionText MissionMainTitle = new MissionText(id => MissionMainLoader.GetMissionOriData(id).name);
	static public MissionText MissionBranchTitle = new MissionText(id => MissionBranchLoader.GetMissionBranchOriData(id).name);
	//任务描述（各步骤连起来）
	static public MissionText MissionMainDescribe = new MissionText(id => GetMissionDescribe(MissionMainLoader.GetMissionOriData(id)));
	static public MissionText MissionBranchDescribe = new MissionText(id => GetMissionDescribe(MissionBranchLoader.GetMissionBranchOriData(id)));
	//特殊任务描述
	static public MissionText SpecialMissionMainDescibe1 = new MissionText(id => GetSpecialDescribe(MissionMainLoader.GetMissionOriData(id).specialMission01, MissionMainLoader.GetMissionOriData(id).special_01_para));
	/// <summary>
	/// The mission record is fetched twice here, once for the special type and once for its
	/// parameter.
	/// </summary>
	static public MissionText SpecialMissionMainDescibe2 = new MissionText(id => GetSpecialDescribe(MissionMainLoader.GetMissionOriData(id).specialMission02, MissionMainLoader.GetMissionOriData(id).special_02_para));
	static public MissionText SpecialMissionBranchDescibe1 = new MissionText(id => GetSpecialDescribe(MissionBranchLoader.GetMissionBranchOriData(id).specialMission01, MissionBranchLoader.GetMissionBranchOriData(id).special_01_para));
	static public MissionText SpecialMissionBranchDescibe2 = new MissionText(id => GetSpecialDescribe(MissionBranchLoader.GetMissionBranchOriData(id).specialMission02, MissionBranchLoader.GetMissionBranchOriData(id).special_02_para));

	//找马任务的提示
	static public string MissionFindHorseCanNotRide = "离马太远了，走近一点再骑.";
	static public string MissionFindHorseMustRide = "要把马骑回去，不能下马.";

	//当前这一步的描述（index 超出范围时为空）
	static public string GetLittleMissionMainDescribe(int missionID, int index)
	{
		// An index past the last step gives an empty string instead of throwing.
		return GetLittleMissionDescribe(MissionMainLoader.GetMissionOriData(missionID), index);
	}

	static public string GetLittleMissionBranchDescribe(int missionID, int index)
	{
		return GetLittleMissionDescribe(MissionBranchLoader.GetMissionBranchOriData(missionID), index);
	}

	static private string GetMissionDescribe(MissionBaseOriData data)
	{
		string describe = string.Empty;
		// A mission with no steps yields only the final period. With the two steps "前往峡谷" and
		// "消灭小镇的3个敌人", the result is the two joined by "，然后" and ended with ".".
		for (int i = 0; i < data.missionTypes.Count; i++)
		{
			if (i > 0)
			{
				describe += "，然后";
			}
			describe += GetLittleMissionDescribe(data, i);
		}
		return describe + ".";
	}

	static private string GetLittleMissionDescribe(MissionBaseOriData data, int index)
	{
		if (index < 0 || index >= data.missionTypes.Count)
		{
			return string.Empty;
		}
		// mission_IDs is read in step with missionTypes, so it needs at least as many entries;
		// each ID points into the table that matches that step's type.
		int id = data.mission_IDs[index];
		switch (data.missionTypes[index])
		{
		case MissionType.ArriveDes:
			return "前往" + GetSceneName(MissionArriveDesLoader.GetMissionArriveDesOriData(id).gameScene) + "的目的地";
		case MissionType.ArriveScene:
			return "前往" + GetSceneName(MissionArriveSceneLoader.GetMissionArriveSceneOriData(id).gameScene);
		case MissionType.KillEnemy:
			{
				MissionKillEnemyOriData killData = MissionKillEnemyLoader.GetMissionKillEnemyOriData(id);
				// The count is the number of entries in enemy_IDs. A time limit is added only when
				// it is above zero: a limit of 60 adds the 60-second note, while 0 adds nothing.
				string describe = "消灭" + GetSceneName(killData.gameScene) + "的" + killData.enemy_IDs.Count + "个敌人";
				if (killData.mission_limited_time > 0)
				{
					describe += "（限时" + killData.mission_limited_time + "秒）";
				}
				return describe;
			}
		case MissionType.KillAllPeople:
			return "消灭镇上所有的人";
		case MissionType.SmallGame:
			return GetSmallGameDescribe(MissionSmallGameLoader.GetMissionSmallGameOriData(id));
		case MissionType.FindHorse:
			return "到" + GetSceneName(MissionFindGoodsLoader.GetMissionFindGoodsOriData(id).gameScene) + "找到走失的马";
		case MissionType.RideHorseBack:
			return "把马骑回" + GetSceneName(MissionArriveDesLoader.GetMissionArriveDesOriData(id).gameScene) + "交还主人";
		case MissionType.FindNpc:
			return "到" + GetSceneName(MissionFindGoodsLoader.GetMissionFindGoodsOriData(id).gameScene) + "找到失踪的人";
		case MissionType.FindGoods:
			return "到" + GetSceneName(MissionFindGoodsLoader.GetMissionFindGoodsOriData(id).gameScene) + "找到丢失的东西";
		case MissionType.BringBootyBack:
			return "把战利品带回" + GetSceneName(MissionBringBackLoader.GetMissionBringBackOriData(id).gameScene);
		case MissionType.BringNpcBack:
			return "把他安全地带回" + GetSceneName(MissionBringBackLoader.GetMissionBringBackOriData(id).gameScene);
		}
		// Mission types without a case here give an empty step text.
		return string.Empty;
	}

	//小游戏的完成条件（与 MissionCtrl.WinOneSmallGame 的判断一致）
	static private string GetSmallGameDescribe(MissionSmallGameOriData data)
	{
		switch (data.miniGameType)
		{
		case MiniGameType.TwentyOne:
			return "在21点中赢" + data.finish_time + "局";
		case MiniGameType.Dart:
			return "在" + data.finish_time + "轮之内赢得飞镖比赛";
		case MiniGameType.HorseRide:
			// A finish_time of 0 or 1 asks for the gold medal; 2 or more accepts silver or better.
			return data.finish_time <= 1 ? "赛马获得金牌" : "赛马获得银牌以上";
		case MiniGameType.ShootPractice:
			return "射击练习坚持超过" + data.finish_time + "轮";
		case MiniGameType.QuickDraw:
			return "拔枪决斗赢过" + data.finish_time + "轮";
		}
		return string.Empty;
	}

	//特殊任务的描述（与 MissionCtrl.CheckSpecialFinished 的判断一致）
	static private string GetSpecialDescribe(MissionSpecialType type, int para)
	{
		switch (type)
		{
		case MissionSpecialType.HitRate:				return "命中率达到" + para + "%";
		case MissionSpecialType.Headshot:				return "爆头" + para + "次";
		case MissionSpecialType.FinishLessThanRound:	return "在" + para + "轮之内完成";
		case MissionSpecialType.GainCoin:				return "获得" + para + "金币";
		case MissionSpecialType.GainGoldMedal:			return "获得金牌";
		case MissionSpecialType.MaxCombineNum:			return "连击达到" + para + "次";
		case MissionSpecialType.FinishMissionOneTime:	return "一次完成任务";
		case MissionSpecialType.FinishMissionInTime:	return "在" + para + "秒之内完成任务";
		case MissionSpecialType.OnlyUsePistolGun:		return "只使用手枪";
		case MissionSpecialType.KinfeKillEnemy:			return "用刀杀死" + para + "个敌人";
		case MissionSpecialType.NoUseBlood:				return "不使用血瓶";
		case MissionSpecialType.KillEnemyOneShoot:		return "一枪杀死敌人";
		case MissionSpecialType.KillAllEnemyOnHorse:	return "在马背上杀死所有敌人";
		case MissionSpecialType.OnlyUseShotgun:			return "只使用霰弹枪";
		case MissionSpecialType.NoBeHurt:				return "不受伤完成任务";
		}
		// Special types not listed here give empty text, and the types whose sentence has no
		// number ignore para.
		return string.Empty;
	}

	static private string GetSceneName(GameScenes scene)
	{
		switch (scene)
		{
		case GameScenes.NoviceVillage:	return "小镇";
		case GameScenes.Bar:			return "酒吧";
		case GameScenes.Canyon:			return "峡谷";
		case GameScenes.Cell:			return "监狱";
		case GameScenes.Cemetery:		return "墓地";
		case GameScenes.Forest:			return "森林";
		case GameScenes.Mine:			return "矿山";
		}
		// Scenes without a Chinese name fall back to the enum member's own name.
		return scene.ToString();
	}
}
