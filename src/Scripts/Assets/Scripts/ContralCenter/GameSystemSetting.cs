/*
 * Runs the one-time startup work for a game process and sorts the device into a performance tier
 * that the rest of the game queries. The first Awake in a process may wipe PlayerPrefs, then loads
 * saved data, picks the tier and frame rate, runs the config loaders in a fixed sequence and
 * clears the first-install flag. The tier lives in the static systemPerformance field, and each
 * Should/Get/Is query switches on it. Those answers therefore reflect whatever
 * GamePerformanceSetting last set, or middle before it has run. Saved data is written back when
 * the app pauses or quits.
 */
using UnityEngine;

public class GameSystemSetting : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives this component and any scene load: once the first Awake flips it,
    /// later instances in the same process skip the startup block.
    /// </summary>
    private static bool isFirstTimeStartGame = true;

    /// <summary>
    /// Starts at middle, so queries made before GamePerformanceSetting runs answer as for a middle
    /// device; it is public, so other code can also overwrite it directly.
    /// </summary>
    public static SystemPerformance systemPerformance = SystemPerformance.middle;

    private void Awake()
    {
        if (GameSystemSetting.isFirstTimeStartGame)
        {
            // Cleared before any of the calls below, so the block never runs a second time in this
            // process, even if one of those calls throws partway through.
            GameSystemSetting.isFirstTimeStartGame = false;
            // Called before HasPlayedTutorial is read on the next line; keep this order.
            GameDataSave.InitHasPlayedTutorial();
            if (!GameDataSave.HasPlayedTutorial)
            {
                // With no tutorial played, every stored PlayerPrefs key is deleted before
                // AwakeLoad runs, so that load starts from empty prefs.
                PlayerPrefs.DeleteAll();
            }
            GameDataSave.AwakeLoad();
            // The tier is set before any config loader runs, so a loader that reads
            // systemPerformance sees the device's tier rather than the default.
            GameSystemSetting.GamePerformanceSetting();
            AnimationCtrl.InitAnimationName();
            // A log naming each loader comes just before the loader runs, so a failure during
            // loading can be traced to the last name logged. The loaders run strictly in this
            // order.
            Debug.Log("***Start Load Config!***");
            Debug.Log("GunLoader!");
            GunLoader.LoadData();
            Debug.Log("KnifeLoader!");
            KnifeLoader.LoadData();
            Debug.Log("HorseLoader!");
            HorseLoader.LoadData();
            Debug.Log("BulletLoader!");
            BulletLoader.LoadData();
            Debug.Log("BloodLoader!");
            BloodLoader.LoadData();
            Debug.Log("ClothesLoader!");
            ClothesLoader.LoadData();
            Debug.Log("LimitedOfferLoader!");
            LimitedOfferLoader.LoadData();
            Debug.Log("PoliceLoader!");
            PoliceLoader.LoadData();
            Debug.Log("EnemyNpcLoader!");
            EnemyNpcLoader.LoadData();
            Debug.Log("EnemyOgreLoader!");
            EnemyOgreLoader.LoadData();
            Debug.Log("EnemyOgreBossLoader!");
            EnemyOgreBossLoader.LoadData();
            Debug.Log("EnemyZombiesLoader!");
            EnemyZombiesLoader.LoadData();
            Debug.Log("Daily mission Loader!");
            DailyMissionLoader.LoadData();
            Debug.Log("MissionMainLoader!");
            MissionMainLoader.LoadData();
            Debug.Log("MissionBranchLoader!");
            MissionBranchLoader.LoadData();
            Debug.Log("MissionKillEnemyLoader!");
            MissionKillEnemyLoader.LoadData();
            Debug.Log("MissionSmallGameLoader!");
            MissionSmallGameLoader.LoadData();
            Debug.Log("MissionArriveDesLoader!");
            MissionArriveDesLoader.LoadData();
            Debug.Log("MissionArriveSceneLoader!");
            MissionArriveSceneLoader.LoadData();
            Debug.Log("MissionFindGoodsLoader!");
            MissionFindGoodsLoader.LoadData();
            Debug.Log("MissionBringBackLoader!");
            MissionBringBackLoader.LoadData();
            Debug.Log("BoxLoader!");
            BoxLoader.LoadData();
            Debug.Log("CollectableLoader!");
            CollectableLoader.LoadData();
            Debug.Log("ShootGameLoader!");
            ShootGameLoader.LoadData();
            Debug.Log("DrawGameLoader!");
            DrawGameLoader.LoadData();
            Debug.Log("BoxDropLoader!");
            BoxDropLoader.LoadData();
            Debug.Log("DailyBonusLoader!");
            DailyBonusLoader.LoadData();
            Debug.Log("RideGameLoader!");
            RideGameLoader.LoadData();
            Debug.Log("AnimalLoader!");
            AnimalLoader.LoadData();
            Debug.Log("GoodsLoader!");
            GoodsLoader.LoadData();
            // When tracing the log, note that this entry's label differs from the name of the
            // class called on the next line.
            Debug.Log("ItemDropLoader!");
            DropItemLoader.LoadData();
            Debug.Log("VipDailyBonusLoader!");
            VipDailyBonusLoader.LoadData();
            Debug.Log("NonTaskAnimalLoader!");
            NonTaskAnimalLoader.LoadData();
            Debug.Log("NonTaskPermanentNpcLoader!");
            NonTaskPermanentNpcLoader.LoadData();
            Debug.Log("NonTaskNpcLoader!");
            NonTaskNpcLoader.LoadData();
            Debug.Log("NonTaskNonPermanentNpcLoader!");
            NonTaskNonPermanentNpcLoader.LoadData();
            Debug.Log("AchevementLoader!");
            AchievementLoader.LoadData();
            Debug.Log("MyPlayerLoader!");
            MyPlayerLoader.LoadData();
            // Set only after every loader has returned; an exception in any loader leaves it
            // unchanged.
            GameDataSave.FirstInstallGame = false;
        }
    }

    /// <summary>
    /// Saves only when pause is true, that is on pausing, not on resuming.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            GameDataSave.SaveDatas();
        }
    }

    /// <summary>
    /// Saves on quit as well as on pause, so data is written on whichever of the two events the
    /// platform delivers.
    /// </summary>
    private void OnApplicationQuit()
    {
        GameDataSave.SaveDatas();
    }

    /// <summary>
    /// Adds graphics and system memory, which Unity reports in megabytes, and maps the sum to a
    /// tier by thresholds. It then forces low when either kind of memory is very small, and sets
    /// the frame rate from the final tier. Example: 256 graphics + 512 system = 768 gives middle at
    /// 30 fps; 512 + 3000 = 3512 gives High at 60 fps; 16 + 4000 = 4016 is High by the sum but low
    /// by the override.
    /// </summary>
    public static void GamePerformanceSetting()
    {
        int graphicsMemorySize = SystemInfo.graphicsMemorySize;
        int systemMemorySize = SystemInfo.systemMemorySize;
        int totalMemorySize = graphicsMemorySize + systemMemorySize;
        GameSystemSetting.systemPerformance = SystemPerformance.middle;
        // Bands are checked from the bottom up with strict less-than, so a total equal to a
        // threshold falls into the next band up: exactly 450 is low_middle, and exactly 1000 lands
        // in the screen-width band.
        if (totalMemorySize < 450)
        {
            GameSystemSetting.systemPerformance = SystemPerformance.low;
        }
        else if (totalMemorySize < 700)
        {
            GameSystemSetting.systemPerformance = SystemPerformance.low_middle;
        }
        else if (totalMemorySize < 1000)
        {
            GameSystemSetting.systemPerformance = SystemPerformance.middle;
        }
        else if (totalMemorySize < 1100)
        {
            // In the 1000–1099 band, a screen wider than 1000 pixels lowers the tier to middle and
            // a narrower screen gets High. For example, a total of 1050 at width 1280 gives
            // middle, and at width 960 gives High.
            if (Screen.width > 1000)
            {
                GameSystemSetting.systemPerformance = SystemPerformance.middle;
            }
            else
            {
                GameSystemSetting.systemPerformance = SystemPerformance.High;
            }
        }
        else
        {
            GameSystemSetting.systemPerformance = SystemPerformance.High;
        }
        // Overrides the band result: fewer than 300 megabytes of system memory or 30 of graphics
        // memory means low, whatever the sum.
        if (systemMemorySize < 300 || graphicsMemorySize < 30)
        {
            GameSystemSetting.systemPerformance = SystemPerformance.low;
        }
        // Only High runs at 60 frames per second and the other three tiers get 30; any other enum
        // value leaves targetFrameRate as it was.
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                Application.targetFrameRate = 30;
                break;
            case SystemPerformance.low_middle:
                Application.targetFrameRate = 30;
                break;
            case SystemPerformance.middle:
                Application.targetFrameRate = 30;
                break;
            case SystemPerformance.High:
                Application.targetFrameRate = 60;
                break;
        }
        // The logged figures are read again from SystemInfo and Screen, not taken from the locals
        // above.
        Debug.Log("*************************************Permance**************");
        Debug.Log("SystemInfo.graphicsMemorySize:" + SystemInfo.graphicsMemorySize.ToString());
        Debug.Log("SystemInfo.systemMemorySize:" + SystemInfo.systemMemorySize.ToString());
        Debug.Log("Sum Memeroy:" + (SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize).ToString());
        Debug.Log("Screen:" + Screen.width.ToString() + " " + Screen.height.ToString());
        Debug.Log("Level:" + GameSystemSetting.systemPerformance.ToString());
    }

    /// <summary>
    /// The tier queries from here on are side-effect-free switches over systemPerformance. Fog is
    /// off for low and low_middle and on for middle, High and any unlisted value. The player light
    /// probe, gun hit effect, eagle, permanent NPC and character model queries follow the same
    /// pattern.
    /// </summary>
    public static bool ShouldEnableFog()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return false;
            case SystemPerformance.middle:
                return true;
            case SystemPerformance.High:
                return true;
            default:
                return true;
        }
    }

    public static bool ShouldPlayerUseLightProbe()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return false;
            case SystemPerformance.middle:
                return true;
            case SystemPerformance.High:
                return true;
            default:
                return true;
        }
    }

    /// <summary>
    /// Stricter than the player version: AI light probes are on only for High and unlisted values.
    /// Realtime shadows and scene model loading follow this same High-only pattern.
    /// </summary>
    public static bool ShouldAIUseLightProbe()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return false;
            case SystemPerformance.middle:
                return false;
            case SystemPerformance.High:
                return true;
            default:
                return true;
        }
    }

    public static bool ShouldPlayGunHitEffct()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return false;
            case SystemPerformance.middle:
                return true;
            case SystemPerformance.High:
                return true;
            default:
                return true;
        }
    }

    public static bool ShouldShowRealtimeShadow()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return false;
            case SystemPerformance.middle:
                return false;
            case SystemPerformance.High:
                return true;
            default:
                return true;
        }
    }

    public static bool ShouldShowEagle()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return false;
            case SystemPerformance.middle:
                return true;
            case SystemPerformance.High:
                return true;
            default:
                return true;
        }
    }

    public static bool ShouldShowPermanentNPC()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return false;
            case SystemPerformance.middle:
                return true;
            case SystemPerformance.High:
                return true;
            default:
                return true;
        }
    }

    /// <summary>
    /// The cap grows with the tier: 0, 1, 3, 100. The animal and enemy caps use the same four
    /// numbers, but here an unlisted tier gets 5 where they give 100.
    /// </summary>
    public static int NoPermanentNpcMaxNumber()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return 0;
            case SystemPerformance.low_middle:
                return 1;
            case SystemPerformance.middle:
                return 3;
            case SystemPerformance.High:
                return 100;
            default:
                return 5;
        }
    }

    public static int GetAnimalMaxNum()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return 0;
            case SystemPerformance.low_middle:
                return 1;
            case SystemPerformance.middle:
                return 3;
            case SystemPerformance.High:
                return 100;
            default:
                return 100;
        }
    }

    public static int GetMaxEnemyNumer()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return 0;
            case SystemPerformance.low_middle:
                return 1;
            case SystemPerformance.middle:
                return 3;
            case SystemPerformance.High:
                return 100;
            default:
                return 100;
        }
    }

    /// <summary>
    /// The police cap rises by one per tier, from 0 to 3, and is the smallest of the caps at High.
    /// </summary>
    public static int GetPoliceMaxNum()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return 0;
            case SystemPerformance.low_middle:
                return 1;
            case SystemPerformance.middle:
                return 2;
            case SystemPerformance.High:
                return 3;
            default:
                return 3;
        }
    }

    public static bool ShouldShowCharacterModel()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return false;
            case SystemPerformance.middle:
                return true;
            case SystemPerformance.High:
                return true;
            default:
                return true;
        }
    }

    /// <summary>
    /// Shop previews of the player, horse and weapon are hidden only on low.
    /// </summary>
    public static bool ShouldShowShopPlayerModel()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return true;
            case SystemPerformance.middle:
                return true;
            case SystemPerformance.High:
                return true;
            default:
                return true;
        }
    }

    public static bool ShouldShowShopHorseModel()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return true;
            case SystemPerformance.middle:
                return true;
            case SystemPerformance.High:
                return true;
            default:
                return true;
        }
    }

    public static bool ShouldShowShopWeaponModel()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return true;
            case SystemPerformance.middle:
                return true;
            case SystemPerformance.High:
                return true;
            default:
                return true;
        }
    }

    /// <summary>
    /// The reverse of most flags: true for low, low_middle and middle, and false for High and
    /// unlisted values.
    /// </summary>
    public static bool ShouldDestroyImmediate()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return true;
            case SystemPerformance.low_middle:
                return true;
            case SystemPerformance.middle:
                return true;
            case SystemPerformance.High:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// True for middle and High only; an unlisted tier gets false here, where most boolean queries
    /// default to true.
    /// </summary>
    public static bool ShouldDestroyQdEnemy()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return false;
            case SystemPerformance.middle:
                return true;
            case SystemPerformance.High:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Main and branch missions are hidden on low and also for an unlisted tier.
    /// </summary>
    public static bool ShouldShowMainMission()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return true;
            case SystemPerformance.middle:
                return true;
            case SystemPerformance.High:
                return true;
            default:
                return false;
        }
    }

    public static bool ShouldShowBranchMission()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return true;
            case SystemPerformance.middle:
                return true;
            case SystemPerformance.High:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Dynamic UI loading, destroying UI on load and IsVeryBadPhone are the three queries that are
    /// true on low only.
    /// </summary>
    public static bool ShouldDynamicLoadUI()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return true;
            case SystemPerformance.low_middle:
                return false;
            case SystemPerformance.middle:
                return false;
            case SystemPerformance.High:
                return false;
            default:
                return false;
        }
    }

    public static bool ShouldDestroyUIWhenLoad()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return true;
            case SystemPerformance.low_middle:
                return false;
            case SystemPerformance.middle:
                return false;
            case SystemPerformance.High:
                return false;
            default:
                return false;
        }
    }

    public static bool ShouldLoadSceneModel()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return false;
            case SystemPerformance.low_middle:
                return false;
            case SystemPerformance.middle:
                return false;
            case SystemPerformance.High:
                return true;
            default:
                return true;
        }
    }

    /// <summary>
    /// The collectable box cap by tier is 0, 2, 3, 100; low_middle allows 2 here, where the NPC,
    /// animal and enemy caps allow 1.
    /// </summary>
    public static int GetMaxShowCollectableBox()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return 0;
            case SystemPerformance.low_middle:
                return 2;
            case SystemPerformance.middle:
                return 3;
            case SystemPerformance.High:
                return 100;
            default:
                return 100;
        }
    }

    public static bool IsVeryBadPhone()
    {
        switch (GameSystemSetting.systemPerformance)
        {
            case SystemPerformance.low:
                return true;
            case SystemPerformance.low_middle:
                return false;
            case SystemPerformance.middle:
                return false;
            case SystemPerformance.High:
                return false;
            default:
                return false;
        }
    }
}
