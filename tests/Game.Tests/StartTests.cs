/*
 * Starts the game, waits, then checks that the screen dump shows the main menu with its start
 * button and no loading window.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void TheFirstSceneLoadsTheTablesAndShowsTheMainMenu()
    {
        using (GameProcess game = new GameProcess())
        {
            string screen = game.Run("wait 10", "screen", "quit");
            Assert.Contains("window UI_MainMenu", screen);
            Assert.Contains("button UI_MainMenu/buttonStart", screen);
            // The menu alone could appear while loading is still showing, so this checks that
            // loading finished within the wait.
            Assert.DoesNotContain("window uiLoading", screen);
        }
    }
}
