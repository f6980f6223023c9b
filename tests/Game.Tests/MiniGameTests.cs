using System;
using System.IO;
using System.Linq;
using Xunit;

// The five mini games, played through the host: walk to the spot, the follow button, the bet window, the game, the
// game-over window and back to the playing screen.
public class MiniGameTests
{
    // From the menu into the saved scene (NoviceVillage), or on to the bar, then a walk on the joystick by (dx, dy)
    // for some seconds, and a click on the follow button that shows there.
    internal static string[] WalkTo(bool bar, int dx, int dy, string seconds)
    {
        // The same steps as GameProcess.Enter, without its last wait.
        string[] start = { "wait 2", "click buttonStart", "wait 15", "click UI_VipWindow/buttonBack" };
        // Three seconds north brings the player to the bar's door; the follow button enters and 15
        // seconds load the bar.
        string[] toBar = { "press uiJoystick", "drag uiJoystick 0 200", "wait 3", "release uiJoystick", "wait 1",
            "click buttonFollow", "wait 15" };
        // The seconds are a string so that fractions like "5.7" pass unchanged.
        string[] walk = { "press uiJoystick", "drag uiJoystick " + dx + " " + dy, "wait " + seconds, "release uiJoystick",
            "wait 1", "click buttonFollow", "wait 1" };
        return start.Concat(bar ? toBar : new string[0]).Concat(walk).ToArray();
    }

