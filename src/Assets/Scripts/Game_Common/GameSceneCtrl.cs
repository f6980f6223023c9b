/*
 * Tracks which scene is loaded and whether it is a UI or fighting scene, and routes moves between
 * the seven map scenes. LoadingScene records the previous and new scene in static fields and
 * starts an asynchronous load of the Empty scene. Awake on each new GameSceneCtrl then reads that
 * static state and instantiates the matching controller prefab. Two lookup tables describe the
 * same map of links: GetNextScene gives the next hop from one scene toward another, and
 * GetLegalTransition gives the scene a route enters its destination from. Helper methods convert
 * string names and integer IDs to GameScenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSceneCtrl : MonoBehaviour
{
    /// <summary>
    /// These are static so the values survive scene loads, and every GameSceneCtrl instance sees
    /// what the last LoadingScene call wrote. lastScene only changes when the scene being left was
    /// a fighting scene, so it holds the most recent fighting scene rather than the most recent
    /// scene.
    /// </summary>
    private static GameScenes lastScene;
    private static SceneState lastSceneState;
    private static GameScenes currentScene;
    private static SceneState currentSceneState;

    //the last fighting scene
    public static GameScenes lastFightingScene = GameScenes.Null;

    /// <summary>
    /// Runs in each newly loaded scene and acts on the state LoadingScene set before the load, so
    /// the prefab matches the requested scene. Any state other than ForUI or ForFighting
    /// instantiates nothing.
    /// </summary>
    void Awake()
    {
        switch (currentSceneState)
        {
            case SceneState.ForUI:
                Instantiate(Resources.Load("Prefabs/UICtrl"));
                // Started by name, so it runs as a coroutine on this component and stops if this
                // object is destroyed.
                StartCoroutine("WaitingToCloseLoading");
                break;
            case SceneState.ForFighting:
                Instantiate(Resources.Load("Prefabs/GameCommonCtrl"));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Drives the loading bar to 1 at the quick speed, then polls its finished flag every 0.1
    /// seconds. Once the bar reports finished, the loading view is hidden, the main menu show
    /// message is sent, and the loop ends. If the bar never finishes, polling goes on for as long
    /// as this object lives.
    /// </summary>
    IEnumerator WaitingToCloseLoading()
    {
        UI_Manage.GetInstance().uiCommon.uiLoading.SetCurrentProgress(LoadingVecolity.quick, 1f);

        while (true)
        {
            if (UI_Manage.GetInstance().uiCommon.uiLoading.GetLoadingFinished())
            {
                UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Loading);
                UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MainMenu_Show, null);
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Records the move to the given scene and state, then loads the Empty scene asynchronously;
    /// the target scene itself is not loaded here. The previous values must be read before
    /// currentScene and currentSceneState are overwritten, which is why the assignments come in
    /// this order.
    /// </summary>
    public static void LoadingScene(GameScenes scene,SceneState state)
    {
        lastSceneState = currentSceneState;

        // Only a fighting scene is remembered as lastScene. Leaving a UI scene keeps the older
        // value, so a trip from fight to UI to fight still compares the two fighting scenes.
        if (lastSceneState == SceneState.ForFighting)
        {
            lastScene = currentScene;
        }

        currentScene = scene;
        currentSceneState = state;

        if (currentSceneState == SceneState.ForFighting)
        {
            // lastFightingScene becomes the scene the route from lastScene enters the new scene
            // from. Example: lastScene Canyon and new scene Mine gives Forest; lastScene Cell and
            // new scene Canyon gives Cell. It is only updated when the new state is ForFighting.
            lastFightingScene = GetLegalTransition(lastScene, currentScene);
        }

        // The load is asynchronous and not awaited, so this method returns before the switch
        // happens. The static fields are already updated when the next Awake runs.
        Application.LoadLevelAsync("Empty");
    }

    public static GameScenes GetCurrentScene()
    {
        return currentScene;
    }

    public static SceneState GetCurrentSceneState()
    {
        return currentSceneState;
    }

    /// <summary>
    /// Matching is case-insensitive because the input is lowercased first, so "Forest" and "FOREST"
    /// both give GameScenes.Forest. Any other name returns GameScenes.Null.
    /// </summary>
    public static GameScenes GetSceneFromString(string sceneName)
    {
        switch (sceneName.ToLower())
        {
            case "novicevillage":
                return GameScenes.NoviceVillage;
            case "bar":
                return GameScenes.Bar;
            case "canyon":
                return GameScenes.Canyon;
            case "cell":
                return GameScenes.Cell;
            case "cemetery":
                return GameScenes.Cemetery;
            case "forest":
                return GameScenes.Forest;
            case "mine":
                return GameScenes.Mine;
            case "forminyui":
                return GameScenes.ForMinYUI;
            default:
                return GameScenes.Null;
        }
    }

    /// <summary>
    /// Negative IDs fall back to NoviceVillage. Any other value is cast straight to the enum with
    /// no range check, so an ID matching no declared member still comes back as that number.
    /// </summary>
    public static GameScenes GetSceneFromID(int sceneID)
    {
        if (sceneID < 0)
        {
            return GameScenes.NoviceVillage;
        }
        
        return (GameScenes)sceneID;
    }

    /// <summary>
    /// Returns the scene to step into next when travelling from curScene toward destScene, one hop
    /// at a time. The links are Bar–NoviceVillage–Canyon, with Cell, Cemetery and Forest off Canyon
    /// and Mine off Forest. Repeated calls walk the route: Bar to Mine gives NoviceVillage, then
    /// Canyon, then Forest, then Mine. Equal scenes return that scene. A curScene or destScene
    /// outside the seven listed scenes, such as ForMinYUI, leaves the result at GameScenes.Null.
    /// </summary>
    public static GameScenes GetNextScene(GameScenes curScene, GameScenes destScene)
    {
        GameScenes nextScene = GameScenes.Null;
        switch (curScene)
        {
            case GameScenes.NoviceVillage:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        nextScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Bar:
                        nextScene = GameScenes.Bar;
                        break;
                    case GameScenes.Canyon:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cell:
                        // Every destination past Canyon (Cell, Cemetery, Forest, Mine) is reached
                        // through Canyon, so each steps there first.
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cemetery:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Forest:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Mine:
                        nextScene = GameScenes.Canyon;
                        break;
                    default:
                        break;
                }
                break;
            case GameScenes.Bar:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        nextScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Bar:
                        nextScene = GameScenes.Bar;
                        break;
                    case GameScenes.Canyon:
                        // Bar links only to NoviceVillage, so every other destination steps there
                        // first.
                        nextScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Cell:
                        nextScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Cemetery:
                        nextScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Forest:
                        nextScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Mine:
                        nextScene = GameScenes.NoviceVillage;
                        break;
                    default:
                        break;
                }
                break;
            case GameScenes.Canyon:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        nextScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Bar:
                        nextScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Canyon:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cell:
                        nextScene = GameScenes.Cell;
                        break;
                    case GameScenes.Cemetery:
                        nextScene = GameScenes.Cemetery;
                        break;
                    case GameScenes.Forest:
                        nextScene = GameScenes.Forest;
                        break;
                    case GameScenes.Mine:
                        // Mine hangs off Forest, so from Canyon the step toward it is Forest, not
                        // Mine.
                        nextScene = GameScenes.Forest;
                        break;
                    default:
                        break;
                }
                break;
            case GameScenes.Cell:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        // Cell's only link is Canyon, so every other destination leaves through
                        // it.
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Bar:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Canyon:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cell:
                        nextScene = GameScenes.Cell;
                        break;
                    case GameScenes.Cemetery:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Forest:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Mine:
                        nextScene = GameScenes.Canyon;
                        break;
                    default:
                        break;
                }
                break;
            case GameScenes.Cemetery:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        // Like Cell, Cemetery links only to Canyon, so all other destinations step
                        // there.
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Bar:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Canyon:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cell:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cemetery:
                        nextScene = GameScenes.Cemetery;
                        break;
                    case GameScenes.Forest:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Mine:
                        nextScene = GameScenes.Canyon;
                        break;
                    default:
                        break;
                }
                break;
            case GameScenes.Forest:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        // Forest links to Canyon and Mine, so everything except Mine is reached
                        // back through Canyon.
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Bar:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Canyon:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cell:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cemetery:
                        nextScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Forest:
                        nextScene = GameScenes.Forest;
                        break;
                    case GameScenes.Mine:
                        nextScene = GameScenes.Mine;
                        break;
                    default:
                        break;
                }
                break;
            case GameScenes.Mine:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        // Mine links only to Forest, so every other destination steps there first.
                        nextScene = GameScenes.Forest;
                        break;
                    case GameScenes.Bar:
                        nextScene = GameScenes.Forest;
                        break;
                    case GameScenes.Canyon:
                        nextScene = GameScenes.Forest;
                        break;
                    case GameScenes.Cell:
                        nextScene = GameScenes.Forest;
                        break;
                    case GameScenes.Cemetery:
                        nextScene = GameScenes.Forest;
                        break;
                    case GameScenes.Forest:
                        nextScene = GameScenes.Forest;
                        break;
                    case GameScenes.Mine:
                        nextScene = GameScenes.Mine;
                        break;
                    default:
                        break;
                }
                break;
            // Any curScene not handled above, including ForMinYUI and Null, keeps the result at
            // GameScenes.Null.
            default:
                break;
        }
        return nextScene;
    }

    /// <summary>
    /// 场景间的合法跳转
    /// </summary>
    public static GameScenes GetLegalTransition(GameScenes curScene, GameScenes destScene)
    {
        // Uses the same links as GetNextScene. It returns the last scene passed before arriving at
        // destScene, which is the neighbour of destScene the route enters from. Example:
        // NoviceVillage to Mine runs NoviceVillage, Canyon, Forest, Mine, so the result is Forest.
        // Bar to Cell runs Bar, NoviceVillage, Canyon, Cell, giving Canyon. Equal scenes return
        // that scene, and pairs outside the seven scenes return GameScenes.Null.
        GameScenes TransitionScene = GameScenes.Null;
        switch (curScene)
        {
            case GameScenes.NoviceVillage:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        TransitionScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Bar:
                        // Bar and Canyon each sit next to NoviceVillage, so the route from here
                        // enters them from NoviceVillage itself.
                        TransitionScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Canyon:
                        TransitionScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Cell:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cemetery:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Forest:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Mine:
                        // Forest is Mine's only link, so Mine is entered from Forest for every
                        // start except Mine itself.
                        TransitionScene = GameScenes.Forest;
                        break;
                    default:
                        break;
                }
                break;
            case GameScenes.Bar:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        // NoviceVillage is Bar's neighbour, so the route enters it from Bar;
                        // Canyon is one hop further and is entered from NoviceVillage.
                        TransitionScene = GameScenes.Bar;
                        break;
                    case GameScenes.Bar:
                        TransitionScene = GameScenes.Bar;
                        break;
                    case GameScenes.Canyon:
                        TransitionScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Cell:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cemetery:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Forest:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Mine:
                        TransitionScene = GameScenes.Forest;
                        break;
                    default:
                        break;
                }
                break;
            case GameScenes.Canyon:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        // Canyon to NoviceVillage is a single hop, so NoviceVillage is entered
                        // from Canyon. Bar lies beyond NoviceVillage and is entered from there.
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Bar:
                        TransitionScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Canyon:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cell:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cemetery:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Forest:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Mine:
                        TransitionScene = GameScenes.Forest;
                        break;
                    default:
                        break;
                }
                break;
            case GameScenes.Cell:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Bar:
                        TransitionScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Canyon:
                        // Returning to Canyon from Cell enters Canyon from Cell. The same pattern
                        // gives Cemetery and Forest when Canyon is reached from those scenes.
                        TransitionScene = GameScenes.Cell;
                        break;
                    case GameScenes.Cell:
                        TransitionScene = GameScenes.Cell;
                        break;
                    case GameScenes.Cemetery:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Forest:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Mine:
                        TransitionScene = GameScenes.Forest;
                        break;
                    default:
                        break;
                }
                break;
            case GameScenes.Cemetery:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Bar:
                        TransitionScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Canyon:
                        TransitionScene = GameScenes.Cemetery;
                        break;
                    case GameScenes.Cell:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cemetery:
                        TransitionScene = GameScenes.Cemetery;
                        break;
                    case GameScenes.Forest:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Mine:
                        TransitionScene = GameScenes.Forest;
                        break;
                    default:
                        break;
                }
                break;
            case GameScenes.Forest:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Bar:
                        TransitionScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Canyon:
                        TransitionScene = GameScenes.Forest;
                        break;
                    case GameScenes.Cell:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cemetery:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Forest:
                        TransitionScene = GameScenes.Forest;
                        break;
                    case GameScenes.Mine:
                        TransitionScene = GameScenes.Forest;
                        break;
                    default:
                        break;
                }
                break;
            case GameScenes.Mine:
                switch (destScene)
                {
                    case GameScenes.NoviceVillage:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Bar:
                        TransitionScene = GameScenes.NoviceVillage;
                        break;
                    case GameScenes.Canyon:
                        TransitionScene = GameScenes.Forest;
                        break;
                    case GameScenes.Cell:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Cemetery:
                        TransitionScene = GameScenes.Canyon;
                        break;
                    case GameScenes.Forest:
                        // Going back from Mine, each scene is entered from the one before it:
                        // Forest from Mine, Canyon from Forest, NoviceVillage from Canyon, and Bar
                        // from NoviceVillage.
                        TransitionScene = GameScenes.Mine;
                        break;
                    case GameScenes.Mine:
                        TransitionScene = GameScenes.Mine;
                        break;
                    default:
                        break;
                }
                break;
            // curScene values outside the seven scenes, such as ForMinYUI or Null, leave the
            // result at GameScenes.Null.
            default:
                break;
        }

        // LoadingScene stores this result in lastFightingScene.
        return TransitionScene;
    }
}
