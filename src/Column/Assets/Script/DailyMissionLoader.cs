/*
 * Keeps the static daily-mission table and the player's mission progress for the current day.
 * LoadData parses the mission rows and then loads the saved progress; the parse has to come first
 * because resetting the progress draws new missions from the parsed ID list. Progress is restored
 * from JSON through LitJson and is reset when the stored day differs from today;
 * SaveDailyMissionRealTimeData writes it back. IsDailyMissionFinished compares one counter with
 * the mission's target and, as a side effect, fills the shared progress and labelProgress fields
 * for display. CanRewardDailyMission uses it to find a finished mission that has not been rewarded
 * yet.
 */
using System.Collections.Generic;
using LitJson;

public class DailyMissionLoader
{
    private static int NUM = 26;
    private static List<int> dailyMissionIDs = new List<int>();
    private static Dictionary<int, DailyMissionOriData> oriDatas = new Dictionary<int, DailyMissionOriData>();

    /// <summary>
    /// Starts as an instance with empty mission lists and a day of 0, until
    /// LoadDailyMissionRealTimeData replaces or resets it.
    /// </summary>
    private static DailyMissionRealtimeData realtimeData = new DailyMissionRealtimeData();

    /// <summary>
    /// Written by IsDailyMissionFinished as the last checked mission's count divided by its target.
    /// It is not clamped, so 7 against a target of 5 gives 1.4.
    /// </summary>
    public static float progress = 0;
    /// <summary>
    /// Text form of the same count, such as "2/5". Both fields keep their previous values when the
    /// ID is unknown or the mission has no positive target.
    /// </summary>
    public static string labelProgress = string.Empty;

    /// <summary>
    /// Must run only once, because the list and dictionary are never cleared and a second call
    /// would throw on the first repeated ID from Dictionary.Add.
    /// </summary>
    public static void LoadData()
    {
        string[] textFlieContentArray;
        textFlieContentArray = TxtReadUtil.ReadFromFileInResources(MyString.DailyMissionsDir);
        DailyMissionOriData ori = new DailyMissionOriData();
        foreach (DailyMissionOriData data in ParseData.ParseObjects(ori.GetType(), textFlieContentArray, 0, NUM))
        {
            ori = data;
            // Enum.Parse throws when the text names no DailyMissionType member, which stops
            // loading the remaining rows.
            ori.dailyMissionType = (DailyMissionType)System.Enum.Parse(typeof(DailyMissionType), ori.daily_mission_type);
            oriDatas.Add(ori.ID, ori);
            dailyMissionIDs.Add(ori.ID);
        }
        // Runs last because ResetData picks missions from dailyMissionIDs, which is empty before
        // the loop above.
        LoadDailyMissionRealTimeData();
    }
    /// <summary>
    /// Starts fresh on a first install. Otherwise it restores the saved JSON and discards it when
    /// it was saved on a different day, so counters and chosen missions only last for one day.
    /// </summary>
    public static void LoadDailyMissionRealTimeData()
    {
        if (GameDataSave.ReadFirstInstallGame())
        {
            realtimeData = new DailyMissionRealtimeData();
            realtimeData.ResetData();
        }
        else
        {
            string json = string.Empty;
            // The save layer fills json through the ref parameter.
            GameDataSave.ReadDailyMissionData(ref json);

            realtimeData = JsonMapper.ToObject<DailyMissionRealtimeData>(json);
            // The day values are only compared for equality, so any other day, earlier or later,
            // draws new missions and zeroes every counter.
            if (realtimeData.curDay != MathfVec.GetNativeDayTime())
            {
                realtimeData.ResetData();
            }
        }
    }
    /// <summary>
    /// Serializes the whole progress object, including the chosen mission IDs and reward flags, and
    /// hands the JSON to the save layer by ref.
    /// </summary>
    public static void SaveDailyMissionRealTimeData()
    {
        string jsonString = string.Empty;
        jsonString = JsonMapper.ToJson(realtimeData);
        GameDataSave.SaveDailyMissionData(ref jsonString);
    }

    /// <summary>
    /// Returns the loader's own list, not a copy.
    /// </summary>
    public static List<int> GetDailyMissionKindIDs()
    {
        return dailyMissionIDs;
    }
    /// <summary>
    /// Throws KeyNotFoundException for an ID that was not in the table.
    /// </summary>
    public static DailyMissionOriData GetDailyMissionOriData(int ID)
    { 
        return oriDatas[ID]; 
    }
    public static DailyMissionRealtimeData GetDailyMissionRealtimeData()
    {
        return realtimeData;
    }

