// The host: does Unity's part. Loads the first scene, then runs one command a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

public static class Program
{
    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
        if (!string.IsNullOrEmpty(save)) Runtime.SaveFolder = save;
        string download = Environment.GetEnvironmentVariable("GAME_DOWNLOAD_DIR");
        if (!string.IsNullOrEmpty(download)) Runtime.DownloadFolder = download;
        string seed = Environment.GetEnvironmentVariable("GAME_RANDOM_SEED");
        if (!string.IsNullOrEmpty(seed)) UnityEngine.Random.seed = int.Parse(seed, CultureInfo.InvariantCulture);

        Scenes.Register();
        Runtime.LoadScene("Start");
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line)) { }
        // As on the phone: the game goes to the background (paused) before it is closed.
        Runtime.Pause(true);
        Runtime.Quit();
    }

    // Runs one command, then one frame. False when the game ends (quit, or the game called Application.Quit).
    public static bool Execute(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string command = words[0].ToLowerInvariant();
        string rest = string.Join(" ", words, 1, words.Length - 1);
        switch (command)
        {
            case "quit":
                return false;
            case "click":
                Notify(rest, "OnClick", null);
                Runtime.PressKey(KeyCode.Mouse0); // a tap: the screen is touched this frame too
                break;
            case "press":
                Notify(rest, "OnPress", true);
                break;
            case "release":
                Notify(rest, "OnPress", false);
                break;
            case "drag":
                float dx = 0, dy = 0;
                if (words.Length < 4 || !Number(words[words.Length - 2], out dx) || !Number(words[words.Length - 1], out dy))
                    Console.WriteLine("usage: drag NAME DX DY");
                else
                    Notify(string.Join(" ", words, 1, words.Length - 3), "OnDrag", new Vector2(dx, dy));
                break;
            case "key":
                if (rest.ToLowerInvariant() == "escape") Runtime.PressKey(KeyCode.Escape);
                else Console.WriteLine("unknown key: " + rest);
                break;
            case "wait":
                float seconds;
                if (Number(rest, out seconds)) Runtime.Run(seconds);
                else Console.WriteLine("usage: wait SECONDS");
                break;
            case "screen":
                Console.Write(Screen());
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
        Runtime.Step();
        return !Runtime.QuitRequested;
    }

    static bool Number(string text, out float value)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    // A touch on an object, as NGUI's camera sends it.
    static void Notify(string name, string message, object arg)
    {
        GameObject go = Runtime.Find(name);
        if (go == null) Console.WriteLine("no active object: " + name);
        else UICamera.Notify(go, message, arg);
    }

    // What the player would see: the scene, each active window with its labels, sprites and enabled buttons
    // (a button by its path from the window, which `click` takes), and where the player stands.
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        screen.AppendLine("scene: " + Runtime.CurrentScene);

        List<GameObject> windows = new List<GameObject>();
        foreach (GameObject root in Runtime.RootObjects())
        {
            if (root.active) FindWindows(root.transform, windows);
        }
        UI_Manage ui = UI_Manage.GetInstance();
        if (ui != null && ui.uiCommon != null)
        {
            Transform common = ui.uiCommon.transform;
            for (int i = 0; i < common.childCount; i++)
            {
                GameObject widget = common.GetChild(i).gameObject;
                if (widget.active && !windows.Contains(widget)) windows.Add(widget);
            }
        }
        foreach (GameObject window in windows)
        {
            StringBuilder lines = new StringBuilder();
            Widgets(window.transform, window.name, windows, lines);
            if (lines.Length > 0) screen.Append("window " + window.name + "\n" + lines);
        }

        // What the camera sees that a tap can hit: the game's main camera, or a camera of higher depth drawing on the
        // screen over it (a mini game's); each collider whose middle is on the screen and is what a tap's ray there hits
        // first, by its parent's and its own name, with its position in pixels.
        GameCtrl game = GameCtrl.GetInstance();
        Camera camera = game != null && game.cameraCtrl != null ? game.cameraCtrl.MainCamera : null;
        foreach (GameObject root in Runtime.RootObjects())
            foreach (Camera c in root.GetComponentsInChildren<Camera>())
                if (camera != null && c.enabled && c.targetTexture == null && c.depth > camera.depth) camera = c;
        if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy)
            foreach (GameObject root in Runtime.RootObjects())
                foreach (Collider c in root.GetComponentsInChildren<Collider>())
                {
                    Vector3 p = camera.WorldToScreenPoint(c.bounds.center);
                    RaycastHit hit;
                    if (p.z > 0f && p.x >= 0f && p.x <= UnityEngine.Screen.width && p.y >= 0f && p.y <= UnityEngine.Screen.height
                        && Physics.Raycast(camera.ScreenPointToRay(p), out hit) && hit.collider == c)
                        screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "target {0}/{1}: ({2:0}, {3:0})",
                            c.transform.parent.name, c.name, p.x, p.y));
                }
        if (game != null && game.myPlayer != null)
        {
            Vector3 p = game.myPlayer.transform.position;
            screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "player: {0} ({1:0.0}, {2:0.0}, {3:0.0})",
                Runtime.CurrentScene, p.x, p.y, p.z));
        }
        return screen.ToString();
    }

    static void FindWindows(Transform t, List<GameObject> windows)
    {
        foreach (MonoBehaviour behaviour in t.GetComponents<MonoBehaviour>())
        {
            if (behaviour is UIBase)
            {
                windows.Add(t.gameObject);
                break;
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.active) FindWindows(t.GetChild(i), windows);
        }
    }

    // The window's own widgets; a window inside it is listed on its own.
    static void Widgets(Transform t, string path, List<GameObject> windows, StringBuilder lines)
    {
        UILabel label = t.GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(label.text))
            lines.AppendLine("  label " + t.name + ": " + label.text.Replace("\n", "\\n"));
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
            lines.AppendLine("  sprite " + t.name + ": " + sprite.spriteName
                + (sprite.fillAmount < 1f ? string.Format(CultureInfo.InvariantCulture, " (filled {0:0.00})", sprite.fillAmount) : ""));
        UIButton button = t.GetComponent<UIButton>();
        UITweener pulse = t.GetComponent<TweenScale>();
        if (button != null && button.isEnabled)
            lines.AppendLine("  button " + path + (pulse != null && pulse.enabled && pulse.style != UITweener.Style.Once ? " (pulsing)" : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.active && !windows.Contains(child.gameObject))
                Widgets(child, path + "/" + child.name, windows, lines);
        }
    }
}
