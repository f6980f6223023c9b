/*
 * Bundles a target scene, its scene state and the DownloadingCall value of the caller into one
 * parameter.
 */
using UnityEngine;

public class UIDownloadPara
{
    public GameScenes gameScenes;
    public SceneState sceneState;
    public DownloadingCall whichCallMe;

    public UIDownloadPara(GameScenes _gameScenes, SceneState _sceneState, DownloadingCall _whichCallMe)
    {
        gameScenes = _gameScenes;
        sceneState = _sceneState;
        whichCallMe = _whichCallMe;
    }
}