    /// <summary>
    /// Unknown IDs return false before any lookup. Each case reads one counter from realtimeData
    /// and compares it with objectarg. For example, 2 darts against a target of 5 sets progress to
    /// 0.4 and labelProgress to "2/5" and returns false. The progress fields are written only when
    /// objectarg is above 0, which also avoids dividing by zero. With a target of 0 or less, the
    /// mission counts as finished as soon as the counter is at least that target.
    /// </summary>
    public static bool IsDailyMissionFinished(int ID)
    {
        if (!dailyMissionIDs.Contains(ID))
        {
            return false;
        }
        DailyMissionOriData ori = GetDailyMissionOriData(ID);
        switch (ori.dailyMissionType)
        {
            case DailyMissionType.play_shoot:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.hasPlayShootPractice / (float)ori.objectarg;
                    labelProgress = realtimeData.hasPlayShootPractice.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.hasPlayShootPractice >= ori.objectarg;           
            case DailyMissionType.play_draw:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.hasPlayQuickDraw / (float)ori.objectarg;
                    labelProgress = realtimeData.hasPlayQuickDraw.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.hasPlayQuickDraw >= ori.objectarg;
            case DailyMissionType.play_rider:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.hasPlayRide / (float)ori.objectarg;
                    labelProgress = realtimeData.hasPlayRide.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.hasPlayRide >= ori.objectarg;
            case DailyMissionType.play_darts:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.hasPlayDart / (float)ori.objectarg;
                    labelProgress = realtimeData.hasPlayDart.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.hasPlayDart >= ori.objectarg;
            case DailyMissionType.play_blackjack:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.hasPlayBlackjack / (float)ori.objectarg;
                    labelProgress = realtimeData.hasPlayBlackjack.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.hasPlayBlackjack >= ori.objectarg;
            case DailyMissionType.complete_main:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.FinishMainMissionNum / (float)ori.objectarg;
                    labelProgress = realtimeData.FinishMainMissionNum.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.FinishMainMissionNum >= ori.objectarg;
            case DailyMissionType.complete_side:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.FinishSideMissionNum / (float)ori.objectarg;
                    labelProgress = realtimeData.FinishSideMissionNum.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.FinishSideMissionNum >= ori.objectarg;
            case DailyMissionType.kill_enemy:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.killEnemiesNum / (float)ori.objectarg;
                    labelProgress = realtimeData.killEnemiesNum.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.killEnemiesNum >= ori.objectarg;
            case DailyMissionType.kill_zombie:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.killZombiesNum / (float)ori.objectarg;
                    labelProgress = realtimeData.killZombiesNum.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.killZombiesNum >= ori.objectarg;
            case DailyMissionType.kill_monster:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.KillMonstersNum / (float)ori.objectarg;
                    labelProgress = realtimeData.KillMonstersNum.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.KillMonstersNum >= ori.objectarg;
            case DailyMissionType.open_wooden:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.hasOpenWooden / (float)ori.objectarg;
                    labelProgress = realtimeData.hasOpenWooden.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.hasOpenWooden >= ori.objectarg;

            case DailyMissionType.open_bronze:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.hasopenBronze / (float)ori.objectarg;
                    labelProgress = realtimeData.hasopenBronze.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.hasopenBronze >= ori.objectarg;
            case DailyMissionType.open_silver:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.hasopenSivler / (float)ori.objectarg;
                    labelProgress = realtimeData.hasopenSivler.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.hasopenSivler >= ori.objectarg;
            case DailyMissionType.open_golden:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.hasopenGolden / (float)ori.objectarg;
                    labelProgress = realtimeData.hasopenGolden.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.hasopenGolden >= ori.objectarg;
            case DailyMissionType.spend_gold:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.hasSpendGold / (float)ori.objectarg;
                    labelProgress = realtimeData.hasSpendGold.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.hasSpendGold >= ori.objectarg;
            case DailyMissionType.spend_gem:
                if (ori.objectarg > 0)
                {
                    progress = realtimeData.hasSpendGem / (float)ori.objectarg;
                    labelProgress = realtimeData.hasSpendGem.ToString() + "/" + ori.objectarg.ToString();
                }
                return realtimeData.hasSpendGem >= ori.objectarg;
            // Types without a counter here never finish.
            default:
                return false;
        }
    }
    /// <summary>
    /// Returns true when at least one of today's missions is finished but not yet rewarded.
    /// hasReward[i] belongs to curMissionID[i], since both lists are filled together. Because each
    /// check goes through IsDailyMissionFinished, progress and labelProgress end up describing the
    /// last mission examined.
    /// </summary>
    public static bool CanRewardDailyMission()
    {
        // This local hides the static field of the same name but refers to the same object.
        DailyMissionRealtimeData realtimeData = GetDailyMissionRealtimeData();
        for(int i =0;i<realtimeData.curMissionID.Count;i++)
        {
            if(!realtimeData.hasReward[i]&&IsDailyMissionFinished(realtimeData.curMissionID[i]))
            {
                return true;
            }
        }
        return false;
    }
}
