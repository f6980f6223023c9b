/*
 * Keeps player progress, inventory, tutorial flags, daily counters and settings in static fields
 * and mirrors them to PlayerPrefs, one key per field named after it. AwakeLoad reads the
 * first-install flag and then loads every listed field. Each field falls back to the value it
 * holds at that moment, so the initializers act as first-run defaults. SaveDatas writes the same
 * list back, calls each loader's save, clears the first-install flag and flushes to disk. The Read
 * and Save string pairs give each loader one key, and a few request fields are never stored.
 */
using UnityEngine;

//玩家存档的数据：AwakeLoad从PlayerPrefs读出，SaveDatas写回(键名就是成员名)
public static class GameDataSave
{
    //金币、宝石
    public static int Gold = 1000;
    /// <summary>
    /// Initial values such as 1000 gold and 10 gems only survive when no saved key exists, because
    /// loading uses them as the fallback.
    /// </summary>
    public static int Gem = 10;

    //背包：子弹、血瓶、枪的零件、动物皮毛、威士忌酒瓶
    public static int PistolBullet = 30;
    public static int ShotgunBullet = 10;
    public static int RilfeBullet = 10;
    /// <summary>
    /// Limits are stored as separate keys, and code in this class does not compare current counts
    /// against them.
    /// </summary>
    public static int PistolBulletMax = 60;
    public static int ShotgunBulletMax = 30;
    public static int RilfeBulletMax = 30;
    public static int MinBloodCurNum = 3;
    public static int MaxBloodCurNum = 1;
    public static int MinBloodMaxNum = 5;
    public static int MaxBloodMaxNum = 3;
    /// <summary>
    /// Fields without an initializer start at 0 or false, which is also their fallback on a first
    /// load.
    /// </summary>
    public static int GunPart1;
    public static int GunPart2;
    public static int GunPart3;
    public static int GunPart4;
    public static int AniSkinDeer;
    public static int AniSkinCheetah;
    public static int AniSkinBeer;
    public static int AniSkinWolf;
    public static int AniSkinFox;
    public static int CollectableBottle;

    //任务
    public static int MissionMainID;
    public static int MissionBranchID;
    public static int MissionTypeCurrentIndex;
    public static bool ReceivedCurMissionMain;
    public static bool ReceivedCurMissionBranch;
    public static int CurrentMissionID;
    public static bool HasSavedSpecialMissionData;
    /// <summary>
    /// The MissionSave values are persisted with everything else, so they survive a restart.
    /// </summary>
    public static int MissionSaveBlood;
    public static int MissionSavePistolBullet;
    public static int MissionSaveRilfeBullet;
    public static int MissionSaveShotgunBullet;

    //只保留到下一个场景处理完的请求(不存档)
    public static bool ShouldReplayMission;
    public static bool IsReplayMissionMain;
    /// <summary>
    /// These four request fields are absent from LoadOrSave, so they live only in memory and reset
    /// on restart; ReplayMissionID starts at -1.
    /// </summary>
    public static int ReplayMissionID = -1;
    public static bool ShouldRevival;

    //玩家所在的位置
    public static int CurrentSceneID = -1;
    /// <summary>
    /// Stored as three float keys with X, Y and Z suffixes; see SetVector3.
    /// </summary>
    public static Vector3 CurrentPlayerPosition = Vector3.zero;
    public static Vector3 CurrentPlayerRotation = Vector3.zero;
    public static bool PlayerHasBurn;
    public static bool PlayerIsOnHorse;

    //已经显示过的教程和提示
    public static bool HasPlayedTutorial;
    public static bool TutorialStoreFinshed;
    public static bool TutorialMapFinshed;
    public static bool TutorialHasRideHorse;
    public static bool HasPlayedDartTutorial;
    public static bool HasPlayedQuickDrawTutorial;
    public static bool HasPlayedSevenDailyTutorial;
    public static bool HasShownBuyBulletTutorial;
    public static bool HasShowReplayTutorial;
    public static bool HasShowSideQuestDes;
    public static bool HasPlayedCloseGiveUp;
    public static bool HasPlayedBuyWeapon;
    public static bool HasPlayedUpgradWeapon;
    public static bool HasShowBoxHelp;
    public static bool HasPlayedMissionScale;
    public static bool HasShowWarningBadPhone;
    public static bool HasClickedSpecialOffer;
    public static bool ClickedMoregames;

