/*
 * Loads VIP daily bonus rows from a resources text file into a static ID list and an ID-keyed
 * dictionary, then answers VIP questions from them and from spending stats. The VIP level comes
 * from achievement spending data and drives the rest: the point thresholds, random daily reward
 * picks, description text and stat bonuses. LoadData must run before GetLevelReward or
 * GetVipDailyBonusOriData, because both read the static collections it fills.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class VipDailyBonusLoader {

	static int NUM = 27;
	/// <summary>
	/// Keeps IDs in file order, so GetLevelReward can pick rows by position rather than by ID.
	/// </summary>
	static List<int> listVipDailyBonusID = new List<int> ();	//simple list用来储存 数据 包括
	static Dictionary<int, VipDailyBonusOriData> datas = new Dictionary<int, VipDailyBonusOriData> ();

	#region 装载Vip Daily Bonus 数据
	public static void LoadData() {
		string[] data = TxtReadUtil.ReadFromFileInResources (MyString.VipDailyBonusDir);
		VipDailyBonusOriData temp = new VipDailyBonusOriData ();
		foreach (VipDailyBonusOriData t in ParseData.ParseObjects(temp.GetType(), data, 0, NUM)) {
			temp = t;
			// Dictionary.Add throws on a repeated ID, so calling LoadData a second time, or
			// loading a file with duplicate IDs, fails here.
			datas.Add(temp.ID, temp);
			listVipDailyBonusID.Add (temp.ID);
		}
	}
	#endregion

	public static List<int> GetVipDailyBonusKindIDs(){
		return listVipDailyBonusID;
	}

	public static VipDailyBonusOriData GetVipDailyBonusOriData(int ID){
		return datas [ID];
	}

	//分数处理
	public static int GetVipPoints(){
		AchievementRealtimeData temp = AchievementLoader.GetAchievementRealtimeData();
		if (temp == null) {
			return 0;
		}
		int vipPoints = temp.spend_gem;
		// Gold counts one point per 200 spent, truncated by integer division. Spending 100 gems
		// and 350 gold gives 100 + 1 = 101 points.
		vipPoints += temp.spend_gold / 200;
		return vipPoints;
	}

	public static int GetVipLevel(){
		int Points = GetVipPoints ();
		// Each bound is the first score of the next level. For example, 1200 points passes the
		// 1000 check but fails the 1600 check, giving level 3.
		if (Points < 250) {
			return 0;
		} else if (Points < 500) {
			return 1;
		} else if (Points < 1000) {
			return 2;
		} else if (Points < 1600) {
			return 3;
		} else if (Points < 2400) {
			return 4;
		} else if (Points < 3600) {
			return 5;
		} else if (Points < 5000) {
			return 6;
		} else {
			return 7;
		}
	}

	public static bool IsCurLevelIsMaxLevel(int curLevel){
		// Level 7 is the highest level GetVipLevel can return, so 7 or more counts as max.
		if (curLevel < 7) {
			return false;
		} else {
			return true;
		}
	}

	//根据级别返回升级需要的分数Level 1 = 250,2 = 500, 3 = 1000, 4 = 1600, 5 = 2400, 6 = 3600, 7 = 5000
	public static int GetCurLevelNeedPoints(int curLevel){
		// Returns the lowest score of the given level, matching the bounds in GetVipLevel. Any
		// level outside 0–7 returns 100000000, a score no player is expected to reach.
		switch (curLevel) {
		case 0:
			return 0;
		case 1:
			return 250;
		case 2:
			return 500;
		case 3:
			return 1000;
		case 4:
			return 1600;
		case 5:
			return 2400;
		case 6:
			return 3600;
		case 7:
			return 5000;
		default:
			return 100000000;
		}
	}

	public static bool HaveReward(int curLevel){
		// Daily rewards start at level 2, which matches GetLevelReward adding nothing below that
		// level.
		if (curLevel < 2) {
			return false;
		} else {
			return true;
		}
	}

	//返回当前信息的物品信息
	//用一个List储存物品类型，用一个List储存对应的物品数量
	public static void GetLevelReward(int level, ref List<int> item_ids, ref List<int> item_nums){
		int min = 0;
		int max = 26;

		// Each pair of levels maps to a block of nine list positions. Any other level returns
		// before touching the lists.
		switch (level) {
		case 2:
		case 3:
			min = 0;
			max = 8;
			break;
		case 4:
		case 5:
			min = 9;
			max = 17;
			break;
		case 6:
		case 7:
			min = 18;
			max = 26;
			break;
		default:
			return;
		}
		//在某个级别下进行两次随机，并保证不会选择到相同的随机数
		int Num1 = UnityEngine.Random.Range(min, max + 1);
		int Num2 = UnityEngine.Random.Range(min, max + 1);

		// Rerolls the second pick until it differs, so the two rewards always come from different
		// rows.
		while (Num1 == Num2)
		{
			Num2 = UnityEngine.Random.Range(min, max + 1);
		}
		//根据词条的ID添加物品
		item_ids.Add(VipDailyBonusLoader.datas[listVipDailyBonusID[Num1]].item1_id);
		item_ids.Add(VipDailyBonusLoader.datas[listVipDailyBonusID[Num2]].item1_id);

		//对添加物品的数量管理
		item_nums.Add(VipDailyBonusLoader.datas[listVipDailyBonusID[Num1]].item1_num);
		item_nums.Add(VipDailyBonusLoader.datas[listVipDailyBonusID[Num2]].item1_num);
	}
	
	//VIP描述
	public static string GetCurLevelDescribe(int curLevel){

		String str = string.Empty;
		String DescribeStr = string.Empty;
        String tempStr = string.Empty;
        String tempStr2 = string.Empty;
        String tempStr3 = string.Empty;

		switch (curLevel) {
		case 1:
			DescribeStr = "1.每天免费复活3次";
			tempStr = string.Empty;
            tempStr2 = string.Empty;
            tempStr3 = string.Empty;
            str = string.Empty;
			break;
		case 2:
			DescribeStr = "1.每天免费复活3次";
			tempStr = "2.每天免费赠送供给品";
            tempStr2 = string.Empty;
            tempStr3 = string.Empty;
            str = string.Empty;
			break;
		case 3:
			DescribeStr = "1.每天免费复活4次";
			tempStr = "2.每天免费赠送供给品";
            tempStr2 = "3.生命 +30";
            tempStr3 = string.Empty;
            str = string.Empty;
			break;
		case 4:
			DescribeStr = "1.每天免费复活4次";
			tempStr = "2.每天免费赠送供给品";
            tempStr2 = "3.生命 +30";
            tempStr3 = "4.伤害 +10%";
            str = string.Empty;
			break;
		case 5:
			DescribeStr = "1.每天免费复活5次";
			tempStr = "2.每天免费赠送供给品";
            tempStr2 = "3.生命 +30";
            tempStr3 = "4.伤害 +10%";
            str = "5.Defense value +8";
			break;
		case 6:
			DescribeStr = "1.每天免费复活7次";
			tempStr = "2.每天免费赠送供给品";
            tempStr2 = "3.生命 +40";
            tempStr3 = "4.伤害 +20%";
            str = "5.Defense value +12";
			break;
		case 7:
			DescribeStr = "1.每天免费复活10次";
			tempStr = "2.每天免费赠送供给品";
            tempStr2 = "3.生命 +50";
            tempStr3 = "4.伤害 +40%";
            str = "5.防御 +12";
			break;
		}

        // Always joins five slots with newlines. Empty slots leave blank lines, and level 0 or an
        // unknown level yields just four newlines.
        return DescribeStr + "\n" + tempStr + "\n" + tempStr2 + "\n" + tempStr3 + "\n" + str;
	}

	public static void SetVipPropertyAdd(int curLevel, PropertyAdd propertyAdd){
		// Adds to the existing values instead of setting them, so applying it twice to one
		// PropertyAdd doubles the bonus.
		switch (curLevel) {
		case 0:
			//数据毫无变化
			break;
		case 1:
			//每日复活 三次
			propertyAdd.FreeContinueTimes += 3;
			break;
		case 2:
			propertyAdd.FreeContinueTimes += 3;
			break;
		case 3:
			propertyAdd.FreeContinueTimes += 4;
			propertyAdd.HpIncrease += 30;
			break;
		case 4:
			propertyAdd.FreeContinueTimes += 4;
			propertyAdd.HpIncrease += 30;
			propertyAdd.AllDamageUp += 0.1f;
			break;
		case 5:
			propertyAdd.FreeContinueTimes += 5;
			propertyAdd.HpIncrease += 30;
			propertyAdd.AllDamageUp += 0.1f;
			propertyAdd.defence += 0.08f;
			break;
		case 6:
			propertyAdd.FreeContinueTimes += 7;
			propertyAdd.HpIncrease += 40;
			propertyAdd.AllDamageUp += 0.2f;
			propertyAdd.defence += 0.12f;
			break;
		case 7:
			propertyAdd.FreeContinueTimes += 10;
			propertyAdd.HpIncrease += 50;
			propertyAdd.AllDamageUp += 0.4f;
			propertyAdd.defence += 0.12f;
			break;
		}
	}

	public static int GetVipDefence(int curLevel){
		// Returns the defence bonus as a whole number. Levels 0–4 and any unknown level fall
		// through to 0.
		switch (curLevel) {
		case 0:
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			break;
		case 5:
			return 8;
		case 6:
			return 12;
		case 7:
			return 12;
		}
		return 0;
	}
}
