using UnityEngine;

// The player's saved values: read from PlayerPrefs by AwakeLoad, written back by SaveDatas (keys = member names).
public static class GameDataSave
{
    // money
    public static int Gold = 1000;
    public static int Gem = 10;

    // backpack: bullets, blood vials, gun parts, animal skins, whisky bottles
    public static int PistolBullet = 30;
    public static int ShotgunBullet = 10;
    public static int RilfeBullet = 10;
    public static int PistolBulletMax = 60;
    public static int ShotgunBulletMax = 30;
    public static int RilfeBulletMax = 30;
    public static int MinBloodCurNum = 3;
    public static int MaxBloodCurNum = 1;
    public static int MinBloodMaxNum = 5;
    public static int MaxBloodMaxNum = 3;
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

    // missions
    public static int MissionMainID;
    public static int MissionBranchID;
    public static int MissionTypeCurrentIndex;
    public static bool ReceivedCurMissionMain;
    public static bool ReceivedCurMissionBranch;
    public static int CurrentMissionID;
    public static bool HasSavedSpecialMissionData;
    public static int MissionSaveBlood;
    public static int MissionSavePistolBullet;
    public static int MissionSaveRilfeBullet;
    public static int MissionSaveShotgunBullet;

    // requests that only live until the next scene has handled them (not saved)
    public static bool ShouldReplayMission;
    public static bool IsReplayMissionMain;
    public static int ReplayMissionID = -1;
    public static bool ShouldRevival;

    // where the player was
    public static int CurrentSceneID = -1;
    public static Vector3 CurrentPlayerPosition = Vector3.zero;
    public static Vector3 CurrentPlayerRotation = Vector3.zero;
    public static bool PlayerHasBurn;
    public static bool PlayerIsOnHorse;

    // tutorials and hints already shown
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

    // days (day numbers from MathfVec) and daily counters
    public static int DailuBonusRewardDay = -1;
    public static int DailyBonusDays;
    public static int VipRewardDay = -1;
    public static int LastShowVipDayTime = -1;
    public static int LastFreeRewardDay = -1;
    public static int FreeRewardTimes;
    public static int FreeRevivalDayTime = -1;
    public static int FreeRevivalTimesToday;
    public static int LTO_ShowDay = -1;
    public static int LTO_ShowDay_InStore = -1;

    // settings
    public static bool IsMusicOn = true;
    public static bool IsSFXOn = true;
    public static bool IsNotificationOn = true;

    public static int AssetBundleSceneVersion;
    public static bool FirstInstallGame = true;

    public static void InitHasPlayedTutorial()
    {
        HasPlayedTutorial = GetBool("HasPlayedTutorial", false);
    }

    // true until SaveDatas has run once (or after the save was wiped)
    public static bool ReadFirstInstallGame()
    {
        return GetBool("FirstInstallGame", true);
    }

