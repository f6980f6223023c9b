/*
 * Achievement data store. It loads achievement step definitions from a resource text file and
 * groups them by AchievementType into ordered lists. It pairs them with saved progress: counters,
 * plus how many steps of each type have been claimed. LoadData must run before any query, because
 * it fills the step table and loads progress. GetAchievementState picks the next unclaimed step of
 * a type and writes its data into the public static fields. It then compares the current count,
 * taken from the counters or from other loaders' ownership and mission data, against that step's
 * target. SetReward advances a type one step, and SaveAchievementRealtimeData writes progress back
 * as JSON.
 */
using System.Collections.Generic;
using LitJson;

public class AchievementLoader
{
    /// <summary>
    /// Passed after 0 to ParseData.ParseObjects when reading the achievements table.
    /// </summary>
    private static int NUM = 82;
    /// <summary>
    /// One entry for each AchievementType member. rewardLevels is padded to this length, and
    /// GetCanReward checks types 0 to this minus one, so every type needs at least one loaded step.
    /// </summary>
    public static int ACHIEVEMENT_TYPE_NUM = System.Enum.GetValues(typeof(AchievementType)).Length;

    /// <summary>
    /// Step lists keyed by the int value of the type. LoadData fills them in file order without
    /// clearing them first.
    /// </summary>
    private static Dictionary<int, List<AchievementOriData>> typeDatas = new Dictionary<int, List<AchievementOriData>>();
    /// <summary>
    /// Current progress; LoadAchievementRealtimeData replaces the whole object.
    /// </summary>
    private static AchievementRealtimeData realtimeData = new AchievementRealtimeData();

