// Runs the game as a player does: the host program in its own process, commands on standard input,
// with its own save folder (and download folder), and returns what it printed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;

public sealed class GameProcess : IDisposable
{
    // From the main menu into the saved scene, closing the VIP window of the day's first entry.
    public static readonly string[] Enter = { "wait 2", "click buttonStart", "wait 15", "click UI_VipWindow/buttonBack", "wait 1" };

    /// <summary>
    /// A new folder per instance, so tests running side by side never share a save.
    /// </summary>
    public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    public string DownloadFolder;

    // A save from an earlier play: whole-number values of the game's PlayerPrefs (key, value, key, value...).
    public void Save(params object[] keysAndValues)
    {
        Directory.CreateDirectory(SaveFolder);
        string text = "";
        // Each pair becomes a tab-separated "i" line, e.g. Save("Gold", 40) writes
        // "i\tGold\t40\n". An odd count throws at i + 1, and the whole file is replaced.
        for (int i = 0; i < keysAndValues.Length; i += 2) text += "i\t" + keysAndValues[i] + "\t" + keysAndValues[i + 1] + "\n";
        File.WriteAllText(SaveFile, text);
    }

    string SaveFile { get { return Path.Combine(SaveFolder, "playerprefs.txt"); } }

    // The scenes' asset bundle in the download folder: the downloaded scenes (Forest, Mine, Cemetery) can be entered.
    public void DownloadScenes()
    {
        // This must stay the same default as Run's GAME_DOWNLOAD_DIR.
        string folder = DownloadFolder ?? Path.Combine(SaveFolder, "downloads");
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, "scenes.unity3d"), new byte[1000]);
    }

    // The save as the game wrote it.
    public string Saved()
    {
        return File.ReadAllText(SaveFile);
    }

    // The save changed by hand between two runs.
    public void Resave(Func<string, string> edit)
    {
        File.WriteAllText(SaveFile, edit(Saved()));
    }

    // A save of a game whose tutorial is done, played into the village once.
    public static GameProcess PlayedOnce()
    {
        GameProcess game = AfterTutorial();
        // One run into the village makes the game write its full save, which callers then edit by
        // hand.
        game.Run(Enter.Concat(new[] { "quit" }).ToArray());
        return game;
    }

    // Where the player stands in a printed screen: its last "player: scene (x, y, z)" line.
    public static string PlayerLine(string screen)
    {
        // This throws when the screen has no player line.
        return screen.Split('\n').Last(line => line.StartsWith("player: ", StringComparison.Ordinal));
    }

    // A save whose tutorial is done, with more whole-number values (key, value...).
    public static GameProcess AfterTutorial(params object[] more)
    {
        GameProcess game = new GameProcess();
        // The four tutorial flags are set first; any extra pairs follow them in the file.
        List<object> save = new List<object> { "HasPlayedTutorial", 1, "TutorialStoreFinshed", 1, "TutorialMapFinshed", 1, "TutorialHasRideHorse", 1 };
        save.AddRange(more);
        game.Save(save.ToArray());
        return game;
    }

    public string Run(params string[] commands)
    {
        string host = Path.Combine(AppContext.BaseDirectory, "host.dll");
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "exec \"" + host + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        start.Environment["GAME_SAVE_DIR"] = SaveFolder;
        // A fixed seed makes random choices, such as today's daily quests, the same on every run.
        start.Environment["GAME_RANDOM_SEED"] = "1";
        start.Environment["GAME_DOWNLOAD_DIR"] = DownloadFolder ?? Path.Combine(SaveFolder, "downloads");
        using (Process process = Process.Start(start))
        {
            // Standard error is read and dropped so that a full error pipe cannot stall the host
            // while standard output is read.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            // All commands are sent at once and input is closed. The host runs them in order, and
            // the caller's final "quit" ends it.
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            // Standard output is read to its end before WaitForExit, so a full output pipe cannot
            // block the exit.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    public void Dispose()
    {
        // This also removes the default download folder, which lies inside SaveFolder.
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
    }
}
