/*
 * Builds the play from static command arrays that grow step by step: ToTheGiver reaches the
 * giver's accept window, AcceptAndArrive adds the accept and the walk to the house, and
 * KillTheBandits adds the fight. Each test extends one of them through Then, appends its own
 * screen dumps and runs it on a GameProcess after the tutorial. The output splits at "scene: ", so
 * screens[1] is the first dump. Mission state is read both from screen labels and from the save's
 * tab-separated ReceivedCurMissionMain and MissionMainID lines.
 */
using System.IO;
using System.Linq;
using Xunit;

// The missions, played through the host as a player does, on a save whose tutorial is done. The first main mission
// ("Story 0") is given at the sheriff's office (NV_PoliceStation, -10, 40) and asks to go to the dilapidated house
// (NV_DilapidatedHouse, 0, 40), then to kill the two bandits who come out there.
public class MissionTests
{
    // Into the village, to the mission giver, and the follow button (the accept window).
    static readonly string[] ToTheGiver = { "wait 2", "click buttonStart", "wait 15", "click UI_VipWindow/buttonBack",
        "press uiJoystick", "drag uiJoystick -50 200", "wait 8.2", "release uiJoystick", "wait 1", "click buttonFollow", "wait 2" };

    // Accept, then walk the 10 m to the house: the bandits come.
    static readonly string[] AcceptAndArrive = ToTheGiver.Concat(new[] { "click UI_MissionRelate/uiMAccept/buttonAccept", "wait 2",
        "press uiJoystick", "drag uiJoystick 200 0", "wait 2", "release uiJoystick", "wait 3" }).ToArray();

    // Bursts of fire, with a short push on the joystick between them to turn: the aim takes the nearest bandit in
    // front, so the turns bring each one in front. Both are down by the end.
    static readonly string[] Burst = { "press buttonShoot", "wait 4", "release buttonShoot" };
    /// <summary>
    /// Six 4 s bursts in all: one on arrival, then one after each of the five 0.2 s joystick turns
    /// (left, right, up, down, left). A final 3 s wait lets the mission finish.
    /// </summary>
    static readonly string[] KillTheBandits = AcceptAndArrive.Concat(Burst)
        .Concat(new[] { "-200 0", "200 0", "0 200", "0 -200", "-200 0" }.SelectMany(turn =>
            new[] { "press uiJoystick", "drag uiJoystick " + turn, "wait 0.2", "release uiJoystick" }.Concat(Burst)))
        .Concat(new[] { "wait 3" }).ToArray();

    /// <summary>
    /// Returns a new array, so no test changes the shared static sequences by adding its commands.
    /// </summary>
    static string[] Then(string[] first, params string[] more)
    {
        return first.Concat(more).ToArray();
    }

