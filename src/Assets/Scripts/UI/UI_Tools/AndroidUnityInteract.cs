/*
 * Bridges Unity to the Android activity through JNI. On startup the singleton component stores the
 * UnityPlayer class and its current activity in static fields, and static wrappers then call named
 * Java methods on that activity for ads, loading screens, store and rating links, analytics events
 * and local notifications. Debug mode, switched on when AMenu.off_ctr is false, makes most
 * wrappers return early or return fixed values without any Java call. Full-screen ad pacing is
 * tracked in Unity's real time. Pending notifications are cancelled in Start, and nine new ones
 * are requested when the application quits.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AndroidUnityInteract : MonoBehaviour
{
    public static float FAKE_LOADING_TIME = 5.0f;
    public static bool isWaittingLaunch = true;
    /// <summary>
    /// When true, most wrappers skip the Java call; GetServeTime and ShowUnityAds do not check it.
    /// </summary>
    public static bool isDebugMode = false;
    private static AndroidUnityInteract instance;
    /// <summary>
    /// SetNotification uses IDs 0 to 8, and cancelAllNotification cancels exactly that range.
    /// </summary>
    private const int Notification_Max_Number = 9;
    public static AndroidJavaClass jc;
    public static AndroidJavaObject currentActivity;



    public enum FeatureViewPosType
    {
        MIDDLE,
        LEFT,
        RIGHT,
        MIDDLE_LONG,
        Bottom_Left_Long,
        Bottom_Left_Short
    }

    /// <summary>
    /// Values are grouped in blocks of 100, and FlurryTouched maps each block to a category string;
    /// e.g. gun_buy (101) is in the 100 block and is reported as "store".
    /// </summary>
    public enum FlurryType
    {
        gold_buy,
        diamond_buy,

        clothes_buy = 100,
        gun_buy,
        gun_upgrade,
        knife_buy,
        horse_buy,
        ammo_buy,
        blood_buy,
        chest_buy,
        chest_refresh,

        shoot_game_play = 200,
        shoot_game_result,
        ride_gamea_play,
        ride_gamea_result,
        ride_gameb_play,
        ride_gameb_result,
        ride_gamec_play,
        ride_gamec_result,
        draw_gamea_play,
        draw_gamea_result,
        draw_gameb_play,
        draw_gameb_result,
        draw_gamec_play,
        draw_gamec_result,
        dart_game_play,
        dart_game_result,
        blackjack_game_play,
        blackjack_game_win,
        blackjack_game_insurance,
        blackjack_game_lose,
        blackjack_game_push,

        main_quest_accp = 300,
        main_quest_win,
        main_quest_lose,
        main_quest_retry,
        main_quest_giveup,
        main_quest_replay,
        side_quest_accp,
        side_quest_win,
        side_quest_lose,
        side_quest_retry,
        side_quest_giveup,
        side_quest_replay,

        blood_expand = 400,
        bigblood_expand,
        pistol_expand,
        shotgun_expand,
        rifle_expand,
        collectable,

        achieve_complete = 500,
        achieve_claim,

        LTO_show = 600,
        LTO_buy,
        LTO_success,

        More_Game_click = 700,
        daily_bonus,
        Ads_show,

        guide_1_enter_game = 800,
        guide_2_press_start,
        guide_3_enter_scene,
        guide_4_move_to_target,
        guide_5_first_shoot,
        guide_6_click_store,
        guide_7_click_weapon,
        guide_8_buy_shotgun,
        guide_9_equip_shotgun,
        guide_10_click_back,
        guide_11_kill_enemy,
        guide_12_get_drop,
        guide_13_click_map,
        guide_14_click_use_blood,
        guide_15_click_back,
        guide_16_click_horse,
        guide_17_move_to_village,
        guide_18_claim_daily_bonus
    }

    void Init()
    {
        // Every wrapper checks these static handles for null before calling into Java.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    void Awake()
    {
        if (AMenu.off_ctr == false)
        {
            isDebugMode = true;
        }

        // Init runs before the duplicate check, so a second instance still refreshes the static
        // handles before it destroys itself.
        Init();
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        // The single instance survives scene loads, so its Start and OnApplicationQuit handlers
        // belong to one persistent object.
        DontDestroyOnLoad(this);
    }

    void OnDestroy()
    {
        // Only the registered instance clears the static reference; destroyed duplicates leave it
        // as it is.
        if (this == instance)
            instance = null;
    }

    public static float GetCurrentRunTime()
    {
        if (isDebugMode)
        {
            return 100;
        }
        else if (currentActivity != null)
        {
            // The Java value is divided by 1000, e.g. 45000 becomes 45. Debug mode and a missing
            // activity both return 100.
            return currentActivity.Call<float>("internalGetLeftTime") / 1000;
        }

        return 100;
    }

    public static void disableFakeLoading()
    {
        if (isDebugMode)
        {
            return;
        }

        if (currentActivity != null)
        {
            Debug.Log("disableFakeLoading()");
            currentActivity.Call("internalHideFakeLoading");
        }
    }

    public static bool isFakeLoadingShowing()
    {
        if (isDebugMode)
        {
            return false;
        }

        if (jc != null)
        {
            // Unlike the other wrappers, this one reads the current activity again on every call.
            currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        // With no activity this returns true, as if the loading screen were still showing.
        return (currentActivity == null) || currentActivity.Call<bool>("isFakeLoadingShowing");
    }

    public static void disableFeatureScreen()
    {
        if (isDebugMode)
        {
            return;
        }

        if (currentActivity != null)
        {
            currentActivity.Call("internalDisableFeatureScreen");
        }
    }

    //展示全屏广告
    private static float lastShowFullScreenTime = -1;
    /// <summary>
    /// Minimum number of real seconds between full-screen ads, checked by CanShowFullScreen; a
    /// lastShowFullScreenTime of -1 means no ad has been shown yet.
    /// </summary>
    private static float FullscreenTimeBetween = 18;

    public static void showFullScreenSmall()
    {
        // The ad event is reported before the debug check, but FlurryTouched itself returns early
        // in debug mode.
        FlurryTouched(FlurryType.Ads_show, 1);
        if (isDebugMode)
        {
            return;
        }

        if (currentActivity != null)
        {
            currentActivity.Call("internalShowFullScreenSmall");
        }
        // Reached only outside debug mode, and also when the activity is null, so the pacing timer
        // restarts even if nothing was shown.
        ResetFullScreenTime();
    }
    public static void hideFullScreenSmall()
    {
        if (isDebugMode)
        {
            return;
        }

        if (currentActivity != null)
        {
            currentActivity.Call("internalHideFullScreenSmall");
        }
    }
	
	/// <summary>
	/// Unlike showFullScreenSmall, this does not restart the pacing timer.
	/// </summary>
	public static void showFullScreenSmallExit()
    {
        FlurryTouched(FlurryType.Ads_show, 1);
        if (isDebugMode)
        {
            return;
        }

        if (currentActivity != null)
        {
            currentActivity.Call("internalShowFullScreenExitSmall");
        }

    }

    public static long GetServeTime()
    {
        if (currentActivity != null)
        {
            // Without an activity this returns -1; there is no debug-mode branch.
            return (long)currentActivity.Call<long>("GetServeTime");
        }
        else
        {
            return -1;
        }
    }

    public static void ResetServeTime()
    {
        if (isDebugMode)
        {
            return;
        }

        if (currentActivity != null)
        {
            currentActivity.Call("ResetServeTime");
        }
    }

    //距离上次播放全屏广告的时间

    public static float GetShowFullScreenLastTimeDuration()
    {
        return Time.realtimeSinceStartup - lastShowFullScreenTime;
    }

    public static bool CanShowFullScreen()
    {
        // Example: an ad reset at 100 s blocks the next one until 118 s, so this is false at 117.9
        // s and true at 118 s.
        return lastShowFullScreenTime < 0 || Time.realtimeSinceStartup - lastShowFullScreenTime >= FullscreenTimeBetween;
    }

    //重置播放时间，即一次播放后设置，距离下次播放的时间
    public static void ResetFullScreenTime()
    {
        // Uses real time since startup, so a zero timeScale does not delay the next ad.
        lastShowFullScreenTime = Time.realtimeSinceStartup;
    }

    //广告是否正在播放
    public static bool isFullScreenSmallShowing()
    {
        if (isDebugMode)
        {
            return false;
        }

        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("internalIsFullScreenSmallShowing");
        }
        else
        {
            return false;
        }
    }

    public static bool isFullScreenSmallReady()
    {
        if (isDebugMode)
        {
            return false;
        }

        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("internalIsFulScreenSmallReady");
        }
        else
        {
            return false;
        }
    }

    public static void showFeatureView(FeatureViewPosType type)
    {
        if (isDebugMode)
        {
            return;
        }
        if (currentActivity != null)
        {
            // The enum is passed as its integer value, from MIDDLE = 0 to Bottom_Left_Short = 5.
            currentActivity.Call("internalShowFeatureView", (int)type);
        }
    }

    public static void hideFeatureView()
    {
        if (isDebugMode)
        {
            return;
        }
        if (currentActivity != null)
        {
            currentActivity.Call("internalHideFeatureView");
        }
    }

    public static void showMoreGames()
    {
        FlurryTouched(FlurryType.More_Game_click, 1);
        if (isDebugMode)
        {
            return;
        }

        if (currentActivity != null)
        {
            currentActivity.Call("internalMoreGames");
        }
    }

    public static void Rating()
    {
        if (isDebugMode)
        {
            return;
        }

        if (currentActivity != null)
        {
            currentActivity.Call("internalDirectToMarket");
        }
    }

    public static void BuyPlayerSuccess()
    {
        if (isDebugMode)
        {
            return;
        }

        if (currentActivity != null)
        {
            currentActivity.Call("internalSuccessfullyPurchased");
        }
    }

    //flurry button return
    public static void FlurryTouched(FlurryType flurryType, int para = 1)
    {
        if (isDebugMode)
        {
            return;
        }

        string type = string.Empty;

        // The category comes from the hundreds block of the value; a value of 900 or more leaves
        // it empty.
        if ((int)flurryType < 100)        //charge
        {
            type = "charge";
        }
        else if ((int)flurryType < 200)     //store
        {
            type = "store";
        }
        else if ((int)flurryType < 300)     //minigame
        {
            type = "minigame";
        }
        else if ((int)flurryType < 400)     //quest
        {
            type = "quest";
        }
        else if ((int)flurryType < 500)     //package
        {
            type = "package";
        }
        else if ((int)flurryType < 600)     //achieve
        {
            type = "achieve";
        }
        else if ((int)flurryType < 700)     //LTO
        {
            type = "LTO";
        }
        else if ((int)flurryType < 800)     //View
        {
            type = "View";
        }
        else if ((int)flurryType < 900)     //guide
        {
            type = "guide";
        }

        if (currentActivity != null)
        {
            // Values 800 to 816 send the literal "guide" and a 1-based step number instead of the
            // enum name, e.g. guide_5_first_shoot (804) sends "5". guide_18_claim_daily_bonus
            // (817) is outside this range and takes the other branch.
            if ((int)flurryType >= (int)FlurryType.guide_1_enter_game && (int)flurryType < (int)FlurryType.guide_18_claim_daily_bonus)
            {
                currentActivity.Call("internalFlurryButton", type, "guide", (((int)flurryType) - 800 + 1).ToString());
            }
            else
            {
                // All other events send the enum name and para as the value.
                currentActivity.Call("internalFlurryButton", type, flurryType.ToString(), para.ToString());
            }           
        }
    }

    /*   notification   */
    //notification string list
    public static string NotificationTitle = "Cowboy";

    // 1
    public static string[] NotificationHints1_1 = {  "Howdy, cowboy, why not take a ride and fire some bullets!",
                                              "Hey, it's getting dark, time for some wild hunting!",
                                              "Put down the work and take a rest in the west world!",
                                              "Hold your horses, cowboy, literally, your horse wants some gallop!"
                                         };

    //2 ~ 4 
    public static string[] NotificationHints2_4 = { "Hey, there some new treasures hidden in the chest, go check it out!",
                                              "The treasures in the chest haver efreshed, find them keep them!",
                                              "New day, new treasures, they are waiting for you!",
                                              "You know who is lonely? Your daily bonus, why leave him there?",
                                              "Come and claim your daily bonus, you know you want it!",
                                              "Howdy, cowboy, why not take a ride and fire some bullets!",
                                              "Hey, it's getting dark, time for some wild hunting!",
                                              "Remember, when ya pull a gun, kill a man."
                                    };
    //5 ~ 9 
    public static string[] NotificationHints5_9 = {  "The truth of the world is still need to be uncover, you ain'tgonna give up, are you?",
                                              "We started together. We'll end it together. --The Wild Bunch",
                                              "Hey cowboy, not sure what you've been up to, but you've got a west world to save!",
                                              "Guess we all get bored of this reallife sometimes, why not find some place to rest!",
                                              "It's been a quite long time, you haven't forgot your quest, have you?",
                                              "When ya pull a gun, kill a man. -- My Darling Clementine",
                                              "And there aren't any more guns in the valley. –Shane"
                                    };

    /// <summary>
    /// Requests nine local notifications, each at 19:00 plus a random minute from 1 to 58, with
    /// delays counted in seconds from now. When notifications are switched off, it only cancels the
    /// existing ones.
    /// </summary>
    private void SetNotification()
    {
        //if setting notification off,cancel notification, return
        if (!GameDataSave.IsNotificationOn)
        {
            cancelAllNotification();
            return;
        }

        DateTime currentTime = DateTime.Now;
        DateTime resultTime = DateTime.Now;
        long totalDelaySecond;

        //If it pass the 19:00, reset it to tomorrow's 19:00 or set it to today's 19:00
        if (currentTime.Hour >= 19)
        {
            // At 19:00 or later the first notification moves to tomorrow; before 19:00 it is
            // today, e.g. at 18:30 it lands between 19:01 and 19:58, 31 to 88 minutes away.
            resultTime = resultTime.AddDays(1);
            resultTime = new DateTime(resultTime.Year, resultTime.Month, resultTime.Day, 19, UnityEngine.Random.Range(1, 59), 0);
            totalDelaySecond = (long)(resultTime - currentTime).TotalSeconds;
        }
        else
        {
            resultTime = new DateTime(resultTime.Year, resultTime.Month, resultTime.Day, 19, UnityEngine.Random.Range(1, 59), 0);
            totalDelaySecond = (long)(resultTime - currentTime).TotalSeconds;
        }

        //Set up first notification
        setNotification(0, totalDelaySecond, NotificationHints1_1[UnityEngine.Random.Range(0, 4)]);

        //2 ~ 4    next three days leave hints
        {
            //get a clone of hints stack
            List<int> tempList = new List<int>();
            // Indices are drawn without replacement, so the three days get different messages from
            // the eight-message pool.
            for (int i = 0; i < NotificationHints2_4.Length; i++)
            {
                tempList.Add(i);
            }

            // IDs 1 to 3, one for each following day.
            for (int i = 0; i < 3; i++)
            {
                resultTime = resultTime.AddDays(1);
                resultTime = new DateTime(resultTime.Year, resultTime.Month, resultTime.Day, 19, UnityEngine.Random.Range(1, 59), 0);
                totalDelaySecond = (long)(resultTime - currentTime).TotalSeconds;

                int randomHint = UnityEngine.Random.Range(0, tempList.Count);
                setNotification(i + 1, totalDelaySecond, NotificationHints2_4[tempList[randomHint]]);
                tempList.RemoveAt(randomHint);
            }
        }

        //5 ~ 9  next five notifications
        int[] addDays = { 3, 7, 14, 21, 28 };
        {
            //get a clone of hints stack
            List<int> tempList = new List<int>();
            for (int i = 0; i < NotificationHints5_9.Length; i++)
            {
                tempList.Add(i);
            }

            for (int i = 0; i < 5; i++)
            {
                // Offsets add up from the previous date, so counted from the first notification's
                // day the five land on days 6, 13, 27, 48 and 76.
                resultTime = resultTime.AddDays(addDays[i]);
                resultTime = new DateTime(resultTime.Year, resultTime.Month, resultTime.Day, 19, UnityEngine.Random.Range(1, 59), 0);
                totalDelaySecond = (long)(resultTime - currentTime).TotalSeconds;

                int randomHint = UnityEngine.Random.Range(0, tempList.Count);
                // IDs 4 to 8, each with a different message from the seven-message pool.
                setNotification(i + 4, totalDelaySecond, NotificationHints5_9[tempList[randomHint]]);
                tempList.RemoveAt(randomHint);
            }
        }
    }

    void OnApplicationQuit()
    {
        // Notifications are scheduled only on quit, and Start cancels them again on the next
        // launch.
        SetNotification();
    }

    void Start()
    {
        cancelAllNotification();
    }

    public static void setNotification(int ID, long delay, string message)
    {
        if (isDebugMode)
        {
            return;
        }

        if (currentActivity != null)
        {
            // The delay is in seconds from the time of this call, as SetNotification computes it.
            currentActivity.Call("internalSetNotification", ID, delay, message);
        }
    }

    public static void cancelNotification(int id)
    {
        if (isDebugMode)
        {
            return;
        }

        if (currentActivity != null)
        {
            currentActivity.Call("internalCancelNotification", id);
        }
    }

    public static void cancelAllNotification()
    {
        if (currentActivity != null)
        {
            // Loops only when an activity exists, and each cancelNotification call still returns
            // early in debug mode.
            for (int i = 0; i < Notification_Max_Number; i++)
            {
                cancelNotification(i);
            }
        }
    }

    public static bool IsUnityAdsReady()
    {
        if (isDebugMode)
        {
            return false;
        }

        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("IsUnityAdsReady");
        }
        else
        {
            return false;
        }
    }

    public static void ShowUnityAds(BillingManager.PlayUnityAdsSuccess SuccessBackCall)
    {
        if (currentActivity != null)
        {
            // The success callback is stored before the video is requested, and only when an
            // activity exists.
            BillingManager.playerUnityAdsSuccess = SuccessBackCall;
            currentActivity.Call("ShowRewardVideoUnityAds");
        }
    }
}