    //GetAchievementState最后查看的那一步
    public static int ID;
    /// <summary>
    /// ID and these four hold the results of the latest GetAchievementState call. Each call
    /// overwrites them, including the calls GetCanReward makes.
    /// </summary>
    public static int rewardGold;
    public static int rewardGem;
    public static int curNum;
    public static int desNum;

    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.AchievementsDir);

        AchievementOriData ori = new AchievementOriData();

        foreach (AchievementOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            // The achievement_type text is turned into the enum by name; a name that is not an
            // AchievementType member makes Enum.Parse throw.
            ori.achievementType = (AchievementType)System.Enum.Parse(typeof(AchievementType), ori.achievement_type);
            int type = (int)ori.achievementType;
            // A list is created the first time a type appears. The position in the list, not the
            // level field, is what rewardLevels counts.
            if (!typeDatas.ContainsKey(type))
            {
                typeDatas.Add(type, new List<AchievementOriData>());
            }
            typeDatas[type].Add(ori);
        }
        LoadAchievementRealtimeData();
    }

    public static void LoadAchievementRealtimeData()
    {
        // A first install skips reading and keeps null. Either that or a null result from the JSON
        // mapper falls back to fresh data below.
        realtimeData = null;
        if (!GameDataSave.ReadFirstInstallGame())
        {
            string json = string.Empty;
            GameDataSave.ReadAchievementRealTimeData(ref json);
            realtimeData = JsonMapper.ToObject<AchievementRealtimeData>(json);
        }
        if (realtimeData == null)
        {
            realtimeData = new AchievementRealtimeData();
        }
        // Pads with zeros so every type index can be read. For example, 20 saved entries with 27
        // types gain 7 zeros. Longer lists are kept as they are.
        while (realtimeData.rewardLevels.Count < ACHIEVEMENT_TYPE_NUM)
        {
            realtimeData.rewardLevels.Add(0);
        }
    }

    public static void SaveAchievementRealtimeData()
    {
        // Serialises the whole progress object, counters and rewardLevels, and hands the string to
        // GameDataSave.
        string json = JsonMapper.ToJson(realtimeData);
        GameDataSave.SaveAchievementRealTimeData(ref json);
    }

    public static AchievementRealtimeData GetAchievementRealtimeData()
    {
        return realtimeData;
    }

    //这种AchievementType下一个要领取的那一步的状态；设置ID、rewardGold、rewardGem、curNum、desNum
    public static AchievementState GetAchievementState(int achievementType)
    {
        // Throws if no steps were loaded for this type.
        List<AchievementOriData> steps = typeDatas[achievementType];
        int claimed = realtimeData.rewardLevels[achievementType];
        // claimed is how many steps are done. The index is clamped to the last step, so a finished
        // type still reports its final step: with 3 steps and claimed 3, the index is 2.
        AchievementOriData step = steps[System.Math.Min(claimed, steps.Count - 1)];

        ID = step.ID;
        rewardGold = step.reward_gold;
        rewardGem = step.reward_gem;
        desNum = step.des_num;
        curNum = GetCurNum((AchievementType)achievementType);

        // Completion is checked before the counter, so a finished type never reports CanReward,
        // even though the static fields describe its last step.
        if (claimed >= steps.Count)
        {
            return AchievementState.Complete;
        }
        // Reaching the target is enough: curNum 10 with desNum 10 gives CanReward.
        if (curNum >= desNum)
        {
            return AchievementState.CanReward;
        }
        return AchievementState.NotFinish;
    }

    public static bool GetCanReward()
    {
        // Stops at the first claimable type. The static fields are left describing that type, or
        // the last type if none can be claimed.
        for (int i = 0; i < ACHIEVEMENT_TYPE_NUM; i++)
        {
            if (GetAchievementState(i) == AchievementState.CanReward)
            {
                return true;
            }
        }
        return false;
    }

    public static string GetAchievementTitle(int achievementType)
    {
        return GetCurrentStep(achievementType).title;
    }

    public static string GetAchievementDescribe(int achievementType)
    {
        return GetCurrentStep(achievementType).describe;
    }

    //当前这一步的奖励领了：进到下一步
    public static void SetReward(int achievementType)
    {
        // When this count reaches the number of steps, the type reports Complete. The change stays
        // in memory until SaveAchievementRealtimeData runs.
        realtimeData.rewardLevels[achievementType]++;
    }

    private static AchievementOriData GetCurrentStep(int achievementType)
    {
        List<AchievementOriData> steps = typeDatas[achievementType];
        // Same clamping as GetAchievementState, so the title and description stay on the last step
        // after completion.
        return steps[System.Math.Min(realtimeData.rewardLevels[achievementType], steps.Count - 1)];
    }

    private static int GetCurNum(AchievementType achievementType)
    {
        // Counts come either straight from the saved counters or from scanning other loaders'
        // current data; any type not listed gives 0.
        AchievementRealtimeData d = realtimeData;
        switch (achievementType)
        {
            case AchievementType.kill_man: return d.kill_man;
            case AchievementType.kill_zombie: return d.kill_zombie;
            case AchievementType.kill_monster: return d.kill_monster;
            case AchievementType.earn_gold: return d.earn_gold;
            case AchievementType.earn_gem: return d.earn_gem;
            case AchievementType.spend_gold: return d.spend_gold;
            case AchievementType.spend_gem: return d.spend_gem;
            case AchievementType.open_chest_num: return d.open_chest_num;
            case AchievementType.own_gun_num:
            {
                // Counts the gun kinds the player owns.
                int num = 0;
                List<int> ids = GunLoader.GetGunKindIDs();
                for (int i = 0; i < ids.Count; i++)
                {
                    if (GunLoader.GetGunRealtimeData(ids[i]).own) num++;
                }
                return num;
            }
            case AchievementType.own_knife_num:
            {
                int num = 0;
                List<int> ids = KnifeLoader.GetKnifeKindIDs();
                for (int i = 0; i < ids.Count; i++)
                {
                    if (KnifeLoader.GetKnifeRealtimeData(ids[i]).own) num++;
                }
                return num;
            }
            case AchievementType.own_suit_num:
            {
                //玩家三件都有的套装
                Dictionary<int, int> pieces = new Dictionary<int, int>();
                // pieces maps each suit_ID to how many owned clothes share it.
                List<int> ids = ClothesLoader.GetClothesKindIDs();
                for (int i = 0; i < ids.Count; i++)
                {
                    if (!ClothesLoader.GetClothesRealtimeData(ids[i]).own) continue;
                    int suit = ClothesLoader.GetClothesOriDataID(ids[i]).suit_ID;
                    pieces[suit] = pieces.ContainsKey(suit) ? pieces[suit] + 1 : 1;
                }
                int num = 0;
                foreach (int count in pieces.Values)
                {
                    // A suit counts once three or more owned pieces share its suit_ID. For
                    // example, pieces {5:3, 7:2} gives 1.
                    if (count >= 3) num++;
                }
                return num;
            }
            case AchievementType.own_horse_num:
            {
                int num = 0;
                List<int> ids = HorseLoader.GetHorseKindIDs();
                for (int i = 0; i < ids.Count; i++)
                {
                    if (HorseLoader.GetHorseRealtimeData(ids[i]).own) num++;
                }
                return num;
            }
            case AchievementType.finish_main_mission_id:
            {
                // Counts the main missions whose data is marked finished.
                int num = 0;
                List<int> ids = MissionMainLoader.GetMissionKindIDs();
                for (int i = 0; i < ids.Count; i++)
                {
                    if (MissionMainLoader.GetMissionMainRealData(ids[i]).hasFinished) num++;
                }
                return num;
            }
            case AchievementType.finish_side_mission_id:
            {
                int num = 0;
                List<int> ids = MissionBranchLoader.GetMissionBranchKindIDs();
                for (int i = 0; i < ids.Count; i++)
                {
                    if (MissionBranchLoader.IfMissionFinished(ids[i])) num++;
                }
                return num;
            }
            case AchievementType.collect_whisky_num: return d.collect_whisky_num;
            case AchievementType.play_shoot_num: return d.play_shoot_num;
            case AchievementType.finish_shoot_in_10_round: return d.finish_shoot_in_10_round;
            case AchievementType.play_draw_num: return d.play_draw_num;
            case AchievementType.finish_draw_than_5_round: return d.finish_draw_than_5_round;
            case AchievementType.play_ride_num: return d.play_ride_num;
            case AchievementType.get_ride_gold_num: return d.get_ride_gold_num;
            case AchievementType.play_dart_num: return d.play_dart_num;
            case AchievementType.finish_dart_in_2_round: return d.finish_dart_in_2_round;
            case AchievementType.play_blackjack_num: return d.play_blackjack_num;
            case AchievementType.get_blackjack_num: return d.get_blackjack_num;
            case AchievementType.kill_animal: return d.kill_animal;
            case AchievementType.upgrade_gun_max_level_num:
            {
                int num = 0;
                List<int> ids = GunLoader.GetGunKindIDs();
                for (int i = 0; i < ids.Count; i++)
                {
                    // Guns at level 10 or above count.
                    if (GunLoader.GetGunRealtimeData(ids[i]).currentLevel >= 10) num++;
                }
                return num;
            }
            // The guide flag becomes 0 or 1, so a target of 1 is met once the guide is finished.
            case AchievementType.finish_guide: return d.finish_guide ? 1 : 0;
            default: return 0;
        }
    }
}
