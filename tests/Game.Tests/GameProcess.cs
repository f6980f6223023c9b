// Runs the game as a player does: the host program in its own process, commands on standard input,
// with its own save folder (and download folder), and returns what it printed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

public sealed class GameProcess : IDisposable
{
    public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    public string DownloadFolder;

    // A save from an earlier play: whole-number values of the game's PlayerPrefs (key, value, key, value...).
    public void Save(params object[] keysAndValues)
    {
        Directory.CreateDirectory(SaveFolder);
        string text = "";
        for (int i = 0; i < keysAndValues.Length; i += 2) text += "i\t" + keysAndValues[i] + "\t" + keysAndValues[i + 1] + "\n";
        File.WriteAllText(Path.Combine(SaveFolder, "playerprefs.txt"), text);
    }

    // A save whose tutorial is done, with more whole-number values (key, value...).
    public static GameProcess AfterTutorial(params object[] more)
    {
        GameProcess game = new GameProcess();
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
        start.Environment["GAME_RANDOM_SEED"] = "1";
        start.Environment["GAME_DOWNLOAD_DIR"] = DownloadFolder ?? Path.Combine(SaveFolder, "downloads");
        using (Process process = Process.Start(start))
        {
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    public void Dispose()
    {
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
    }
}
