using System.IO;
using System.Linq;
using Xunit;

// Daily quests, the shop opened from its other callers, and a mission failed on its time limit, through the host
// on saves whose tutorial is done. With the tests' fixed random seed today's three daily quests are "Play darts 1
// times", "Play quick draw 1 times" and "Kill 5 bandits".
public class DailyAndCallersTests
{
    // A save made during side mission 4 (given only after main mission 5): in the canyon, at its second step, three
    // bandits to kill within 180 seconds.
    static GameProcess InSideMissionFour()
    {
        // Save writes these as whole-number keys; MissionTypeCurrentIndex counts from 0, so 1 is
        // the second step.
        return GameProcess.AfterTutorial("CurrentSceneID", 3, "ReceivedCurMissionBranch", 1, "MissionBranchID", 4, "MissionTypeCurrentIndex", 1);
    }

    static string[] Play(GameProcess game, params string[] commands)
    {
        // Every "screen" print begins with "scene: ", so piece 0 is what came before the first
        // screen and screens[n] is the n-th screen command's print.
        return game.Run(GameProcess.Enter.Concat(commands).Concat(new[] { "quit" }).ToArray()).Split("scene: ");
    }

    [Fact]
    public void ADartGameFinishesTheDartsQuestWhoseRewardIsClaimedOnce()
    {
        // One game of darts in the bar (the throws of MiniGameTests), then the mission list and its claim button.
        string area = "UI_Dart/uiDartShooting/uiForDrag/fullscreen";
        string claim = "UI_ReplayMission/uiGrid/ItemPrefab(Clone)/buttonClaim";
        // The same walk and throws as MiniGameTests' darts game, which finishes 301 and pays 300
        // on the 100 bet.
        string[] darts = MiniGameTests.WalkTo(true, 100, 200, "2.6")
            .Concat(new[] { "click UI_Dart/uiDartEnter/buttonOnePlayer", "wait 3" })
            .Concat(new[] { "0 375", "0 375", "0 375", "0 375", "-77 288", "0 288" }.SelectMany(swipe => new[]
                { "press " + area, "drag " + area + " " + swipe, "release " + area, "wait 8" }))
            .Concat(new[] { "click UI_Dart/uiDartGameOver/buttonLeave", "wait 2" }).ToArray();
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            // Screens: 1 after the darts game, 2 after the first claim, 3 after a second click on
            // the same spot and back.
            string[] screens = game.Run(darts.Concat(new[] { "screen", "click buttonMission", "wait 1", "click " + claim, "wait 1",
                "screen", "click " + claim, "wait 1", "click UI_ReplayMission/buttonBack", "wait 1", "screen", "quit" }).ToArray())
                .Split("scene: ");
            Assert.Contains("button UI_PlayingUI/buttonMission (pulsing)", screens[1]);
            // 1000 starting gold, less the 100 bet, plus the 300 won from darts.
            Assert.Contains("labelGold: 1200", screens[1]);

            // Today's first quest is darts, so its row is the first row of the grid.
            Assert.Contains("label objectFinished: 已完成\n  label labelTitle: Play darts 1 times\n  label labelProgress: 1/1", screens[2]);
            // A claimed row loses its button, so the second click on that path finds nothing to
            // pay.
            Assert.DoesNotContain("button UI_ReplayMission/uiGrid/ItemPrefab(Clone)/buttonClaim", screens[2]);
            // The quest's reward: 1200 + 300.
            Assert.Contains("labelGold: 1500", screens[2]);

            Assert.Contains("labelGold: 1500", screens[3]);
            Assert.DoesNotContain("(pulsing)", screens[3]);
            // The order follows today's quests: only darts, the first, has been paid.
            Assert.Contains("\"hasReward\":[true,false,false]", game.Saved());
        }
    }

    [Fact]
    public void TheShopOpenedFromTheMapTheDeathWindowAndTheMissionFailedWindowGoesBackToEach()
    {
        // Screen 1 is inside the shop and screen 2 is after its back button.
        string[] shopAndBack = { "wait 1", "screen", "click uiBackMoneyBlood/buttonBack", "wait 2", "screen" };

        // The map's gun part (its Use button: the only one, at full blood).
        using (GameProcess game = GameProcess.AfterTutorial("GunPart1", 2))
        {
            string[] screens = Play(game, new[] { "click buttonMiniMapPack", "wait 2",
                "click UI_Map/uiBackPackCtrl/uiGrid/ItemPrefab(Clone)/buttonUse" }.Concat(shopAndBack).ToArray());
            // The shop's type label shows that the shop is open.
            Assert.Contains("lTypeName: 武器", screens[1]);
            Assert.DoesNotContain("window UI_Map", screens[1]);
            Assert.Contains("window UI_Map", screens[2]);
            Assert.DoesNotContain("window UI_Shop", screens[2]);
        }
        // Killed by the canyon's wolves outside a mission.
        using (GameProcess game = InSceneTests.InCanyon(-37.5f, 30, "\"current_blood\":100", "\"current_blood\":20"))
        {
            // With 20 blood the wolves kill the player within the 20 seconds.
            string[] screens = Play(game, new[] { "wait 20", "click UI_DiedRecover/buttonStore" }.Concat(shopAndBack).ToArray());
            Assert.Contains("lTypeName: 武器", screens[1]);
            Assert.DoesNotContain("UI_DiedRecover", screens[1]);
            Assert.Contains("button UI_DiedRecover/buttonStore", screens[2]);
            Assert.DoesNotContain("window UI_Shop", screens[2]);
        }
        // Killed by the bandits of a mission.
        using (GameProcess game = InSideMissionFour())
        {
            // The bandits kill the player within 60 seconds, well before the 180-second limit, so
            // the window is the death one, which still offers Continue.
            string[] screens = Play(game, new[] { "wait 60", "click uiMFailed/buttonStore" }.Concat(shopAndBack).ToArray());
            Assert.Contains("lTypeName: 武器", screens[1]);
            Assert.DoesNotContain("uiMFailed", screens[1]);
            Assert.Contains("button uiMFailed/objectRetryContinue/buttonContinue", screens[2]);
            // Back from the shop, the same mission's window is shown again.
            Assert.Contains("label lMissionName: Side 4", screens[2]);
            Assert.DoesNotContain("window UI_Shop", screens[2]);
        }
    }

    [Fact]
    public void WhenTheTimeLimitRunsOutTheMissionFailsAndRetryStartsItAgain()
    {
        // The three bandits kill the player well within the three minutes: each time the death window's Continue
        // (5 gold) brings him back, until the time is out.
        string[] revive = Enumerable.Repeat(new[] { "wait 15", "click uiMFailed/objectRetryContinue/buttonContinue" }, 20)
            .SelectMany(c => c).ToArray();
        using (GameProcess game = InSideMissionFour())
        {
            // 20 revives of 15 seconds each give 300 seconds, which outlasts the 180-second limit.
            string[] screens = Play(game, new[] { "screen" }.Concat(revive).Concat(new[] { "wait 5", "screen",
                "click uiMFailed/objectRetry/buttonRetry", "wait 2", "screen" }).ToArray());
            Assert.Contains("label lMissionDescribe: 消灭峡谷的3个敌人（限时180秒）", screens[1]);
            // 180 seconds shows as 02 minutes in the first moments of the mission.
            Assert.Contains("label labelTimeMinute: 02", screens[1]);

            Assert.Contains("label labelTimeMinute: 00\n  label labelTimeSecond: 00", screens[2]);
            Assert.Contains("button uiMFailed/objectRetry/buttonRetry", screens[2]);
            // Once time is out only Retry is offered.
            Assert.DoesNotContain("buttonContinue", screens[2]);
            Assert.Contains("label lMissionName: Side 4", screens[2]);

            Assert.DoesNotContain("uiMFailed", screens[3]);
            // Retry restarts the clock at the full limit and restores full blood.
            Assert.Contains("label labelTimeMinute: 02", screens[3]);
            Assert.Contains("label labelBlood: 100/100", screens[3]);
        }
    }
}
