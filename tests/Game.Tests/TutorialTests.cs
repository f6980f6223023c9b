using System.Collections.Generic;
using System.IO;
using Xunit;

public class TutorialTests
{
    // A new player's first play, step by step as the hints ask, then the next start.
    [Fact]
    public void ANewPlayerPlaysTheTutorialToThePlayingScreenAndTheNextStartKeepsTheSave()
    {
        using (GameProcess game = new GameProcess())
        {
            List<string> play = new List<string> { "wait 3", "click buttonStart", "wait 15", "screen",
                // walk to the marker; the bandit comes out
                "press uiJoystick", "drag uiJoystick -112 100", "wait 12", "release uiJoystick", "wait 1" };
            // shoot him until the pistol's ammo is gone
            for (int round = 0; round < 5; round++)
            {
                // Five rounds of six shots, each followed by a reload: 30 shots in all before the
                // store hint is expected.
                for (int shot = 0; shot < 6; shot++) play.AddRange(new[] { "click buttonShoot", "wait 0.7" });
                play.AddRange(new[] { "click buttonBulletsReload", "wait 1.5" });
            }
            // The long leftward drag scrolls the weapon list to its end, where the shotgun is
            // bought.
            play.AddRange(new[] { "screen",
                // the store gives the shotgun at the end of the weapon list
                "click buttonStore", "wait 2", "click buttonGun", "wait 1",
                "drag UI_Shop/uiEquipmentList/uiScrollView -2200 0", "wait 1",
                "click buttonBuy", "wait 1", "click buttonEquip", "wait 1", "click uiBackMoneyBlood/buttonBack", "wait 2",
                // walk up to him, shoot, pick up what he drops
                "press uiJoystick", "drag uiJoystick 0 200", "wait 1", "release uiJoystick", "wait 0.5",
                "click buttonShoot", "wait 3",
                "press uiJoystick", "drag uiJoystick 0 200", "wait 1.2", "release uiJoystick", "wait 1", "screen",
                // drink the blood vial from the map, call the horse and ride to the town
                "click buttonMiniMapPack", "wait 1.5", "click buttonUse", "wait 1", "click uiBackMoneyBlood/buttonBack", "wait 1.5",
                "click buttonHorse", "wait 3", "press uiJoystick", "drag uiJoystick 0 -200", "wait 1", "release uiJoystick",
                "wait 12", "screen", "quit" });
            // Splitting on "scene: " leaves whatever comes before the first dump at index 0, so
            // indexes 1 to 4 follow the four "screen" commands in order.
            string[] screens = game.Run(play.ToArray()).Split("scene: ");

            Assert.Contains("label labelWords: 拖动摇杆走到目的地", screens[1]);
            Assert.Contains("label labelWords: 子弹用完了, 点击商店", screens[2]);
            Assert.Contains("button UI_PlayingUI/buttonStore", screens[2]);
            Assert.Contains("label labelWords: 拿到了血瓶, 点击地图", screens[3]);
            Assert.Contains("button uiMiniMapCtrl/buttonMiniMapPack", screens[3]);
            Assert.Contains("button UI_PlayingUI/buttonPause", screens[4]);
            Assert.Contains("window UI_SevenDaily", screens[4]);
            // The pause button and daily window with no tutorial window mean the tutorial has
            // ended on the playing screen.
            Assert.DoesNotContain("window uiTutorial", screens[4]);

            // A second run on the same game is the next start, which must skip the tutorial.
            string menu = game.Run("wait 3", "screen", "quit");
            Assert.Contains("button UI_MainMenu/buttonStart", menu);
            Assert.DoesNotContain("window uiTutorial", menu);
            Assert.Contains("i\tHasPlayedTutorial\t1", game.Saved());
        }
    }
}
