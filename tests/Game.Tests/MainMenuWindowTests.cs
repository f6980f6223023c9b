/*
 * Drives the main menu's windows inside the test process, apart from the achievement test, which
 * runs its own GameProcess. Each test starts the world, sets game state such as gold, flags or
 * offer times directly, sends host commands through Do, and checks the returned screen and the
 * GameDataSave values behind it. Do runs its commands in order and returns only the screen after
 * the last one.
 */
using UnityEngine.StandIn;
using Xunit;

// The main menu's windows, driven in this process through the host's own commands.
public class MainMenuWindowTests
{
    static string Do(params string[] commands)
    {
        foreach (string command in commands) Program.Execute(command);
        return Program.Screen();
    }

    [Fact]
    public void SettingsSwitchTheMusicAndCreditsReturnToTheMainMenu()
    {
        World.Start();
        string screen = Do("click buttonSetting", "wait 1", "click buttonMusic");
        // The music switch starts on, so the first click turns it off and the second turns it back
        // on.
        Assert.False(GameDataSave.IsMusicOn);
        Assert.Contains("sprite spriteMusic: BT_guanBiNiu", screen);
        Do("click buttonMusic");
        Assert.True(GameDataSave.IsMusicOn);

        screen = Do("click buttonCredits", "wait 3");
        Assert.Contains("window UI_MainMenu", screen);
        Assert.DoesNotContain("window UI_Setting", screen);
    }

    [Fact]
    public void TheBackKeyAsksToExitNoStaysAndYesSavesAndQuits()
    {
        World.Start();
        Assert.Contains("window UI_Exit", Do("key escape", "wait 1"));
        Assert.DoesNotContain("window UI_Exit", Do("click UI_Exit/buttonNo", "wait 1"));

        // Gold changes just before leaving, so only the save made by the Yes button can carry the
        // new amount.
        GameDataSave.AddGold(40);
        int gold = GameDataSave.Gold;
        Do("key escape", "wait 1");
        // The Yes click, the quit, is expected to make Execute return false.
        Assert.False(Program.Execute("click UI_Exit/buttonYes"));
        Runtime.Reset();
        // Zeroing Gold before AwakeLoad means a matching value can only have come from the save
        // read back.
        GameDataSave.Gold = 0;
        GameDataSave.AwakeLoad();
        Assert.Equal(gold, GameDataSave.Gold);
    }

    [Fact]
    public void TheSevenDayBonusIsClaimedOnceAServerDay()
    {
        World.Start();
        // A last reward day of 0 leaves today's bonus unclaimed. A claim stores the server day, so
        // reopening the window that same day offers no claim button and pays nothing.
        GameDataSave.DailuBonusRewardDay = 0;
        int gold = GameDataSave.Gold;
        string screen = Do("click buttonDailyBonus", "wait 1", "click UI_SevenDaily/buttonClaim", "wait 1");
        Assert.True(GameDataSave.Gold > gold);
        Assert.Equal(MathfVec.GetServeDayTime(), GameDataSave.DailuBonusRewardDay);
        Assert.DoesNotContain("buttonClaim", screen);

        gold = GameDataSave.Gold;
        screen = Do("key escape", "wait 1", "click buttonDailyBonus", "wait 1");
        Assert.DoesNotContain("buttonClaim", screen);
        Assert.Equal(gold, GameDataSave.Gold);
    }

    [Fact]
    public void AchievementsListTheClaimableFirstAndAFinishedOneIsClaimedOnce()
    {
        // The output holds one dump per screen command, split at "scene: ", so screens[1] to
        // screens[3] are the list, the list after the claim and the store.
        using (GameProcess game = new GameProcess())
        {
            string output = game.Run("wait 10", "click buttonAchievement", "wait 1", "screen",
                "click UI_Achievement/uiGrid/ItemPrefab(Clone)/buttonClaim", "wait 1", "screen",
                "key escape", "wait 1", "click buttonStore", "wait 1", "screen", "quit");
            string[] screens = output.Split("scene: ");
            Assert.True(screens[1].IndexOf("Dandy I") < screens[1].IndexOf("Gunslinger I"));
            Assert.Contains("buttonClaim", screens[1]);
            Assert.Contains("Dandy II", screens[2]);
            Assert.DoesNotContain("buttonClaim", screens[2]);
            Assert.Contains("labelGold: 1200", screens[3]);
        }
    }

    [Fact]
    public void AStorePurchaseIsUnpaidAndOnlyThePaymentCallbackAddsThePack()
    {
        World.Start();
        int gold = GameDataSave.Gold;
        string screen = Do("click buttonStore", "wait 1", "click uiBackMoneyBlood/buttonGoldAdd", "wait 1",
            "click UI_Store/storeItems2/buttonBuy", "wait 1");
        Assert.Equal(gold, GameDataSave.Gold);
        Assert.Contains("labelGold: " + gold, screen);

        // The billing callback is called directly, as a completed payment would call it, and its
        // product id picks the pack worth 30000 gold.
        BillingManager.instance.onPurcaseSuccess("cowboy_gold_3");
        Assert.Equal(gold + 30000, GameDataSave.Gold);
    }

    [Fact]
    public void TheLimitedOfferCountsDownAndItsPurchaseIsUnpaid()
    {
        World.Start();
        GameDataSave.HasPlayedTutorial = true;
        UI_Manage.GetInstance().uiMainMenuCreator.CheckSpecialOffer();
        foreach (int id in LimitedOfferLoader.GetLimitedOfferKindIDs())
            LimitedOfferLoader.GetLimitedOfferRealtimeData(id).StartTime = MathfVec.GetNativeSeconds();
        string screen = Do("click buttonSpecialOffer", "wait 1");
        Assert.Contains("labelTimeLeft: 2", screen);
        int gold = GameDataSave.Gold;
        // The log writer is swapped for a StringWriter around the buy click to capture the payment
        // request, then put back.
        System.IO.TextWriter log = Runtime.Log;
        System.IO.StringWriter payment = new System.IO.StringWriter();
        Runtime.Log = payment;
        Do("click UI_SpecialOffer/buttonBuy", "wait 1");
        Runtime.Log = log;
        Assert.Contains("showDialogBuyGem(cowboy_lto_1", payment.ToString());
        Assert.Equal(gold, GameDataSave.Gold);
        Assert.False(LimitedOfferLoader.GetLimitedOfferRealtimeData(LimitedOfferLoader.GetLimitedOfferKindIDs()[0]).Buyed);

        // A start time of 0 puts every offer's end in the past, so the reopened window's countdown
        // reads zero.
        foreach (int id in LimitedOfferLoader.GetLimitedOfferKindIDs())
            LimitedOfferLoader.GetLimitedOfferRealtimeData(id).StartTime = 0;
        Assert.Contains("labelTimeLeft: 00:00:00", Do("key escape", "wait 1", "click buttonSpecialOffer", "wait 1"));
        // Clears the tutorial flag set above, since it lives in this process's game state.
        GameDataSave.HasPlayedTutorial = false;
    }
}
