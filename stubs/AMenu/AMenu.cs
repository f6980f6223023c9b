// Stand-in for the ad and payment SDK wrapper AMenu: shows no ad, every payment stays unpaid, toasts go to the log.
using UnityEngine.StandIn;

public enum EnumAd
{
    AfterDice,
}

public class AMenu
{
    // off_ctr is the game's master switch. true lets the game's own code run its store (UI_Store_Creator opens the
    // store instead of a "not enough money" toast) and its scene download path (GameSceneDownload.NeedDownloadScene),
    // shows the main menu's SpecialOffer/MoreGame buttons, and makes AndroidUnityInteract call the Java stand-in
    // instead of its debug path. Every interstitial call is behind !off_ctr, so none is asked for.
    public static bool off_ctr = true;
    // ads_ctr true: there is no ad network here, so no banner is asked for (UI_PlayingUI) and the shop's free-video
    // button shows as not ready (UI_Shop.SetUnityAdsButtonState(!ads_ctr)).
    public static bool ads_ctr = true;
    // exit_ctr false: there is no SDK exit dialog, so the game shows its own UI_Exit window.
    public static bool exit_ctr = false;
    // Set by BillingManager.Awake; nothing here reads it.
    public static bool debugRaycast = false;

    public static AMenu mInstance = new AMenu();

    public void showInterstitial(int place, int type = 0)
    {
        Runtime.Log.WriteLine("[AMenu] showInterstitial(" + place + ", " + type + "): no ad shown");
    }

    // A video never plays to its end here, so no reward callback ever comes.
    public void showVideo(int place, int type)
    {
        Runtime.Log.WriteLine("[AMenu] showVideo(" + place + ", " + type + "): no video, no reward");
    }

    public void showVideo(EnumAd place, int type)
    {
        Runtime.Log.WriteLine("[AMenu] showVideo(" + place + ", " + type + "): no video, no reward");
    }

    public void showBanner(int place, int type)
    {
        Runtime.Log.WriteLine("[AMenu] showBanner(" + place + ", " + type + "): no banner shown");
    }

    public void hideBanner()
    {
    }

    public void showExit()
    {
        Runtime.Log.WriteLine("[AMenu] showExit: no SDK exit dialog");
    }

    // The purchase request is logged and answered unpaid: nothing is added and no success callback is made.
    public void showDialogBuyGem(string sku, float price, string description)
    {
        Runtime.Log.WriteLine("[AMenu] showDialogBuyGem(" + sku + ", " + price.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " + description + "): unpaid");
    }

    public static void showToast(string text)
    {
        Runtime.Log.WriteLine("[Toast] " + text);
    }
}
