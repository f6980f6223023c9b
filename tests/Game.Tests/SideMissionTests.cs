using System.Globalization;
using System.Linq;
using Xunit;

// The missions past the first one, played through the host on a save of a game played into the village once, then
// moved on: the main missions before a given one finished (as the game saves them: MissionMainID and the
// MissionMainRealTimeData<ID> JSON strings), the player standing somewhere (scene and place), and for the long
// fights a full pouch of pistol bullets. Side missions show up once the main mission that unlocks them is finished.
// The mission markers of a scene stand in a row at z = 40 (host/Scenes.cs). Paths are fixed joystick pushes: the
// game runs on a fixed random seed, so each run plays out the same.
public class SideMissionTests
{
    // Into the saved scene again the same day (the VIP window shows once a day).
    static readonly string[] Start = { "wait 2", "click buttonStart", "wait 15" };

    /// <summary>
    /// Scene 1 is the village; other tests use 2 for the bar, 4 the cell, 5 the cemetery and 6 the
    /// forest. z = 30 puts the player 10 m south of the marker row at z = 40, where ToTheGiver
    /// starts.
    /// </summary>
    static GameProcess Played(int mainMissionID, float x, float z, int sceneID = 1, int pistolBullets = 30)
    {
        GameProcess game = GameProcess.PlayedOnce();
        game.Resave(text =>
        {
            // TrimEnd drops the last newline. An empty last line would have no cells[1], and
            // indexing it would throw.
            string[] lines = text.TrimEnd('\n').Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split('\t');
                if (cells[1] == "MissionMainID") cells[2] = mainMissionID.ToString();
                if (cells[1] == "CurrentSceneID") cells[2] = sceneID.ToString();
                if (cells[1] == "PistolBullet") cells[2] = pistolBullets.ToString();
                // The invariant culture writes the number with a point, such as -15.3, whatever
                // the machine's culture.
                if (cells[1] == "CurrentPlayerPositionX") cells[2] = x.ToString(CultureInfo.InvariantCulture);
                if (cells[1] == "CurrentPlayerPositionZ") cells[2] = z.ToString(CultureInfo.InvariantCulture);
                // "MissionMainRealTimeData" is 23 characters, so the rest of the key is the
                // mission ID. Every main mission below the given ID is marked finished; ones
                // already finished stay as they are.
                if (cells[1].StartsWith("MissionMainRealTimeData") && int.Parse(cells[1].Substring(23)) < mainMissionID)
                    cells[2] = cells[2].Replace("\"hasFinished\":false", "\"hasFinished\":true");
                lines[i] = string.Join("\t", cells);
            }
            // The trailing newline dropped above is put back.
            return string.Join("\n", lines) + "\n";
        });
        return game;
    }

    // Ten metres south of a giver: walk north to it, and the follow button opens the mission window.
    static readonly string[] ToTheGiver = Walk(Start, "0 200", 1.9f).Concat(new[] { "wait 1", "click buttonFollow", "wait 2" }).ToArray();

    static readonly string[] Accept = ToTheGiver.Concat(new[] { "click UI_MissionRelate/uiMAccept/buttonAccept", "wait 3" }).ToArray();

    static string[] Walk(string[] before, string direction, float seconds)
    {
        return before.Concat(new[] { "press uiJoystick", "drag uiJoystick " + direction, "wait " + seconds.ToString(CultureInfo.InvariantCulture),
            "release uiJoystick" }).ToArray();
    }

    // A walk to a way out, and the follow button there: the next scene.
    static string[] Travel(string[] before, string direction, float seconds)
    {
        return Walk(before, direction, seconds).Concat(new[] { "wait 1", "click buttonFollow", "wait 15" }).ToArray();
    }

    /// <summary>
    /// Unlike Then in MissionTests, this always ends with "quit".
    /// </summary>
    static string[] Then(string[] first, params string[] more)
    {
        return first.Concat(more).Concat(new[] { "quit" }).ToArray();
    }

    [Fact]
    public void ASideMissionIsOfferedOnlyOnceItsMainMissionIsFinished()
    {
        // Side 6 (find the lost goods) at NV_GoodsDropA (35, 40), unlocked by Story 0.
        using (GameProcess game = Played(1, 35, 30))
        {
            Assert.Contains("label lMissionName: Side 6", game.Run(Then(ToTheGiver, "screen")));
        }
        // With no main mission finished, the same walk opens no mission window.
        using (GameProcess game = Played(0, 35, 30))
        {
            Assert.DoesNotContain("window UI_MissionRelate", game.Run(Then(ToTheGiver, "screen")));
        }
    }

    [Fact]
    public void TheCharacterGalleryListsThePeopleOfTheFinishedMissions()
    {
        // Escape opens the pause window, which has the gallery button.
        string[] gallery = { "key escape", "wait 1", "click UI_Pause/buttonCharacters", "wait 2", "screen" };
        using (GameProcess game = Played(0, 0, 0))
        {
            string screen = game.Run(Then(Start, gallery));
            Assert.Contains("label labelWords: 当你有麻烦的时候我会照顾你的.", screen);
            Assert.DoesNotContain("labelName: 夏娃", screen);
        }
        // Stories 0 and 1 finished: Eve of Story 1 is listed too (with the next story's man and the side missions' people)
        using (GameProcess game = Played(2, 0, 0))
        {
            string screen = game.Run(Then(Start, gallery));
            Assert.Contains("labelName: 夏娃", screen);
        }
    }

    [Fact]
    public void FindingTheLostGoodsIsShootingTheBottle()
    {
        // Side 6's goods: the whisky bottle at (26, 30). Shot from two metres south of it, it breaks and the mission is won.
        using (GameProcess game = Played(1, 35, 30))
        {
            // West 1.95 s, then south 2 s, leaves the player two metres south of the bottle. One
            // shot burst and 4 s later the success window shows.
            string[] screens = game.Run(Then(Walk(Walk(Accept, "-200 0", 1.95f), "0 -200", 2.0f), "wait 1", "screen",
                "click buttonShoot", "wait 4", "screen")).Split("scene: ");
            Assert.Contains("label lMissionDescribe: 到小镇找到丢失的东西", screens[1]);
            Assert.Contains("window uiMSuccess", screens[2]);
            Assert.Contains("label lMissionName: Side 6", screens[2]);
            Assert.Contains("label labelRewardNum: x800", screens[2]);
        }
    }

    [Fact]
    public void TheLastMainMissionEndsTheGameWithTheWalkOutOfTownAndTheCredits()
    {
        // Story 11 at the sheriff's office (-10, 40): go to NV_GameFinishWalkFrom (-20, 40); the player then walks
        // out to NV_GameFinishWalkTo (-15, 40), the credits roll, and play goes on.
        using (GameProcess game = Played(11, -10, 30))
        {
            // West 2 s from the giver reaches NV_GameFinishWalkFrom. The playing screen hides
            // during the walk, and the credits show 4.5 s later with the player at -15.3.
            string[] screens = game.Run(Then(Walk(Accept, "-200 0", 2), "wait 1", "screen", "wait 4.5", "screen", "wait 1", "screen"))
                .Split("scene: ");
            Assert.DoesNotContain("window UI_PlayingUI", screens[1]);
            Assert.Contains("window UI_Credits", screens[2]);
            Assert.Contains("player: NoviceVillage (-15.3, 0.0, 40.0)", screens[2]);
            Assert.Contains("window UI_PlayingUI", screens[3]);
            Assert.DoesNotContain("lMissionDescribe", screens[3]);
            Assert.Contains("\"ID\":11,\"hasFinished\":true", game.Saved());
        }
    }

    [Fact]
    public void ADartsSideMissionIsWonByWinningTheDartsInTime()
    {
        // Side 2 at the bar waiter (-25, 40 in the bar), unlocked by Story 1: win the darts (at 6, 6) within three
        // rounds. Finishing 301 in the second round pays the game's win and the mission's reward.
        string area = "UI_Dart/uiDartShooting/uiForDrag/fullscreen";
        // Six swipes, each followed by 8 s for the dart to land, make two rounds of three.
        string[] throws = new[] { "0 375", "0 375", "0 375", "0 375", "-77 288", "0 288" }.SelectMany(swipe => new[]
            { "press " + area, "drag " + area + " " + swipe, "release " + area, "wait 8" }).ToArray();
        using (GameProcess game = Played(2, -25, 30, 2))
        {
            // From the waiter, 9 s along (180, -200) reaches the darts board, where the follow
            // button opens the game.
            string[] screens = game.Run(Then(Walk(Accept, "180 -200", 9).Concat(new[] { "wait 1", "click buttonFollow", "wait 1",
                "click UI_Dart/uiDartEnter/buttonOnePlayer", "wait 3" }).Concat(throws).ToArray(), "screen",
                "click UI_Dart/uiDartGameOver/buttonLeave", "wait 3", "screen")).Split("scene: ");
            Assert.Contains("label lWinNum: 300", screens[1]);
            Assert.Contains("window uiMSuccess", screens[2]);
            Assert.Contains("label lMissionName: Side 2", screens[2]);
            Assert.Contains("label labelGold: 1600", screens[2]);
        }
    }

    // Bursts of fire, with a short push on the joystick between them to turn (the aim takes the nearest enemy in front).
    static readonly string[] Burst = { "press buttonShoot", "wait 4", "release buttonShoot" };

    /// <summary>
    /// An empty turn fires a burst without turning first.
    /// </summary>
    static string[] Bursts(params string[] turns)
    {
        return turns.SelectMany(turn => (turn == "" ? new string[0]
            : new[] { "press uiJoystick", "drag uiJoystick " + turn, "wait 0.2", "release uiJoystick" }).Concat(Burst)).ToArray();
    }

    [Fact]
    public void GoingToTheCanyonAndKillingItsBanditsWinsTheSideMission()
    {
        // Side 4 at NV_StableMission (5, 40), unlocked by Story 5: go to the canyon (the village's way out at 30, 0),
        // then kill its three bandits within 180 seconds. Two come at the player; the third sits his horse by
        // Canyon_MissionEnemyC (-20, 40) and shoots from 12 m: from just beyond that, with a blood vial drunk and a
        // full pouch of 60 pistol bullets, the player shoots the horse down, then its rider, who comes on foot.
        using (GameProcess game = Played(6, 5, 30, 1, 60))
        {
            // After accepting, 8.8 s along (106, -200) reaches the way out at (30, 0). screens[1]
            // is taken before the follow button; screens[2] is taken in the canyon.
            string[] toCanyon = Walk(ToTheGiver.Concat(new[] { "click UI_MissionRelate/uiMAccept/buttonAccept" }).ToArray(), "106 -200", 8.8f).Concat(new[] { "wait 1", "screen", "click buttonFollow", "wait 15", "screen" }).ToArray();
            // Five bursts deal with the two who come. Then 11 s north brings the player just
            // beyond the rider's 12 m, where a vial is drunk and nine bursts follow.
            string[] fight = Walk(toCanyon.Concat(Bursts("", "-200 0", "200 0", "0 200", "0 -200")).ToArray(), "0 200", 11)
                .Concat(new[] { "click uiBloodAddCtrl/buttonBloodAdd", "wait 1" }).Concat(Bursts("", "", "", "", "", "", "", "", "")).ToArray();
            string[] screens = game.Run(Then(fight, "screen")).Split("scene: ");
            Assert.Contains("label lMissionDescribe: 前往峡谷", screens[1]);
            Assert.StartsWith("Canyon", screens[2]);
            Assert.Contains("label lMissionDescribe: 消灭峡谷的3个敌人（限时180秒）", screens[2]);
            // The canyon is entered with 180 s to go. A moment later the clock reads 02, because
            // under 3 minutes are left.
            Assert.Contains("label labelTimeMinute: 02", screens[2]);
            Assert.Contains("window uiMSuccess", screens[3]);
            Assert.Contains("label lMissionName: Side 4", screens[3]);
            Assert.Contains("label labelRewardNum: x600", screens[3]);
        }
    }

    [Fact]
    public void KillingTheCanyonsBanditsAndBringingTheBootyBackToTheCellWinsTheSideMission()
    {
        // Side 11 at the cell's way out to the canyon (0, -10 in the cell), unlocked by Story 11: through that way out to
        // the canyon (coming in at -20, 0 facing east), turn north at once to the two bandits who come from
        // Canyon_MissionEnemyD (-15, 40) and shoot them once they are within 15 m, a blood vial drunk between the bursts;
        // then back to the cell (the way in, 4 m west), where the giver stands again and takes the booty.
        using (GameProcess game = Played(12, 0, 0, 4, 60))
        {
            // The giver stands 10 m south of the saved spot, 1.9 s away.
            string[] accept = Walk(Start, "0 -200", 1.9f).Concat(new[] { "wait 1", "click buttonFollow", "wait 2", "screen",
                "click UI_MissionRelate/uiMAccept/buttonAccept", "wait 3" }).ToArray();
            // Another 0.8 s south reaches the way out to the canyon.
            string[] toCanyon = Walk(accept, "0 -200", 0.8f).Concat(new[] { "wait 1", "click buttonFollow", "wait 1" }).ToArray();
            // The player comes in facing east, and the joystick turns with the camera, so a 0.2 s
            // push left turns north. The wait of 4 s lets the bandits close to 15 m.
            string[] fight = Walk(toCanyon, "-200 0", 0.2f).Concat(new[] { "wait 4" }).Concat(Bursts("", ""))
                .Concat(new[] { "click uiBloodAddCtrl/buttonBloodAdd", "wait 1" }).Concat(Bursts("", "", "", "", "", ""))
                .Concat(new[] { "screen" }).ToArray();
            // One second west reaches the cell's way in, 4 m from where the player comes into the
            // canyon.
            string[] screens = game.Run(Then(Travel(fight, "-200 0", 1), "screen")).Split("scene: ");
            Assert.Contains("label lMissionDescribe: 消灭峡谷的2个敌人，然后把战利品带回监狱.", screens[1]);
            Assert.StartsWith("Canyon", screens[2]);
            Assert.Contains("label lMissionDescribe: 把战利品带回监狱", screens[2]);
            Assert.StartsWith("cell", screens[3]);
            Assert.Contains("window uiMSuccess", screens[3]);
            Assert.Contains("label lMissionName: Side 11", screens[3]);
            Assert.Contains("label labelRewardNum: x1300", screens[3]);
            // Side missions share one save line, MissionBranchRealTimeData, holding all their
            // JSON. Single fails if there is not exactly one such line.
            Assert.Contains("{\"ID\":11,\"hasFinished\":true", game.Saved().Split('\n').Single(line => line.Contains("\tMissionBranchRealTimeData\t")));
        }
    }

    [Fact]
    public void FindingTheMissingManInTheCellAndBringingHimBackToTheVillageWinsTheSideMission()
    {
        // Side 8 at NV_GoodsDropC (45, 40), unlocked by Story 7: through the canyon to the cell, kill the two bandits
        // who guard Old Joe at Cell_NpcBurnA (-40, 40), talk to him (the follow button), and walk him back to the
        // giver. The joystick turns with the camera, which looks the way the player came in (or last aimed).
        using (GameProcess game = Played(8, 45, 30, 1, 60))
        {
            string vial = "click uiBloodAddCtrl/buttonBloodAdd";
            // Village to canyon, then canyon to cell. The screen is taken in the cell.
            string[] toCell = Travel(Travel(ToTheGiver.Concat(new[] { "click UI_MissionRelate/uiMAccept/buttonAccept" }).ToArray(),
                "-96 -200", 8.6f), "-200 167", 6.3f).Concat(new[] { "screen" }).ToArray();
            string[] fight = Walk(toCell, "0 200", 0.2f).Concat(Bursts("")).Concat(new[] { vial }).Concat(Bursts("", "-200 0"))
                .Concat(new[] { vial }).Concat(Bursts("200 0", "0 200", "0 -200", "-200 0", "200 0")).ToArray();
            // 12.9 s north from the cell's way in reaches Old Joe, and the follow button talks to
            // him.
            string[] found = Walk(fight, "0 200", 12.9f).Concat(new[] { "wait 1", "click buttonFollow", "wait 2", "screen" }).ToArray();
            // Cell to canyon, then canyon to village, then to the giver. The wait of 25 s comes
            // before the success window is checked.
            string[] back = Walk(Travel(Travel(found, "-7 -200", 13), "153 129", 6.3f), "-187 70", 8.5f);
            string[] screens = game.Run(Then(back, "wait 25", "screen")).Split("scene: ");
            Assert.StartsWith("cell", screens[1]);
            Assert.Contains("label lMissionDescribe: 到监狱找到失踪的人", screens[1]);
            Assert.Contains("label lMissionDescribe: 把他安全地带回小镇", screens[2]);
            Assert.StartsWith("NoviceVillage", screens[3]);
            Assert.Contains("window uiMSuccess", screens[3]);
            Assert.Contains("label lMissionName: Side 8", screens[3]);
            Assert.Contains("label labelRewardNum: x1000", screens[3]);
        }
    }

    [Fact]
    public void GoingDownTheMineToItsDestinationAndKillingTheZombiesWinsTheSideMission()
    {
        // Side 12 at the forest's way out to the canyon (0, -20 in the forest), unlocked by Story 12: go to the mine
        // (the forest's way in at 0, 20; the scene is a download), then to Mine_DestinationC (-35, 40), where three
        // zombies crawl out: bursts of fire, a blood vial after each.
        using (GameProcess game = Played(13, 0, -10, 6, 60))
        {
            // The mine is a downloaded scene, so the download is made before it is entered.
            game.DownloadScenes();
            string[] accept = Walk(Start, "0 -200", 1.9f).Concat(new[] { "wait 1", "click buttonFollow", "wait 2", "screen",
                "click UI_MissionRelate/uiMAccept/buttonAccept" }).ToArray();
            // 8.5 s north reaches the forest's way in to the mine. Then 12 s along (-140, 200)
            // reaches Mine_DestinationC.
            string[] arrive = Walk(Travel(accept, "0 200", 8.5f).Concat(new[] { "screen" }).ToArray(), "-140 200", 12)
                .Concat(new[] { "wait 1", "screen" }).ToArray();
            // Seven bursts, each followed by a vial.
            string[] fight = arrive.Concat(Enumerable.Repeat(Burst.Concat(new[] { "click uiBloodAddCtrl/buttonBloodAdd" }), 7)
                .SelectMany(c => c)).ToArray();
            string[] screens = game.Run(Then(fight, "screen")).Split("scene: ");
            // screens[1] is the mission window, dumped before Accept.
            Assert.Contains("label lMissionName: Side 12", screens[1]);
            Assert.StartsWith("Mine", screens[2]);
            Assert.Contains("label lMissionDescribe: 前往矿山的目的地", screens[2]);
            Assert.Contains("label lMissionDescribe: 消灭矿山的3个敌人", screens[3]);
            Assert.Contains("window uiMSuccess", screens[4]);
            Assert.Contains("label lMissionName: Side 12", screens[4]);
        }
    }

    [Fact]
    public void TheTopLevelTwinAceKillsTheForestsOgres()
    {
        // Story 10, saved at its second step in the forest (a download): kill the two ogres that come from
        // Forest_MissionKillOgre (-40, 40). With the Twin Ace at its top level the player shoots both down as they come.
        using (GameProcess game = Played(10, -40, -20, 6))
        {
            game.DownloadScenes();
            // The mission is marked received, and gun 88 is owned at level 10 and set as both the
            // gun kind and the pistol. Replace changes only these exact strings; if the save's
            // JSON differs, the save is left unchanged.
            game.Resave(text => text.Replace("ReceivedCurMissionMain\t0", "ReceivedCurMissionMain\t1").Replace("MissionTypeCurrentIndex\t0", "MissionTypeCurrentIndex\t1")
                .Replace("{\"ID\":88,\"own\":false,\"currentLevel\":0", "{\"ID\":88,\"own\":true,\"currentLevel\":10")
                .Replace("\"gun_kind_ID\":0,\"pistol_ID\":0", "\"gun_kind_ID\":88,\"pistol_ID\":88"));
            // One 10 s burst with no turning; the ogres come into the aim as they approach.
            string screen = game.Run(Then(Start, "press buttonShoot", "wait 10", "release buttonShoot", "screen"));
            Assert.Contains("window uiMSuccess", screen);
            Assert.Contains("label lMissionName: Story 10", screen);
        }
    }

    [Fact]
    public void TheCemeterysSecondWaveComesWithoutWaitingForTheFirst()
    {
        // Story 7, saved at its first fight in the cemetery (a download): three zombies, and three seconds on the next
        // step's two, while the first three still stand.
        using (GameProcess game = Played(7, 0, 0, 5))
        {
            game.DownloadScenes();
            game.Resave(text => text.Replace("ReceivedCurMissionMain\t0", "ReceivedCurMissionMain\t1").Replace("MissionTypeCurrentIndex\t0", "MissionTypeCurrentIndex\t1"));
            // The screen right after Start already shows the two-enemy step, so the wave came
            // while the first three still stood.
            Assert.Contains("label lMissionDescribe: 消灭墓地的2个敌人", game.Run(Then(Start, "screen")));
        }
    }

    [Fact]
    public void KillingEveryoneInTheVillageWinsTheKillAllPeopleMission()
    {
        // Story 6, saved under way: everyone in the village is to be killed, the bounty hunter at NV_QuickDraw (-20, 20),
        // the sheriff (-10, 40), the groom (10, 40) and the blacksmith (30, 40). From 10 m north of the bounty hunter,
        // facing him, the player shoots him, turns toward the sheriff and shoots, then walks east twice to shoot the
        // groom and the blacksmith (the aim takes the nearest one in front).
        using (GameProcess game = Played(6, -20, 30, 1, 60))
        {
            // RotationY 180 faces south, toward the bounty hunter 10 m away.
            game.Resave(text => text.Replace("ReceivedCurMissionMain\t0", "ReceivedCurMissionMain\t1").Replace("CurrentPlayerRotationY\t0", "CurrentPlayerRotationY\t180"));
            string[] shoot = { "press buttonShoot", "wait 9", "release buttonShoot", "wait 2" };
            // A 0.3 s push west turns the player toward the sheriff before the second shot.
            string[] sheriff = Walk(Start.Concat(shoot).ToArray(), "-200 0", 0.3f).Concat(new[] { "wait 2" }).Concat(shoot).ToArray();
            // Two walks along (200, 200), of 4 s and 5 s, bring the groom and then the blacksmith
            // in front.
            string[] fight = Walk(Walk(sheriff, "200 200", 4).Concat(shoot).ToArray(), "200 200", 5).Concat(shoot).ToArray();
            string screen = game.Run(Then(fight, "screen"));
            Assert.Contains("window uiMSuccess", screen);
            Assert.Contains("label lMissionName: Story 6", screen);
        }
    }

    [Fact]
    public void FindingTheLostHorseInTheCellAndRidingItBackWinsTheSideMission()
    {
        // Side 1 at NV_StableHorse (15, 40), unlocked by Story 2: through the canyon to the cell, take the horse at
        // Cell_HorseHide (-45, 40) (the follow button), and ride it back to its owner at the stable.
        using (GameProcess game = Played(3, 15, 30))
        {
            // Village to canyon to cell, then 13.3 s to Cell_HorseHide, where the follow button
            // takes the horse. The screen in the cell shows the sprint button, so the player is
            // riding.
            string[] toHorse = Walk(Travel(Travel(ToTheGiver.Concat(new[] { "click UI_MissionRelate/uiMAccept/buttonAccept" }).ToArray(),
                "56 -200", 8.2f), "-200 167", 6.3f), "-180 200", 13.3f).Concat(new[] { "wait 1", "click buttonFollow", "wait 5", "screen" }).ToArray();
            // Cell to canyon to village, then 5.5 s along (-188, -67) to the stable.
            string[] back = Walk(Travel(Travel(toHorse, "169 -200", 7.5f), "154 128", 4.3f), "-188 -67", 5.5f);
            string[] screens = game.Run(Then(back, "wait 1", "screen", "wait 5", "screen")).Split("scene: ");
            Assert.StartsWith("cell", screens[1]);
            Assert.Contains("label lMissionDescribe: 把马骑回小镇交还主人", screens[1]);
            Assert.Contains("button UI_PlayingUI/objectHorseSprint/buttonHorseSprint", screens[1]);
            Assert.StartsWith("NoviceVillage", screens[2]);
            Assert.Contains("window uiMSuccess", screens[3]);
            Assert.Contains("label lMissionName: Side 1", screens[3]);
        }
    }
}