    static string Play(string[] walk, params string[] commands)
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            return game.Run(walk.Concat(commands).Concat(new[] { "quit" }).ToArray());
        }
    }

    // Taps on the three targets of the shooting range, as the player sees them from the shooting place, for some
    // seconds: a tap is a press at the middle of the screen, a drag onto the target and the release there.
    static string[] TapTargets(int seconds)
    {
        string area = "UI_ShootPractice/uiForDrag/fullscreen";
        // For each of the given seconds, three taps at -193, 0 and 193 with a 0.3-second wait
        // after each: TapTargets(35) makes 105 taps.
        return Enumerable.Range(0, seconds).SelectMany(i => new[] { -193, 0, 193 }).SelectMany(dx => new[]
            { "press " + area, "drag " + area + " " + dx + " -115", "release " + area, "wait 0.3" }).ToArray();
    }

    static string Label(string screen, string name)
    {
        string prefix = "  label " + name + ": ";
        // This throws if the label is missing; otherwise it returns the text after the prefix of
        // the last such label.
        return screen.Split('\n').Last(line => line.StartsWith(prefix, StringComparison.Ordinal)).Substring(prefix.Length);
    }

    [Fact]
    public void QuickDrawLostToTheFirstCowboyPaysNothingAndLeavingReturnsToThePlayingScreen()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = game.Run(WalkTo(false, -200, 200, "5.7").Concat(new[] { "screen",
                "click UI_QuickDraw/uiQdReady/buttonAccept", "wait 15", "screen", "click UI_QuickDraw/uiQdGameOver/buttonLeave",
                "wait 2", "screen", "quit" }).ToArray()).Split("scene: ");
            Assert.Contains("sprite buttonFollow: BTGame_QuickDraw", screens[1]);
            Assert.Contains("lBetNum: 100", screens[1]);
            Assert.Contains("button UI_QuickDraw/uiQdGameOver/buttonLeave", screens[2]);
            Assert.Equal("0", Label(screens[2], "lWinNum"));
            Assert.Contains("window UI_PlayingUI", screens[3]);
            // The lost 100 bet comes out of the starting 1000.
            Assert.Contains("labelGold: 900", screens[3]);
            // the day's and the achievements' counts of games played
            string save = game.Saved();
            // Both counts have risen from 0 to 1.
            Assert.Contains("\"hasPlayQuickDraw\":1", save);
            Assert.Contains("\"play_draw_num\":1", save);
        }
    }

    [Fact]
    public void ShootingPracticeWithTheFirstRoundFinishedPaysTheFirstRoundsReward()
    {
        string[] screens = Play(WalkTo(false, -200, -200, "5.7"), new[] { "click UI_ShootPractice/uiSpReady/buttonAccept",
            "wait 2" }.Concat(TapTargets(35)).Concat(new[] { "screen", "wait 20", "screen",
            "click UI_ShootPractice/uiSpGameOver/buttonLeave", "wait 2", "screen" }).ToArray()).Split("scene: ");
        // The taps finished round 1, so round 2 is showing.
        Assert.Contains("lRound: 第2轮", screens[1]);
        Assert.True(int.Parse(Label(screens[1], "lScore")) > 0);
        Assert.Contains("你完成了1轮", screens[2]);
        Assert.Equal("100", Label(screens[2], "lWinNum"));
        Assert.Contains("window UI_PlayingUI", screens[3]);
        // 1000 - 100 bet + 100 won.
        Assert.Contains("labelGold: 1000", screens[3]);
    }

    [Fact]
    public void AHorseRaceRiddenInGoldTimePaysThreeTimesTheBet()
    {
        string[] screens = Play(WalkTo(false, 200, -200, "5.7"), "click UI_HorseRide/uiHrReady/buttonAccept", "wait 3",
            "press UI_HorseRide/uiHrRiding/buttonHorseSprint", "wait 10", "screen",
            "click UI_HorseRide/uiHrGameOver/buttonLeave", "wait 2", "screen").Split("scene: ");
        Assert.Contains("lTitle: 金牌", screens[1]);
        // Three times the 100 bet.
        Assert.Equal("300", Label(screens[1], "lWinNum"));
        Assert.Contains("window UI_PlayingUI", screens[2]);
        // 1000 - 100 + 300.
        Assert.Contains("labelGold: 1200", screens[2]);
    }

    [Fact]
    public void DartsThatFinish301InTheSecondRoundPayThreeTimesTheBet()
    {
        // A swipe up by 0.4 of the screen's height hits the bull; longer lands higher, sideways lands aside:
        // treble 20 three times (181 left), then treble 20, 11 and the bull (121).
        string area = "UI_Dart/uiDartShooting/uiForDrag/fullscreen";
        string[] throws = new[] { "0 375", "0 375", "0 375", "0 375", "-77 288", "0 288" }.SelectMany(swipe => new[]
            { "press " + area, "drag " + area + " " + swipe, "release " + area, "wait 8" }).ToArray();
        string[] screens = Play(WalkTo(true, 100, 200, "2.6"), new[] { "click UI_Dart/uiDartEnter/buttonOnePlayer", "wait 3" }
            .Concat(throws).Concat(new[] { "screen", "click UI_Dart/uiDartGameOver/buttonLeave", "wait 2", "screen" })
            .ToArray()).Split("scene: ");
        Assert.Contains("你在第2轮完成", screens[1]);
        Assert.Equal("300", Label(screens[1], "lWinNum"));
        Assert.Contains("window UI_PlayingUI", screens[2]);
        Assert.Contains("labelGold: 1200", screens[2]);
    }

    [Fact]
    public void ATwentyOneHandStoodOnPaysWhatTheResultShows()
    {
        string[] screens = Play(WalkTo(true, -100, 200, "2.6"), "click UI_TwentyOne/uiTwentyOneEnter/buttonAccept",
            "wait 3", "click UI_TwentyOne/uiTwentyOneShooting/buttonDeal", "wait 3",
            "click UI_TwentyOne/uiTwentyOneShooting/buttonNoInsurance", "wait 1",
            "click UI_TwentyOne/uiTwentyOneShooting/buttonStand", "wait 5", "screen",
            "click UI_TwentyOne/uiTwentyOneShooting/buttonLeave", "wait 2", "screen").Split("scene: ");
        Assert.Contains("lResult: ", screens[1]);
        int won = int.Parse(Label(screens[1], "lWinNum"));
        Assert.Contains("window UI_PlayingUI", screens[2]);
        // 1000 less the 100 bet is 900, plus whatever the hand paid, which may be 0.
        Assert.Contains("labelGold: " + (900 + won), screens[2]);
    }

    [Fact]
    public void ABetLargerThanTheGoldOpensTheStoreAndTakesNothing()
    {
        // 40 gold is less than the 100 bet.
        using (GameProcess game = GameProcess.AfterTutorial("Gold", 40))
        {
            string screen = game.Run(WalkTo(false, -200, 200, "5.7").Concat(new[] {
                "click UI_QuickDraw/uiQdReady/buttonAccept", "wait 1", "screen", "quit" }).ToArray());
            Assert.Contains("window UI_Store", screen);
            Assert.Contains("labelGold: 40", screen);
            Assert.DoesNotContain("uiQdShooting", screen);
        }
    }
}