    public static void AwakeLoad()
    {
        FirstInstallGame = ReadFirstInstallGame();
        Gold = PlayerPrefs.GetInt("Gold", Gold);
        Gem = PlayerPrefs.GetInt("Gem", Gem);
        PistolBullet = PlayerPrefs.GetInt("PistolBullet", PistolBullet);
        ShotgunBullet = PlayerPrefs.GetInt("ShotgunBullet", ShotgunBullet);
        RilfeBullet = PlayerPrefs.GetInt("RilfeBullet", RilfeBullet);
        PistolBulletMax = PlayerPrefs.GetInt("PistolBulletMax", PistolBulletMax);
        ShotgunBulletMax = PlayerPrefs.GetInt("ShotgunBulletMax", ShotgunBulletMax);
        RilfeBulletMax = PlayerPrefs.GetInt("RilfeBulletMax", RilfeBulletMax);
        MinBloodCurNum = PlayerPrefs.GetInt("MinBloodCurNum", MinBloodCurNum);
        MaxBloodCurNum = PlayerPrefs.GetInt("MaxBloodCurNum", MaxBloodCurNum);
        MinBloodMaxNum = PlayerPrefs.GetInt("MinBloodMaxNum", MinBloodMaxNum);
        MaxBloodMaxNum = PlayerPrefs.GetInt("MaxBloodMaxNum", MaxBloodMaxNum);
        GunPart1 = PlayerPrefs.GetInt("GunPart1", GunPart1);
        GunPart2 = PlayerPrefs.GetInt("GunPart2", GunPart2);
        GunPart3 = PlayerPrefs.GetInt("GunPart3", GunPart3);
        GunPart4 = PlayerPrefs.GetInt("GunPart4", GunPart4);
        AniSkinDeer = PlayerPrefs.GetInt("AniSkinDeer", AniSkinDeer);
        AniSkinCheetah = PlayerPrefs.GetInt("AniSkinCheetah", AniSkinCheetah);
        AniSkinBeer = PlayerPrefs.GetInt("AniSkinBeer", AniSkinBeer);
        AniSkinWolf = PlayerPrefs.GetInt("AniSkinWolf", AniSkinWolf);
        AniSkinFox = PlayerPrefs.GetInt("AniSkinFox", AniSkinFox);
        CollectableBottle = PlayerPrefs.GetInt("CollectableBottle", CollectableBottle);

        MissionMainID = PlayerPrefs.GetInt("MissionMainID", MissionMainID);
        MissionBranchID = PlayerPrefs.GetInt("MissionBranchID", MissionBranchID);
        MissionTypeCurrentIndex = PlayerPrefs.GetInt("MissionTypeCurrentIndex", MissionTypeCurrentIndex);
        ReceivedCurMissionMain = GetBool("ReceivedCurMissionMain", ReceivedCurMissionMain);
        ReceivedCurMissionBranch = GetBool("ReceivedCurMissionBranch", ReceivedCurMissionBranch);
        CurrentMissionID = PlayerPrefs.GetInt("CurrentMissionID", CurrentMissionID);
        HasSavedSpecialMissionData = GetBool("HasSavedSpecialMissionData", HasSavedSpecialMissionData);
        MissionSaveBlood = PlayerPrefs.GetInt("MissionSaveBlood", MissionSaveBlood);
        MissionSavePistolBullet = PlayerPrefs.GetInt("MissionSavePistolBullet", MissionSavePistolBullet);
        MissionSaveRilfeBullet = PlayerPrefs.GetInt("MissionSaveRilfeBullet", MissionSaveRilfeBullet);
        MissionSaveShotgunBullet = PlayerPrefs.GetInt("MissionSaveShotgunBullet", MissionSaveShotgunBullet);

        CurrentSceneID = PlayerPrefs.GetInt("CurrentSceneID", CurrentSceneID);
        CurrentPlayerPosition = GetVector3("CurrentPlayerPosition", CurrentPlayerPosition);
        CurrentPlayerRotation = GetVector3("CurrentPlayerRotation", CurrentPlayerRotation);
        PlayerHasBurn = GetBool("PlayerHasBurn", PlayerHasBurn);
        PlayerIsOnHorse = GetBool("PlayerIsOnHorse", PlayerIsOnHorse);

        HasPlayedTutorial = GetBool("HasPlayedTutorial", HasPlayedTutorial);
        TutorialStoreFinshed = GetBool("TutorialStoreFinshed", TutorialStoreFinshed);
        TutorialMapFinshed = GetBool("TutorialMapFinshed", TutorialMapFinshed);
        TutorialHasRideHorse = GetBool("TutorialHasRideHorse", TutorialHasRideHorse);
        HasPlayedDartTutorial = GetBool("HasPlayedDartTutorial", HasPlayedDartTutorial);
        HasPlayedQuickDrawTutorial = GetBool("HasPlayedQuickDrawTutorial", HasPlayedQuickDrawTutorial);
        HasPlayedSevenDailyTutorial = GetBool("HasPlayedSevenDailyTutorial", HasPlayedSevenDailyTutorial);
        HasShownBuyBulletTutorial = GetBool("HasShownBuyBulletTutorial", HasShownBuyBulletTutorial);
        HasShowReplayTutorial = GetBool("HasShowReplayTutorial", HasShowReplayTutorial);
        HasShowSideQuestDes = GetBool("HasShowSideQuestDes", HasShowSideQuestDes);
        HasPlayedCloseGiveUp = GetBool("HasPlayedCloseGiveUp", HasPlayedCloseGiveUp);
        HasPlayedBuyWeapon = GetBool("HasPlayedBuyWeapon", HasPlayedBuyWeapon);
        HasPlayedUpgradWeapon = GetBool("HasPlayedUpgradWeapon", HasPlayedUpgradWeapon);
        HasShowBoxHelp = GetBool("HasShowBoxHelp", HasShowBoxHelp);
        HasPlayedMissionScale = GetBool("HasPlayedMissionScale", HasPlayedMissionScale);
        HasShowWarningBadPhone = GetBool("HasShowWarningBadPhone", HasShowWarningBadPhone);
        HasClickedSpecialOffer = GetBool("HasClickedSpecialOffer", HasClickedSpecialOffer);
        ClickedMoregames = GetBool("ClickedMoregames", ClickedMoregames);

        DailuBonusRewardDay = PlayerPrefs.GetInt("DailuBonusRewardDay", DailuBonusRewardDay);
        DailyBonusDays = PlayerPrefs.GetInt("DailyBonusDays", DailyBonusDays);
        VipRewardDay = PlayerPrefs.GetInt("VipRewardDay", VipRewardDay);
        LastShowVipDayTime = PlayerPrefs.GetInt("LastShowVipDayTime", LastShowVipDayTime);
        LastFreeRewardDay = PlayerPrefs.GetInt("LastFreeRewardDay", LastFreeRewardDay);
        FreeRewardTimes = PlayerPrefs.GetInt("FreeRewardTimes", FreeRewardTimes);
        FreeRevivalDayTime = PlayerPrefs.GetInt("FreeRevivalDayTime", FreeRevivalDayTime);
        FreeRevivalTimesToday = PlayerPrefs.GetInt("FreeRevivalTimesToday", FreeRevivalTimesToday);
        LTO_ShowDay = PlayerPrefs.GetInt("LTO_ShowDay", LTO_ShowDay);
        LTO_ShowDay_InStore = PlayerPrefs.GetInt("LTO_ShowDay_InStore", LTO_ShowDay_InStore);

        IsMusicOn = GetBool("IsMusicOn", IsMusicOn);
        IsSFXOn = GetBool("IsSFXOn", IsSFXOn);
        IsNotificationOn = GetBool("IsNotificationOn", IsNotificationOn);
        AssetBundleSceneVersion = PlayerPrefs.GetInt("AssetBundleSceneVersion", AssetBundleSceneVersion);
    }

