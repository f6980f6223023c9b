/*
 * Drives the game through GameProcess command scripts and checks the printed screens for scene,
 * window, label and player lines. The last two tests call scene routing and message dispatch
 * directly. Each GameProcess is disposed by using, after its script ends with quit.
 */
using System;
using System.Linq;
using Xunit;

public class SceneTests
{
    [Fact]
    public void StartEntersTheSavedSceneWithThePlayerAndThePlayingScreen()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            string screen = game.Run("wait 2", "click buttonStart", "wait 15", "screen", "quit");
            Assert.Contains("scene: NoviceVillage", screen);
            Assert.Contains("window UI_PlayingUI", screen);
            Assert.Contains("labelGold: 1000", screen);
            Assert.Contains("labelGem: 10", screen);
            Assert.Contains("labelBlood: 100/100", screen);
            Assert.Contains("labelCurBullets: 6", screen);
            Assert.Contains("player: NoviceVillage", screen);
            Assert.DoesNotContain("window uiLoading", screen);
        }
    }

    [Fact]
    public void WalkingThroughTheBarDoorTravelsThereAndTheNextStartComesBack()
    {
        using (GameProcess game = GameProcess.AfterTutorial())
        {
            // Splitting on "scene: " puts each screen dump in its own element, with element 0
            // holding the output before the first dump, so the first screen is screens[1].
            string[] screens = game.Run("wait 2", "click buttonStart", "wait 15", "click UI_VipWindow/buttonBack",
                "press uiJoystick", "drag uiJoystick 0 200", "wait 3", "release uiJoystick", "wait 1", "screen",
                "click buttonFollow", "wait 15", "screen", "quit").Split("scene: ");
            Assert.Contains("button UI_PlayingUI/uiFollow/buttonFollow", screens[1]);
            Assert.StartsWith("bar", screens[2]);
            string inBar = GameProcess.PlayerLine(screens[2]);
            Assert.StartsWith("player: bar", inBar);

            // A second run on the same process starts from what the first one saved. The player
            // line must match the one read in the bar, and the pause menu's main-menu button must
            // leave the playing screen.
            screens = game.Run("wait 2", "click buttonStart", "wait 15", "screen",
                "click buttonPause", "wait 1", "click UI_Pause/buttonMainMenu", "wait 10", "screen", "quit").Split("scene: ");
            Assert.Equal(inBar, GameProcess.PlayerLine(screens[1]));
            Assert.Contains("window UI_MainMenu", screens[2]);
            Assert.DoesNotContain("window UI_PlayingUI", screens[2]);
        }
    }

    [Fact]
    public void TheRoadsBetweenScenesAndTheDoorAPlayerComesInBy()
    {
        // GetNextScene takes the current and the target scene and returns the scene to pass
        // through: Bar to Mine goes by NoviceVillage, and Cell to Cemetery by Canyon.
        Assert.Equal(GameScenes.NoviceVillage, GameSceneCtrl.GetNextScene(GameScenes.Bar, GameScenes.Mine));
        Assert.Equal(GameScenes.Forest, GameSceneCtrl.GetNextScene(GameScenes.Canyon, GameScenes.Mine));
        Assert.Equal(GameScenes.Canyon, GameSceneCtrl.GetNextScene(GameScenes.Cell, GameScenes.Cemetery));
        Assert.Equal(GameScenes.NoviceVillage, GameSceneCtrl.GetLegalTransition(GameScenes.NoviceVillage, GameScenes.Bar));
        Assert.Equal(GameScenes.Bar, GameSceneCtrl.GetLegalTransition(GameScenes.Bar, GameScenes.NoviceVillage));
        // An ID of -1 falls back to NoviceVillage.
        Assert.Equal(GameScenes.NoviceVillage, GameSceneCtrl.GetSceneFromID(-1));
    }

    [Fact]
    public void AMessageReachesTheStateOfTheEntityItIsSentTo()
    {
        MissionEntity mission = new MissionEntity(null);
        MissionEntity other = new MissionEntity(null);
        // The arguments are sender, receiver and message type, so only the receiver's state
        // machine should reach Idle.
        MessageDispatcher.Instance.DispatchMsg(other.ID(), mission.ID(), FSMMessageType.Mission_Idle);
        Assert.Equal("Idle", mission.GetFSM().GetCurrentState().GetType().Name);
        Assert.NotEqual("Idle", other.GetFSM().GetCurrentState().GetType().Name);
    }
}
