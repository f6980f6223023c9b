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

        GameDataSave.AddGold(40);
        int gold = GameDataSave.Gold;
        Do("key escape", "wait 1");
        Assert.False(Program.Execute("click UI_Exit/buttonYes"));
        Runtime.Reset();
        GameDataSave.Gold = 0;
        GameDataSave.AwakeLoad();
        Assert.Equal(gold, GameDataSave.Gold);
    }

    [Fact]
    public void TheSevenDayBonusIsClaimedOnceAServerDay()
    {
        World.Start();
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
}