    //日期(MathfVec算出的天数)和每天的计数
    public static int DailuBonusRewardDay = -1;
    public static int DailyBonusDays;
    /// <summary>
    /// Day fields start at -1 and keep that value on a first load, since the initializer is also
    /// the load fallback.
    /// </summary>
    public static int VipRewardDay = -1;
    public static int LastShowVipDayTime = -1;
    public static int LastFreeRewardDay = -1;
    public static int FreeRewardTimes;
    public static int FreeRevivalDayTime = -1;
    public static int FreeRevivalTimesToday;
    public static int LTO_ShowDay = -1;
    public static int LTO_ShowDay_InStore = -1;

    //设置
    public static bool IsMusicOn = true;
    /// <summary>
    /// Settings default to on, and a missing key keeps true on load.
    /// </summary>
    public static bool IsSFXOn = true;
    public static bool IsNotificationOn = true;

    /// <summary>
    /// Loaded and saved with the rest, and also written and flushed on its own by
    /// SaveAssetBundleSceneVersion.
    /// </summary>
    public static int AssetBundleSceneVersion;
    /// <summary>
    /// Not in LoadOrSave: AwakeLoad sets it from ReadFirstInstallGame and SaveDatas clears it.
    /// </summary>
    public static bool FirstInstallGame = true;

    public static void InitHasPlayedTutorial()
    {
        // Reads only this one flag with a fixed default of false and ignores the field's current
        // value, unlike LoadOrSave.
        HasPlayedTutorial = GetBool("HasPlayedTutorial", false);
    }

    //SaveDatas还没运行过(或存档被清掉后)为true
    public static bool ReadFirstInstallGame()
    {
        // A stored 0 reads as false; only a stored 1 or a missing key gives true.
        return GetBool("FirstInstallGame", true);
    }

    public static void AwakeLoad()
    {
        // Must run before any field is changed in code, because loading falls back to each field's
        // current value for keys that are missing.
        FirstInstallGame = ReadFirstInstallGame();
        LoadOrSave(false);
    }

    public static void SaveDatas()
    {
        // Fields are written first and the loaders' data next; FirstInstallGame becomes false and
        // the flush runs only after all of them.
        LoadOrSave(true);

        MyPlayerLoader.SaveMyPlayerRealtimeData();
        MissionMainLoader.SaveMissionMainRealTimeData();
        DailyMissionLoader.SaveDailyMissionRealTimeData();
        GunLoader.SaveGunRealtimeData();
        KnifeLoader.SaveKnifeRealtimeData();
        HorseLoader.SaveHorseRealtimeData();
        ClothesLoader.SaveClothesRealtimeData();
        LimitedOfferLoader.SaveLimitedOfferRealtimeData();
        MissionBranchLoader.SaveMissionBranchRealtimeData();
        BoxLoader.SaveBoxRealtimeData();
        CollectableLoader.SaveCollectableRealtimeData();
        AchievementLoader.SaveAchievementRealtimeData();

        FirstInstallGame = false;
        SetBool("FirstInstallGame", false);
        // Flushes all pending PlayerPrefs changes to disk, including any the loader calls above
        // made.
        PlayerPrefs.Save();
    }

    //赚到和花掉的钱计入成就、VIP积分和每日任务
    public static void AddGold(int num)
    {
        Gold += num;
        // Positive amounts count as earned; zero or negative amounts take the else branch, where
        // subtracting a negative adds its size. For example, AddGold(-50) lowers Gold by 50 and
        // raises spend_gold and hasSpendGold by 50, while AddGold(0) changes nothing.
        if (num > 0)
        {
            AchievementLoader.GetAchievementRealtimeData().earn_gold += num;
        }
        else
        {
            AchievementLoader.GetAchievementRealtimeData().spend_gold -= num;
            DailyMissionLoader.GetDailyMissionRealtimeData().hasSpendGold -= num;
        }
    }

    public static void AddGem(int num)
    {
        // Same split as AddGold: AddGem(5) raises earn_gem by 5, and AddGem(-5) raises spend_gem
        // and hasSpendGem by 5.
        Gem += num;
        if (num > 0)
        {
            AchievementLoader.GetAchievementRealtimeData().earn_gem += num;
        }
        else
        {
            AchievementLoader.GetAchievementRealtimeData().spend_gem -= num;
            DailyMissionLoader.GetDailyMissionRealtimeData().hasSpendGem -= num;
        }
    }

