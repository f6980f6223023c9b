using System.IO;
using Xunit;

public class DownloadTests
{
    [Fact]
    public void AScenesBundleIsFetchedFromTheDownloadFolderAndAMissingOneShowsTheNoConnectionHint()
    {
        using (GameProcess game = new GameProcess())
        {
            game.Save("HasPlayedTutorial", 1, "CurrentSceneID", (int)GameScenes.Forest);
            // This folder is never written, so the scenes' bundle is missing when Start is pressed
            // for the saved Forest, and the download window's button shows the no-connection hint.
            game.DownloadFolder = Path.Combine(game.SaveFolder, "no-downloads");
            string screen = game.Run("wait 10", "click UI_SevenDaily/buttonClose", "click buttonStart", "wait 1",
                "click UI_Downloading/buttonDownload", "wait 2", "screen", "quit");
            Assert.Contains("window UI_Downloading", screen);
            Assert.Contains("No Internet Connection!", screen);

            // With no folder set, DownloadScenes and Run both fall back to the save folder's
            // downloads folder, so the next run finds the bundle written there.
            game.DownloadFolder = null;
            game.DownloadScenes();
            screen = game.Run("wait 10", "click UI_SevenDaily/buttonClose", "click buttonStart", "wait 15", "screen", "quit");
            Assert.Contains("scene: Forest", screen);
            Assert.DoesNotContain("window UI_Downloading", screen);
        }
    }
}
