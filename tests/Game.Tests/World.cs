// Starts the game's first scene in this test process, as the host does, with a save folder of its own.
using System.IO;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
    static bool s_registered;

    public static void Start()
    {
        // Registration and the save folder are set once per process; later starts only reset.
        if (!s_registered)
        {
            s_registered = true;
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            // A fresh folder per run keeps saves from other runs out.
            Runtime.SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-world-" + System.Guid.NewGuid().ToString("N"));
            Scenes.Register();
        }
        // Resetting keeps the save folder, so a second start sees the first one's save.
        Runtime.Reset();
        Runtime.LoadScene("Start");
        Runtime.Run(10);
    }
}
