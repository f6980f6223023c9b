/*
 * Loads the scene that GameSceneCtrl reports as current, starting from a transitional scene. Start
 * frees unused assets and forces a garbage collection, then starts the coroutine. For Forest, Mine
 * and Cemetery, the coroutine first asks GameSceneDownload to fetch the scene and waits until it
 * reports finished before loading it asynchronously.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadNextScene : MonoBehaviour
{
    private void Start()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // The coroutine is started by name, so this string must match the method name exactly.
        base.StartCoroutine("LoadingNextScene");
    }

    public IEnumerator LoadingNextScene()
    {
        yield return null;
        // A scene with no case here loads nothing, so the current scene stays.
        switch (GameSceneCtrl.GetCurrentScene())
        {
            case GameScenes.Forest:
                GameSceneDownload.GetInstance().LoadScene();
                // Polls once per frame with no timeout; until LoadSceneFinish turns true, no scene
                // load is requested.
                while (!GameSceneDownload.LoadSceneFinish)
                {
                    yield return null;
                }
                Application.LoadLevelAsync("Forest");
                break;
            case GameScenes.Mine:
                GameSceneDownload.GetInstance().LoadScene();
                while (!GameSceneDownload.LoadSceneFinish)
                {
                    yield return null;
                }
                Application.LoadLevelAsync("Mine");
                break;
            case GameScenes.ForMinYUI:
                Application.LoadLevelAsync("ForMinYUI");
                break;
            case GameScenes.NoviceVillage:
                Application.LoadLevelAsync("NoviceVillage");
                break;
            case GameScenes.Bar:
                // Scene names are literal strings that must match the scene names in the build,
                // including the lowercase bar and cell.
                Application.LoadLevelAsync("bar");
                break;
            case GameScenes.Canyon:
                Application.LoadLevelAsync("Canyon");
                break;
            case GameScenes.Cell:
                Application.LoadLevelAsync("cell");
                break;
            case GameScenes.Cemetery:
                GameSceneDownload.GetInstance().LoadScene();
                while (!GameSceneDownload.LoadSceneFinish)
                {
                    yield return null;
                }
                Application.LoadLevelAsync("Cemetery");
                break;
        }
    }
}
