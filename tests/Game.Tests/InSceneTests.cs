using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Free roam in a game scene, played through the host with a save whose tutorial is done.
public class InSceneTests
{
    static readonly string[] Enter = GameProcess.Enter;

    // A save of a game that was played into the village once, then changed: each (old, new) text of the
    // playerprefs file replaced.
    static GameProcess PlayedOnce(params string[] oldNew)
    {
        GameProcess game = GameProcess.PlayedOnce();
        game.Resave(text =>
        {
            for (int i = 0; i < oldNew.Length; i += 2)
            {
                // Each old text must be present, so a change in the save's format fails here and
                // is never left unreplaced.
                Assert.Contains(oldNew[i], text);
                text = text.Replace(oldNew[i], oldNew[i + 1]);
            }
            return text;
        });
        return game;
    }

    // Saved in the canyon at (x, z), facing north: the wolves' den is at (-35, 40), the deer and fox at (-40, 40).
    internal static GameProcess InCanyon(float x, float z, params string[] oldNew)
    {
        // The village is scene 1 and scene 3 is the canyon. An invariant culture writes -37.5 with
        // a point under any locale.
        return PlayedOnce(new[] { "CurrentSceneID\t1\n", "CurrentSceneID\t3\n",
            "CurrentPlayerPositionX\t0\n", "CurrentPlayerPositionX\t" + x.ToString(CultureInfo.InvariantCulture) + "\n",
            "CurrentPlayerPositionZ\t0\n", "CurrentPlayerPositionZ\t" + z.ToString(CultureInfo.InvariantCulture) + "\n" }.Concat(oldNew).ToArray());
    }

    static string Play(GameProcess game, params string[] commands)
    {
        return game.Run(Enter.Concat(commands).Concat(new[] { "quit" }).ToArray());
    }

    // Fighting the wolves for that many seconds, drinking the four blood vials of the save (the playing screen's
    // button, shown when hurt) one every three seconds; with none left the button would open the shop.
    static string[] Fight(int seconds)
    {
        // Four vials at 3 seconds each take 12 seconds, so Fight(20) ends with "wait 8". Fewer
        // than 12 seconds gives a negative wait.
        return Enumerable.Repeat(new[] { "wait 3", "click uiBloodAddCtrl/buttonBloodAdd" }, 4).SelectMany(c => c)
            .Concat(new[] { "wait " + (seconds - 12) }).ToArray();
    }

    // How far north the player stands: z of the screen's "player: scene (x, y, z)" line.
    static float North(string screen)
    {
        string line = GameProcess.PlayerLine(screen);
        // E.g. "player: Canyon (1, 2, 3.5)" gives 3.5.
        return float.Parse(line.Split(", ")[2].TrimEnd(')'), CultureInfo.InvariantCulture);
    }

    // The row of a backpack item on the map: its count, shown just before its name.
    static string Count(string screen, string item)
    {
        string[] lines = screen.Split('\n');
        // If the name is absent the index is -1, Take yields nothing and Last throws.
        int name = Array.FindLastIndex(lines, line => line.EndsWith("labelName: " + item, StringComparison.Ordinal));
        return lines.Take(name).Last(line => line.Contains("labelCurNum: ")).Trim();
    }

