// The scene table: stands in for the game's Unity scene files. Each scene is its root objects, one line each.
using UnityEngine;
using UnityEngine.StandIn;

public static class Scenes
{
    public static void Register()
    {
        // The first scene. GameSystemSetting wakes first: it loads the data tables the others read.
        Runtime.RegisterScene("Start", () =>
        {
            Root<GameSystemSetting>();
            Root<AndroidUnityInteract>();
            Root<BillingManager>();
            Root<GameSceneDownload>();
            Root<GameSceneCtrl>();
        });

        // Between two scenes (GameSceneCtrl.LoadingScene). LoadNextScene downloads Forest/Mine/Cemetery through
        // GameSceneDownload.GetInstance(), and the first scene's one is gone by then. No GameSceneCtrl here: its
        // Awake would build the menu or the gameplay objects in this scene.
        Runtime.RegisterScene("Empty", () =>
        {
            Root<GameSceneDownload>();
            Root<LoadNextScene>();
        });

        // The game scenes, named as LoadNextScene loads them. GameSceneDownload: UI_Downloading's download
        // button needs GameSceneDownload.GetInstance() in these scenes too.
        foreach (string name in new[] { "NoviceVillage", "bar", "Canyon", "cell", "Cemetery", "Forest", "Mine", "ForMinYUI" })
        {
            Runtime.RegisterScene(name, () =>
            {
                Root<GameSceneDownload>();
                Root<GameSceneCtrl>();
            });
        }
    }

    // A root object named after its component.
    static T Root<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