    public static void SaveDatas()
    {
        PlayerPrefs.SetInt("Gold", Gold);
        PlayerPrefs.SetInt("Gem", Gem);
        PlayerPrefs.SetInt("PistolBullet", PistolBullet);
        PlayerPrefs.SetInt("ShotgunBullet", ShotgunBullet);
        PlayerPrefs.SetInt("RilfeBullet", RilfeBullet);
        PlayerPrefs.SetInt("PistolBulletMax", PistolBulletMax);
        PlayerPrefs.SetInt("ShotgunBulletMax", ShotgunBulletMax);
        PlayerPrefs.SetInt("RilfeBulletMax", RilfeBulletMax);
        PlayerPrefs.SetInt("MinBloodCurNum", MinBloodCurNum);
        PlayerPrefs.SetInt("MaxBloodCurNum", MaxBloodCurNum);
        PlayerPrefs.SetInt("MinBloodMaxNum", MinBloodMaxNum);
        PlayerPrefs.SetInt("MaxBloodMaxNum", MaxBloodMaxNum);
        PlayerPrefs.SetInt("GunPart1", GunPart1);
        PlayerPrefs.SetInt("GunPart2", GunPart2);
        PlayerPrefs.SetInt("GunPart3", GunPart3);
        PlayerPrefs.SetInt("GunPart4", GunPart4);
        PlayerPrefs.SetInt("AniSkinDeer", AniSkinDeer);
        PlayerPrefs.SetInt("AniSkinCheetah", AniSkinCheetah);
        PlayerPrefs.SetInt("AniSkinBeer", AniSkinBeer);
        PlayerPrefs.SetInt("AniSkinWolf", AniSkinWolf);
        PlayerPrefs.SetInt("AniSkinFox", AniSkinFox);
        PlayerPrefs.SetInt("CollectableBottle", CollectableBottle);

        PlayerPrefs.SetInt("MissionMainID", MissionMainID);
        PlayerPrefs.SetInt("MissionBranchID", MissionBranchID);
        PlayerPrefs.SetInt("MissionTypeCurrentIndex", MissionTypeCurrentIndex);
        SetBool("ReceivedCurMissionMain", ReceivedCurMissionMain);
        SetBool("ReceivedCurMissionBranch", ReceivedCurMissionBranch);
        PlayerPrefs.SetInt("CurrentMissionID", CurrentMissionID);
        SetBool("HasSavedSpecialMissionData", HasSavedSpecialMissionData);
        PlayerPrefs.SetInt("MissionSaveBlood", MissionSaveBlood);
        PlayerPrefs.SetInt("MissionSavePistolBullet", MissionSavePistolBullet);
        PlayerPrefs.SetInt("MissionSaveRilfeBullet", MissionSaveRilfeBullet);
        PlayerPrefs.SetInt("MissionSaveShotgunBullet", MissionSaveShotgunBullet);

        PlayerPrefs.SetInt("CurrentSceneID", CurrentSceneID);
        SetVector3("CurrentPlayerPosition", CurrentPlayerPosition);
        SetVector3("CurrentPlayerRotation", CurrentPlayerRotation);
        SetBool("PlayerHasBurn", PlayerHasBurn);
        SetBool("PlayerIsOnHorse", PlayerIsOnHorse);

        SetBool("HasPlayedTutorial", HasPlayedTutorial);
        SetBool("TutorialStoreFinshed", TutorialStoreFinshed);
        SetBool("TutorialMapFinshed", TutorialMapFinshed);
        SetBool("TutorialHasRideHorse", TutorialHasRideHorse);
        SetBool("HasPlayedDartTutorial", HasPlayedDartTutorial);
        SetBool("HasPlayedQuickDrawTutorial", HasPlayedQuickDrawTutorial);
        SetBool("HasPlayedSevenDailyTutorial", HasPlayedSevenDailyTutorial);
        SetBool("HasShownBuyBulletTutorial", HasShownBuyBulletTutorial);
        SetBool("HasShowReplayTutorial", HasShowReplayTutorial);
        SetBool("HasShowSideQuestDes", HasShowSideQuestDes);
        SetBool("HasPlayedCloseGiveUp", HasPlayedCloseGiveUp);
        SetBool("HasPlayedBuyWeapon", HasPlayedBuyWeapon);
        SetBool("HasPlayedUpgradWeapon", HasPlayedUpgradWeapon);
        SetBool("HasShowBoxHelp", HasShowBoxHelp);
        SetBool("HasPlayedMissionScale", HasPlayedMissionScale);
        SetBool("HasShowWarningBadPhone", HasShowWarningBadPhone);
        SetBool("HasClickedSpecialOffer", HasClickedSpecialOffer);
        SetBool("ClickedMoregames", ClickedMoregames);

        PlayerPrefs.SetInt("DailuBonusRewardDay", DailuBonusRewardDay);
        PlayerPrefs.SetInt("DailyBonusDays", DailyBonusDays);
        PlayerPrefs.SetInt("VipRewardDay", VipRewardDay);
        PlayerPrefs.SetInt("LastShowVipDayTime", LastShowVipDayTime);
        PlayerPrefs.SetInt("LastFreeRewardDay", LastFreeRewardDay);
        PlayerPrefs.SetInt("FreeRewardTimes", FreeRewardTimes);
        PlayerPrefs.SetInt("FreeRevivalDayTime", FreeRevivalDayTime);
        PlayerPrefs.SetInt("FreeRevivalTimesToday", FreeRevivalTimesToday);
        PlayerPrefs.SetInt("LTO_ShowDay", LTO_ShowDay);
        PlayerPrefs.SetInt("LTO_ShowDay_InStore", LTO_ShowDay_InStore);

        SetBool("IsMusicOn", IsMusicOn);
        SetBool("IsSFXOn", IsSFXOn);
        SetBool("IsNotificationOn", IsNotificationOn);
        PlayerPrefs.SetInt("AssetBundleSceneVersion", AssetBundleSceneVersion);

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
        PlayerPrefs.Save();
    }