    [Fact]
    public void AcceptingTheFirstMainMissionShowsItOnThePlayingScreen()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = game.Run(Then(ToTheGiver, "screen", "click UI_MissionRelate/uiMAccept/buttonAccept", "wait 2", "screen", "quit"))
                .Split("scene: ");
            // screens[1] is the accept window at the giver. screens[2] is the playing screen after
            // accepting, where the step's description replaces the window.
            Assert.Contains("lMissionName: Story 0", screens[1]);
            Assert.Contains("label labelRewardNum: x200", screens[1]);
            Assert.Contains("button UI_MissionRelate/uiMAccept/buttonAccept", screens[1]);
            Assert.DoesNotContain("window UI_MissionRelate", screens[2]);
            Assert.Contains("label lMissionDescribe: 前往小镇的目的地", screens[2]);
            Assert.Contains("i\tReceivedCurMissionMain\t1", game.Saved());
        }
    }

    [Fact]
    public void TheMissionListShowsTheDailyQuestsAndTracksAMainMission()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = game.Run("wait 2", "click buttonStart", "wait 15", "click UI_VipWindow/buttonBack",
                "click buttonMission", "wait 1", "screen", "click buttonMainMission", "wait 1", "screen",
                "click buttonTrack", "wait 1", "screen", "click buttonMission", "wait 1", "screen", "quit").Split("scene: ");
            // Three progress labels at 0/ are the day's quests with nothing done yet.
            Assert.Equal(3, screens[1].Split('\n').Count(line => line.StartsWith("  label labelProgress: 0/")));
            Assert.Contains("label labelTitle: Story 0", screens[2]);
            Assert.Contains("/buttonTrack", screens[2]);
            // Tracking closes the list window, and reopening the list shows the cancel button in
            // place of track.
            Assert.DoesNotContain("window UI_ReplayMission", screens[3]);
            Assert.Contains("/buttonCancelTrack", screens[4]);
        }
    }

    [Fact]
    public void ReachingTheDestinationStartsTheNextStep()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string screen = game.Run(Then(AcceptAndArrive, "screen", "quit"));
            // The arrival moves the mission to its second step, the kill.
            Assert.Contains("label lMissionDescribe: 消灭小镇的2个敌人", screen);
        }
    }

    [Fact]
    public void FinishingTheFirstMainMissionPaysItsRewardAndOffersTheNext()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = game.Run(Then(KillTheBandits, "screen", "click buttonOK", "wait 1", "click buttonMission", "wait 1", "screen", "quit"))
                .Split("scene: ");
            Assert.Contains("window uiMSuccess", screens[1]);
            Assert.Contains("label lMissionName: Story 0", screens[1]);
            Assert.Contains("label labelRewardNum: x200", screens[1]);
            Assert.Contains("label labelGem: 15", screens[1]);
            // The special goal "爆头1次" (one headshot) is met and pays its 150 gold.
            Assert.Contains("sprite spriteExtra2: icon_etComplete", screens[1]);
            // The gold holds the mission's 200 and the special goal's 150 on top of the save's own
            // gold.
            Assert.Contains("label labelGold: 1350", screens[1]);
            // After OK the list offers Story 1 and marks Story 0 finished, and the save's main
            // mission id moves on to 1.
            Assert.Contains("label labelTitle: Story 1", screens[2]);
            Assert.Contains("label objectFinished: 已完成", screens[2]);
            Assert.Contains("i\tMissionMainID\t1", game.Saved());
        }
    }

    [Fact]
    public void DyingInAMissionOffersARetryThatRestoresTheBlood()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            // Standing still for 150 s lets the bandits win. The screen right after the retry
            // click already shows full blood and the kill step, and the failed window is gone only
            // a second later.
            string[] screens = game.Run(Then(AcceptAndArrive, "wait 150", "screen", "click buttonRetry2", "screen", "wait 1", "screen", "quit"))
                .Split("scene: ");
            Assert.Contains("window uiMFailed", screens[1]);
            Assert.Contains("label labelBlood: 0/100", screens[1]);
            Assert.Contains("label labelBlood: 100/100", screens[2]);
            Assert.Contains("label lMissionDescribe: 消灭小镇的2个敌人", screens[2]);
            Assert.DoesNotContain("window uiMFailed", screens[3]);
        }
    }

    [Fact]
    public void LeavingDuringTheFightAsksAndGivingUpClearsTheMission()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            // Leaving for the main menu mid-fight asks first. Giving up lands back in the village
            // with no mission shown and the save's received flag cleared.
            string[] screens = game.Run(Then(AcceptAndArrive, "click buttonPause", "wait 1", "click UI_Pause/buttonMainMenu", "wait 2", "screen",
                "click uiMGiveUp/buttonGiveUp", "wait 2", "screen", "quit")).Split("scene: ");
            Assert.Contains("window uiMGiveUp", screens[1]);
            Assert.StartsWith("NoviceVillage", screens[2]);
            Assert.DoesNotContain("lMissionDescribe", screens[2]);
            Assert.Contains("i\tReceivedCurMissionMain\t0", game.Saved());
        }
    }

    [Fact]
    public void AFinishedMissionCanBeReplayed()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            // Replay closes the success window and shows the main-mission heading again. The save
            // keeps main mission id 0 with the mission received, unlike OK, which moves the id to
            // 1.
            string screen = game.Run(Then(KillTheBandits, "click buttonReplay", "wait 3", "screen", "quit"));
            Assert.DoesNotContain("window uiMSuccess", screen);
            Assert.Contains("label lMissionName: 主线任务", screen);
            Assert.Contains("i\tMissionMainID\t0", game.Saved());
            Assert.Contains("i\tReceivedCurMissionMain\t1", game.Saved());
        }
    }
}