    public static void SaveGold(int gold)
    {
        // Sets and flushes only this key at once, without touching the achievement or daily
        // counters that AddGold updates.
        Gold = gold;
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Same immediate write and flush as SaveGold, for gems.
    /// </summary>
    public static void SaveGem(int gem)
    {
        Gem = gem;
        PlayerPrefs.SetInt("Gem", gem);
        PlayerPrefs.Save();
    }

    public static void SaveAssetBundleSceneVersion(int version)
    {
        // Writes and flushes this version at once, separately from SaveDatas.
        AssetBundleSceneVersion = version;
        PlayerPrefs.SetInt("AssetBundleSceneVersion", version);
        PlayerPrefs.Save();
    }

    public static int ReadMissionMainID()
    {
        // Returns the in-memory field, not the stored key.
        return MissionMainID;
    }

    public static int ReadMissionBranchID()
    {
        return MissionBranchID;
    }

    public static Vector3 ReadCurrentPlayerPosition()
    {
        return CurrentPlayerPosition;
    }

    public static Vector3 ReadCurrentPlayerRotation()
    {
        return CurrentPlayerRotation;
    }

    //各个Loader的实时数据，存成JSON字符串
    public static void ReadMyPlayerRealTimeData(ref string json) { json = PlayerPrefs.GetString("MyPlayerRealTimeData", string.Empty); }
    /// <summary>
    /// Each Read returns an empty string when its key was never saved; each Save sets the key but
    /// does not flush it.
    /// </summary>
    public static void SaveMyPlayerRealTimeData(ref string json) { PlayerPrefs.SetString("MyPlayerRealTimeData", json); }
    /// <summary>
    /// The ID is appended to the key, so ID 3 reads and writes MissionMainRealTimeData3 and each
    /// main mission gets its own entry.
    /// </summary>
    public static void ReadMissionMainRealTimeData(int ID, ref string json) { json = PlayerPrefs.GetString("MissionMainRealTimeData" + ID, string.Empty); }
    public static void SaveMissionMainRealTimeData(int ID, ref string json) { PlayerPrefs.SetString("MissionMainRealTimeData" + ID, json); }
    public static void ReadDailyMissionData(ref string json) { json = PlayerPrefs.GetString("DailyMissionData", string.Empty); }
    public static void SaveDailyMissionData(ref string json) { PlayerPrefs.SetString("DailyMissionData", json); }
    /// <summary>
    /// In this class only these two methods touch this key, and SaveDatas does not call them.
    /// </summary>
    public static void ReadSpecialMissionData(ref string json) { json = PlayerPrefs.GetString("SpecialMissionData", string.Empty); }
    public static void SaveSpecialMissionData(ref string json) { PlayerPrefs.SetString("SpecialMissionData", json); }
    public static void ReadGunRealTimeData(ref string json) { json = PlayerPrefs.GetString("GunRealTimeData", string.Empty); }
    public static void SaveGunRealTimeData(ref string json) { PlayerPrefs.SetString("GunRealTimeData", json); }
    public static void ReadKnifeRealTimeData(ref string json) { json = PlayerPrefs.GetString("KnifeRealTimeData", string.Empty); }
    public static void SaveKnifeRealTimeData(ref string json) { PlayerPrefs.SetString("KnifeRealTimeData", json); }
    public static void ReadHorseRealTimeData(ref string json) { json = PlayerPrefs.GetString("HorseRealTimeData", string.Empty); }
    public static void SaveHorseRealTimeData(ref string json) { PlayerPrefs.SetString("HorseRealTimeData", json); }
    public static void ReadClothesRealTimeData(ref string json) { json = PlayerPrefs.GetString("ClothesRealTimeData", string.Empty); }
    public static void SaveClothesRealTimeData(ref string json) { PlayerPrefs.SetString("ClothesRealTimeData", json); }
    public static void ReadLimitedOfferRealTimeData(ref string json) { json = PlayerPrefs.GetString("LimitedOfferRealTimeData", string.Empty); }
    public static void SaveLimitedOfferRealTimeData(ref string json) { PlayerPrefs.SetString("LimitedOfferRealTimeData", json); }
    public static void ReadMissionBranchRealTimeData(ref string json) { json = PlayerPrefs.GetString("MissionBranchRealTimeData", string.Empty); }
    public static void SaveMissionBranchRealTimeData(ref string json) { PlayerPrefs.SetString("MissionBranchRealTimeData", json); }
    public static void ReadBoxRealTimeData(ref string json) { json = PlayerPrefs.GetString("BoxRealTimeData", string.Empty); }
    public static void SaveBoxRealTimeData(ref string json) { PlayerPrefs.SetString("BoxRealTimeData", json); }
    public static void ReadCollectableRealTimeData(ref string json) { json = PlayerPrefs.GetString("CollectableRealTimeData", string.Empty); }
    public static void SaveCollectableRealTimeData(ref string json) { PlayerPrefs.SetString("CollectableRealTimeData", json); }
    public static void ReadAchievementRealTimeData(ref string json) { json = PlayerPrefs.GetString("AchievementRealTimeData", string.Empty); }
    public static void SaveAchievementRealTimeData(ref string json) { PlayerPrefs.SetString("AchievementRealTimeData", json); }

    //存档的数据，每个都用成员名作键：save写入，load读出(当前值作默认值)
    private static void LoadOrSave(bool save)
    {
        // Each key is independent, so order does not matter. A new persistent field needs its own
        // line here, and renaming a key leaves the old saved value unread.
        SyncInt(save, "Gold", ref Gold);
        SyncInt(save, "Gem", ref Gem);
        SyncInt(save, "PistolBullet", ref PistolBullet);
        SyncInt(save, "ShotgunBullet", ref ShotgunBullet);
        SyncInt(save, "RilfeBullet", ref RilfeBullet);
        SyncInt(save, "PistolBulletMax", ref PistolBulletMax);
        SyncInt(save, "ShotgunBulletMax", ref ShotgunBulletMax);
        SyncInt(save, "RilfeBulletMax", ref RilfeBulletMax);
        SyncInt(save, "MinBloodCurNum", ref MinBloodCurNum);
        SyncInt(save, "MaxBloodCurNum", ref MaxBloodCurNum);
        SyncInt(save, "MinBloodMaxNum", ref MinBloodMaxNum);
        SyncInt(save, "MaxBloodMaxNum", ref MaxBloodMaxNum);
        SyncInt(save, "GunPart1", ref GunPart1);
        SyncInt(save, "GunPart2", ref GunPart2);
        SyncInt(save, "GunPart3", ref GunPart3);
        SyncInt(save, "GunPart4", ref GunPart4);
        SyncInt(save, "AniSkinDeer", ref AniSkinDeer);
        SyncInt(save, "AniSkinCheetah", ref AniSkinCheetah);
        SyncInt(save, "AniSkinBeer", ref AniSkinBeer);
        SyncInt(save, "AniSkinWolf", ref AniSkinWolf);
        SyncInt(save, "AniSkinFox", ref AniSkinFox);
        SyncInt(save, "CollectableBottle", ref CollectableBottle);

        SyncInt(save, "MissionMainID", ref MissionMainID);
        SyncInt(save, "MissionBranchID", ref MissionBranchID);
        SyncInt(save, "MissionTypeCurrentIndex", ref MissionTypeCurrentIndex);
        SyncBool(save, "ReceivedCurMissionMain", ref ReceivedCurMissionMain);
        SyncBool(save, "ReceivedCurMissionBranch", ref ReceivedCurMissionBranch);
        SyncInt(save, "CurrentMissionID", ref CurrentMissionID);
        SyncBool(save, "HasSavedSpecialMissionData", ref HasSavedSpecialMissionData);
        SyncInt(save, "MissionSaveBlood", ref MissionSaveBlood);
        SyncInt(save, "MissionSavePistolBullet", ref MissionSavePistolBullet);
        SyncInt(save, "MissionSaveRilfeBullet", ref MissionSaveRilfeBullet);
        SyncInt(save, "MissionSaveShotgunBullet", ref MissionSaveShotgunBullet);

        SyncInt(save, "CurrentSceneID", ref CurrentSceneID);
        SyncVector3(save, "CurrentPlayerPosition", ref CurrentPlayerPosition);
        SyncVector3(save, "CurrentPlayerRotation", ref CurrentPlayerRotation);
        SyncBool(save, "PlayerHasBurn", ref PlayerHasBurn);
        SyncBool(save, "PlayerIsOnHorse", ref PlayerIsOnHorse);

        // HasPlayedTutorial is also read on its own by InitHasPlayedTutorial.
        SyncBool(save, "HasPlayedTutorial", ref HasPlayedTutorial);
        SyncBool(save, "TutorialStoreFinshed", ref TutorialStoreFinshed);
        SyncBool(save, "TutorialMapFinshed", ref TutorialMapFinshed);
        SyncBool(save, "TutorialHasRideHorse", ref TutorialHasRideHorse);
        SyncBool(save, "HasPlayedDartTutorial", ref HasPlayedDartTutorial);
        SyncBool(save, "HasPlayedQuickDrawTutorial", ref HasPlayedQuickDrawTutorial);
        SyncBool(save, "HasPlayedSevenDailyTutorial", ref HasPlayedSevenDailyTutorial);
        SyncBool(save, "HasShownBuyBulletTutorial", ref HasShownBuyBulletTutorial);
        SyncBool(save, "HasShowReplayTutorial", ref HasShowReplayTutorial);
        SyncBool(save, "HasShowSideQuestDes", ref HasShowSideQuestDes);
        SyncBool(save, "HasPlayedCloseGiveUp", ref HasPlayedCloseGiveUp);
        SyncBool(save, "HasPlayedBuyWeapon", ref HasPlayedBuyWeapon);
        SyncBool(save, "HasPlayedUpgradWeapon", ref HasPlayedUpgradWeapon);
        SyncBool(save, "HasShowBoxHelp", ref HasShowBoxHelp);
        SyncBool(save, "HasPlayedMissionScale", ref HasPlayedMissionScale);
        SyncBool(save, "HasShowWarningBadPhone", ref HasShowWarningBadPhone);
        SyncBool(save, "HasClickedSpecialOffer", ref HasClickedSpecialOffer);
        SyncBool(save, "ClickedMoregames", ref ClickedMoregames);

        SyncInt(save, "DailuBonusRewardDay", ref DailuBonusRewardDay);
        SyncInt(save, "DailyBonusDays", ref DailyBonusDays);
        SyncInt(save, "VipRewardDay", ref VipRewardDay);
        SyncInt(save, "LastShowVipDayTime", ref LastShowVipDayTime);
        SyncInt(save, "LastFreeRewardDay", ref LastFreeRewardDay);
        SyncInt(save, "FreeRewardTimes", ref FreeRewardTimes);
        SyncInt(save, "FreeRevivalDayTime", ref FreeRevivalDayTime);
        SyncInt(save, "FreeRevivalTimesToday", ref FreeRevivalTimesToday);
        SyncInt(save, "LTO_ShowDay", ref LTO_ShowDay);
        SyncInt(save, "LTO_ShowDay_InStore", ref LTO_ShowDay_InStore);

        SyncBool(save, "IsMusicOn", ref IsMusicOn);
        SyncBool(save, "IsSFXOn", ref IsSFXOn);
        SyncBool(save, "IsNotificationOn", ref IsNotificationOn);
        SyncInt(save, "AssetBundleSceneVersion", ref AssetBundleSceneVersion);
    }

    private static void SyncInt(bool save, string key, ref int value)
    {
        // Load passes the current value as the default, so a missing key leaves the field
        // unchanged.
        if (save)
            PlayerPrefs.SetInt(key, value);
        else
            value = PlayerPrefs.GetInt(key, value);
    }

    private static void SyncBool(bool save, string key, ref bool value)
    {
        // Bools are stored as the ints 1 or 0 through SetBool and GetBool.
        if (save)
            SetBool(key, value);
        else
            value = GetBool(key, value);
    }

    private static void SyncVector3(bool save, string key, ref Vector3 value)
    {
        if (save)
            SetVector3(key, value);
        else
            value = GetVector3(key, value);
    }

    private static bool GetBool(string key, bool defaultValue)
    {
        // Any stored value other than 1 reads as false, so a stored 2 gives false. The default is
        // turned into 1 or 0 first, so a missing key returns it.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    private static Vector3 GetVector3(string key, Vector3 defaultValue)
    {
        // Reads keys such as CurrentPlayerPositionX, and each component falls back on its own, so
        // a partly saved vector mixes stored and default parts.
        return new Vector3(PlayerPrefs.GetFloat(key + "X", defaultValue.x),
                           PlayerPrefs.GetFloat(key + "Y", defaultValue.y),
                           PlayerPrefs.GetFloat(key + "Z", defaultValue.z));
    }

    private static void SetVector3(string key, Vector3 value)
    {
        // Each vector uses three separate float keys: the key plus X, Y and Z.
        PlayerPrefs.SetFloat(key + "X", value.x);
        PlayerPrefs.SetFloat(key + "Y", value.y);
        PlayerPrefs.SetFloat(key + "Z", value.z);
    }
}