    public static void AddGold(int num)
    {
        Gold += num;
    }

    public static void AddGem(int num)
    {
        Gem += num;
    }

    public static void SaveGold(int gold)
    {
        Gold = gold;
        PlayerPrefs.SetInt("Gold", gold);
        PlayerPrefs.Save();
    }

    public static void SaveGem(int gem)
    {
        Gem = gem;
        PlayerPrefs.SetInt("Gem", gem);
        PlayerPrefs.Save();
    }

    public static void SaveAssetBundleSceneVersion(int version)
    {
        AssetBundleSceneVersion = version;
        PlayerPrefs.SetInt("AssetBundleSceneVersion", version);
        PlayerPrefs.Save();
    }

    public static int ReadMissionMainID()
    {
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

    // realtime data of the loaders, kept as JSON strings
    public static void ReadMyPlayerRealTimeData(ref string json) { json = PlayerPrefs.GetString("MyPlayerRealTimeData", string.Empty); }
    public static void SaveMyPlayerRealTimeData(ref string json) { PlayerPrefs.SetString("MyPlayerRealTimeData", json); }
    public static void ReadMissionMainRealTimeData(int ID, ref string json) { json = PlayerPrefs.GetString("MissionMainRealTimeData" + ID, string.Empty); }
    public static void SaveMissionMainRealTimeData(int ID, ref string json) { PlayerPrefs.SetString("MissionMainRealTimeData" + ID, json); }
    public static void ReadDailyMissionData(ref string json) { json = PlayerPrefs.GetString("DailyMissionData", string.Empty); }
    public static void SaveDailyMissionData(ref string json) { PlayerPrefs.SetString("DailyMissionData", json); }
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

    private static bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    private static Vector3 GetVector3(string key, Vector3 defaultValue)
    {
        return new Vector3(PlayerPrefs.GetFloat(key + "X", defaultValue.x),
                           PlayerPrefs.GetFloat(key + "Y", defaultValue.y),
                           PlayerPrefs.GetFloat(key + "Z", defaultValue.z));
    }

    private static void SetVector3(string key, Vector3 value)
    {
        PlayerPrefs.SetFloat(key + "X", value.x);
        PlayerPrefs.SetFloat(key + "Y", value.y);
        PlayerPrefs.SetFloat(key + "Z", value.z);
    }
}
