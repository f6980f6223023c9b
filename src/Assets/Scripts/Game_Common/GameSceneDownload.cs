/*
 * Fetches the asset bundle that holds downloadable scenes and keeps it in static fields shared by
 * every instance. Start asks NeedDownloadScene about Mine and, if a download is needed, runs
 * LoadSceneAsy. That coroutine either goes through Unity's versioned cache from a remote base or
 * reads the bundle from a path inside the application. The pending WWW request is kept in wwwCEs
 * under the bundle file name, and the progress, finished and cancel methods all look it up by that
 * key, so at most one request for the bundle is held.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class GameSceneDownload : MonoBehaviour
{
    private static GameSceneDownload instance = null;

    private static bool DownloadFromServer = true;
    private static Dictionary<string, WWW> wwwCEs = new Dictionary<string, WWW>();
    private static AssetBundle assetbundleScene = null;
    private static string scenesName = "scenes.unity3d";
    private static int SceneVersion = 1;

    public static bool LoadSceneFinish = false;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        if (NeedDownloadScene(GameScenes.Mine))
        {
            LoadScene();
        }
    }

    public static GameSceneDownload GetInstance()
    {
        return instance;
    }

    public void LoadScene()
    {
        StartCoroutine("LoadSceneAsy");
    }

    IEnumerator LoadSceneAsy()
    {
        // LoadSceneFinish is set true at the end whether or not the request failed, so it marks
        // that the attempt ended, not that assetbundleScene is usable.
        LoadSceneFinish = false;

        if (DownloadFromServer)
        {
            // Reuses an existing request instead of adding a second entry under the same key,
            // which Dictionary.Add would reject.
            if (!wwwCEs.ContainsKey(scenesName))
            {
                wwwCEs.Add(scenesName, WWW.LoadFromCacheOrDownload(AssetbundleSceneURL + scenesName, SceneVersion));
            }

            yield return wwwCEs[scenesName];

            // On error the request is disposed and removed, so a later call starts a fresh
            // download. On success the version is saved, so the version check in NeedDownloadScene
            // passes next time.
            if (wwwCEs[scenesName].error != null)
            {
                Debug.LogWarning(wwwCEs[scenesName].error);
                wwwCEs[scenesName].Dispose();
                wwwCEs.Remove(scenesName);
            }
            else
            {
                assetbundleScene = wwwCEs[scenesName].assetBundle;
                GameDataSave.SaveAssetBundleSceneVersion(SceneVersion);
            }
        }
        else if (assetbundleScene == null)
        {
            // The local path does nothing once a bundle is held, and it polls isDone every frame
            // instead of yielding on the request.
            if (!wwwCEs.ContainsKey(scenesName))
            {
                wwwCEs.Add(scenesName, new WWW(AssetbundleSceneURL + scenesName));
            }

            while (true)
            {
                if (wwwCEs[scenesName].isDone)
                {
                    assetbundleScene = wwwCEs[scenesName].assetBundle;
                    break;
                }

                yield return null;
            }
        }

        LoadSceneFinish = true;
    }

    public static float GetDownloadingProgress()
    {
        if (wwwCEs.ContainsKey(scenesName) && wwwCEs[scenesName].error == null)
        {
            return wwwCEs[scenesName].progress;
        }

        return 0f;
    }

    public static bool GetDownloadingFinished()
    {
        return wwwCEs.ContainsKey(scenesName) && wwwCEs[scenesName].error == null && wwwCEs[scenesName].isDone;
    }

    public void CancelDownloading()
    {
        if (wwwCEs.ContainsKey(scenesName))
        {
            wwwCEs[scenesName].Dispose();
            wwwCEs.Remove(scenesName);
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Returns true only when AMenu.off_ctr is set and the scene is Forest, Mine or ForMinYUI. If
    /// the saved version differs from SceneVersion (say a saved 0 against 1), the whole cache is
    /// cleared and true is returned. Otherwise a download is needed only when no finished request
    /// exists and the cache lacks SceneVersion of the bundle URL.
    /// </summary>
    public static bool NeedDownloadScene(GameScenes scene)
    {
        if (AMenu.off_ctr)
        {
            if (scene == GameScenes.Forest || scene == GameScenes.Mine || scene == GameScenes.ForMinYUI)
            {
                string scenesURL = AssetbundleSceneURL + scenesName;
                
                if (SceneVersion != GameDataSave.AssetBundleSceneVersion)
                {
                    Caching.CleanCache();

                    return true;
                }
                else
                {
                    bool isAlreadyLoaded = false;

                    if (wwwCEs.ContainsKey(scenesName) && wwwCEs[scenesName].isDone)
                    {
                        isAlreadyLoaded = true;
                    }
                    
                    return !isAlreadyLoaded && !Caching.IsVersionCached(scenesURL, SceneVersion);
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

    }

    public static bool FileExist(string fileFullName)
    {
        return File.Exists(fileFullName);
    }

    /// <summary>
    /// Clears only the Hidden flag, keeping the other attributes, before deleting. A missing file
    /// is ignored.
    /// </summary>
    public static void DeleteFile(string fileFullName)
    {
        if (FileExist(fileFullName))
        {
            FileAttributes attr = File.GetAttributes(fileFullName);
            if (((long)attr & (long)FileAttributes.Hidden) == (long)FileAttributes.Hidden)
            {
                attr &= ~FileAttributes.Hidden;
                File.SetAttributes(fileFullName, attr);
            }

            File.Delete(fileFullName);
        }
    }
    
    /// <summary>
    /// DownloadFromServer is private and never reassigned in this class, so the remote base is
    /// returned. The other branches point into the packaged assets through a jar URL on Android,
    /// and into a folder under dataPath on other platforms.
    /// </summary>
    public static string AssetbundleSceneURL
    {
        get
        {
            if (DownloadFromServer)
            {
                return "http://cdn.example/scenes/001/";
            }
            else
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    return "jar:file://" + Application.dataPath + "!/assets/assetbundles/ServerDownload/";
                }
                else
                {
                    return "file://" + Application.dataPath + "/ServerDownload/";
                }
            }
        }
    }
}