    [Fact]
    public void ShootingUsesABulletAndReloadingRefillsTheClip()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = Play(game, "click buttonShoot", "wait 1", "screen",
                "click buttonBulletsReload", "wait 3", "screen").Split("scene: ");
            // One shot takes the clip of 6 down to 5, and the reload button shows.
            Assert.Contains("label labelCurBullets: 5", screens[1]);
            Assert.Contains("label labelSumBullets: 30", screens[1]);
            Assert.Contains("button UI_PlayingUI/ObjectShootAndReload/buttonBulletsReload", screens[1]);
            Assert.Contains("label labelCurBullets: 6", screens[2]);
            // Reloading moves the one missing bullet from the 30 carried: 29.
            Assert.Contains("label labelSumBullets: 29", screens[2]);
            Assert.DoesNotContain("buttonBulletsReload", screens[2]);
        }
    }

    // At level 3 the Colt's clip holds 7 (guns.txt), as the upgrade window shows.
    [Fact]
    public void ReloadingAnUpgradedGunFillsItsLargerClip()
    {
        // This edits the Colt's entry in the JSON the game saved.
        using (GameProcess game = PlayedOnce("\"ID\":0,\"own\":true,\"currentLevel\":0", "\"ID\":0,\"own\":true,\"currentLevel\":3"))
        {
            string screen = Play(game, "click buttonShoot", "wait 1", "click buttonBulletsReload", "wait 3", "screen");
            Assert.Contains("label labelCurBullets: 7", screen);
        }
    }

    [Fact]
    public void TheWeaponListSwitchesToTheKnifeAndBack()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = Play(game, "click buttonRight", "wait 1", "screen", "click buttonLeft", "wait 1", "screen")
                .Split("scene: ");
            Assert.Contains("sprite buttonShoot: BT_gongJiGongJi", screens[1]);
            Assert.DoesNotContain("labelCurBullets", screens[1]);
            // The trailing newline keeps the knife's longer sprite name, which starts the same
            // way, from matching.
            Assert.Contains("sprite buttonShoot: BT_gongJi\n", screens[2]);
            Assert.Contains("label labelCurBullets: 6", screens[2]);
        }
    }

    [Fact]
    public void TheKnifeKillsAWolfWhoseSkinIsPickedUp()
    {
        using (GameProcess game = InCanyon(-37.5f, 30))
        {
            // The shoot button is held through the whole fight, so the knife keeps striking.
            string screen = Play(game, new[] { "click buttonRight", "wait 1", "press buttonShoot" }.Concat(Fight(20))
                .Concat(new[] { "release buttonShoot", "click buttonMiniMapPack", "wait 2", "screen" }).ToArray());
            // Any count but zero passes.
            Assert.NotEqual("label labelCurNum: x0", Count(screen, "Wolf Skin"));
        }
    }

    [Fact]
    public void ShootingAWolfAndAWhiskyBottleFillsTheBackpack()
    {
        using (GameProcess game = InCanyon(-37.5f, 30))
        {
            string screen = Play(game, new[] { "press buttonShoot" }.Concat(Fight(14))
                .Concat(new[] { "release buttonShoot", "click buttonMiniMapPack", "wait 2", "screen" }).ToArray());
            Assert.NotEqual("label labelCurNum: x0", Count(screen, "Wolf Skin"));
        }
        // The canyon's whisky bottle stands at (50, 25).
        using (GameProcess game = InCanyon(50, 23))
        {
            // Facing north from (50, 23), the bottle stands 2 ahead.
            string screen = Play(game, "click buttonShoot", "wait 2", "click buttonMiniMapPack", "wait 2", "screen");
            Assert.Equal("label labelCurNum: x1", Count(screen, "Whisky"));
        }
    }

    [Fact]
    public void TheHorseComesRidesAndSprints()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string[] screens = Play(game, "click buttonHorse", "wait 3", "screen",
                "press buttonHorseSprint", "wait 2", "release buttonHorseSprint", "wait 2", "screen",
                "click buttonHorse", "wait 3", "screen").Split("scene: ");
            Assert.Contains("button UI_PlayingUI/objectHorseSprint/buttonHorseSprint", screens[1]);
            // Four seconds on the horse, two of them sprinting, must carry the player more than 5
            // units north.
            Assert.True(North(screens[2]) > North(screens[1]) + 5, North(screens[1]) + " -> " + North(screens[2]));
            Assert.DoesNotContain("buttonHorseSprint", screens[3]);
        }
    }

    [Fact]
    public void TheMapsBackpackUsesABloodVialSellsASkinAndExpands()
    {
        using (GameProcess game = PlayedOnce("\"current_blood\":100", "\"current_blood\":40",
            "AniSkinWolf\t0\n", "AniSkinWolf\t3\n", "AniSkinFox\t0\n", "AniSkinFox\t5\n"))
        {
            string[] screens = Play(game, "click buttonMiniMapPack", "wait 2", "screen",
                "click buttonUse", "wait 1", "screen",
                "click UI_Map/uiBackPackCtrl/uiGrid/ItemPrefab(Clone)/buttonSell", "wait 1",
                "click uiPackSell/buttonSell", "wait 1", "click uiPackSell/buttonBack", "wait 1", "screen",
                "click buttonExpand", "wait 1", "click uiPackExpand/buttonExpand", "wait 1", "screen").Split("scene: ");
            Assert.Contains("label labelBlood: 40/100", screens[1]);
            Assert.Equal("label labelCurNum: x3", Count(screens[1], "Blood Vial"));
            // One vial restores 50 blood: 40 to 90, and 3 vials to 2.
            Assert.Contains("label labelBlood: 90/100", screens[2]);
            Assert.Equal("label labelCurNum: x2", Count(screens[2], "Blood Vial"));
            Assert.Equal("label labelCurNum: x2", Count(screens[3], "Wolf Skin"));
            // Selling one wolf skin of 3 raises the starting 1000 gold to 1080.
            Assert.Contains("label labelGold: 1080", screens[3]);
            Assert.Contains("label labelCapacityBefore: 6", screens[4]);
            Assert.Equal("label labelCurNum: x3", Count(screens[4], "Fox Skin"));
        }
    }

    // The townsfolk wander around the village square and run from the shots: the player rides after them and
    // fires until one falls. Then police come from the edge of the village and shoot at the player.
    [Fact]
    public void KillingATownsmanBringsThePolice()
    {
        // 200 bullets and a maximum of 200 keep 30 bursts of 4 seconds from running dry.
        using (GameProcess game = PlayedOnce("PistolBullet\t30\n", "PistolBullet\t200\n", "PistolBulletMax\t60\n", "PistolBulletMax\t200\n"))
        {
            string[] chase = { "press buttonShoot", "wait 4", "release buttonShoot",
                "press uiJoystick", "drag uiJoystick 0 200", "wait 1", "release uiJoystick" };
            string screen = Play(game, new[] { "click buttonHorse", "wait 3" }
                .Concat(Enumerable.Repeat(chase, 30).SelectMany(c => c)).Concat(new[] { "wait 20", "screen" }).ToArray());
            Assert.Contains("label labelBlood: ", screen);
            // Any blood below full passes.
            Assert.DoesNotContain("label labelBlood: 100/100", screen);
        }
    }

    // The townsfolk wander around the player on the village square. One shot sends them all running, so of a burst
    // fired after it (the aim takes the nearest in front) some shots find no one; without the fright every one hits.
    [Fact]
    public void GunfireScaresTheTownsfolkAway()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            // The 10-second wait lets the townsfolk gather; the single shot scares them, and 6
            // seconds later the burst is fired.
            Play(game, "wait 10", "click buttonShoot", "wait 6", "press buttonShoot", "wait 4", "release buttonShoot");
            // Shots that hit and shots fired, as saved in the JSON.
            Match hits = Regex.Match(game.Saved(), "\"HitNum\":(\\d+),\"HitSumNum\":(\\d+)");
            Assert.True(int.Parse(hits.Groups[1].Value) < int.Parse(hits.Groups[2].Value), hits.Value);
        }
    }

    // The bar's waiter walks his round: to a point of his line, waits there, then on to the next. Played in this
    // process, the save's values set as a save in the bar after the tutorial would read, to see him.
    [Fact]
    public void TheBarsWaiterWalksHisRound()
    {
        World.Start();
        GameDataSave.HasPlayedTutorial = GameDataSave.TutorialStoreFinshed = GameDataSave.TutorialMapFinshed = GameDataSave.TutorialHasRideHorse = true;
        GameDataSave.CurrentSceneID = (int)GameScenes.Bar;
        try
        {
            // This start enters with the bar scene and finished tutorial set just above.
            World.Start();
            foreach (string command in Enter) Program.Execute(command);
            // Single throws unless exactly one NPC is in the Waiter state.
            MissionPerson waiter = (MissionPerson)MissionCtrl.GetInstance().nonTaskPerNpcPlayers
                .Single(npc => ((MissionPerson)npc.m_player).GetFSM().GetCurrentState().GetType().Name == "Waiter").m_player;
            UnityEngine.Vector3 start = waiter.m_dPlayer.transform.position;
            Program.Execute("wait 20");
            // Past point 0 means he has left his first point.
            Assert.True(waiter.curIndex > 0, "at point " + waiter.curIndex);
            Assert.True(UnityEngine.Vector3.Distance(start, waiter.m_dPlayer.transform.position) > 10, start + " -> " + waiter.m_dPlayer.transform.position);
        }
        finally
        {
            // The game returns to the main menu and the save values are cleared, so later tests in
            // this process start from the menu with no tutorial done.
            foreach (string command in new[] { "click buttonPause", "click UI_Pause/buttonMainMenu", "wait 10" }) Program.Execute(command);
            GameDataSave.HasPlayedTutorial = GameDataSave.TutorialStoreFinshed = GameDataSave.TutorialMapFinshed = GameDataSave.TutorialHasRideHorse = false;
            GameDataSave.CurrentSceneID = -1;
        }
    }

    [Fact]
    public void DyingAndRestingWakesInTheBarWithTenBlood()
    {
        using (GameProcess game = InCanyon(-37.5f, 30, "\"current_blood\":100", "\"current_blood\":20"))
        {
            // Starting from 20 blood, the wolves kill the player within 20 seconds.
            string[] screens = Play(game, "wait 20", "screen", "click buttonRest", "wait 15", "screen").Split("scene: ");
            Assert.Contains("button UI_DiedRecover/buttonRest", screens[1]);
            Assert.Contains("label labelBlood: 0/100", screens[1]);
            // After the split each screen starts with its scene name.
            Assert.StartsWith("bar", screens[2]);
            Assert.Contains("label labelBlood: 10/100", screens[2]);
            Assert.DoesNotContain("UI_DiedRecover", screens[2]);
        }
    }

    [Fact]
    public void DyingAndContinuingCostsItsPriceAndTheAdButtonShowsNoAd()
    {
        using (GameProcess game = InCanyon(-37.5f, 30, "\"current_blood\":100", "\"current_blood\":20"))
        {
            // The ad button leaves the death window open; screen 1 shows it still there.
            string[] screens = Play(game, "wait 20", "click btUnityAds", "wait 2", "screen",
                "click buttonContinue", "wait 1", "screen").Split("scene: ");
            Assert.Contains("button UI_DiedRecover/buttonContinue", screens[1]);
            Assert.Contains("label labelBlood: 0/100", screens[1]);
            Assert.StartsWith("Canyon", screens[2]);
            Assert.DoesNotContain("UI_DiedRecover", screens[2]);
            Assert.Contains("label labelBlood: 100/100", screens[2]);
            Assert.Contains("label labelGem: 10", screens[2]);
            // Continuing costs 5 gold of the starting 1000.
            Assert.Contains("label labelGold: 995", screens[2]);
        }
    }
}
