/*
 * Runs the mission flow of the current scene. It places main and branch mission givers, with their
 * marker effects and minimap hints, and turns the active step of a received mission into scene
 * setup. InitMissionData caches the game controller and reads saved data. InitMissionNpc then
 * places main missions before branch missions, because branch placement skips any position already
 * recorded in missionMainEffect or missionMainPlayer. ParseMission looks up the current step
 * through GameDataSave.MissionTypeCurrentIndex and either builds that step in this scene or
 * navigates to the step's scene. Hints requested during a first start are held in fields until
 * GameSceneAfterLoad shows them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public partial class MissionCtrl : MonoInstance<MissionCtrl>
{
    public MissionData m_dMissionData = new MissionData();
    public MissionSpecialData m_dMissionSpecialData = new MissionSpecialData();
    public static Vector3 ShadowOffset = new Vector3(0, 0.03f, 0);

    /// <summary>
    /// Effect kinds started by this controller. One entry is appended for each marker played in
    /// InitMissionMain and InitMissionBranch, so the same kind repeats once per marker.
    /// </summary>
    private List<Effects> listEffects = new List<Effects>();

    /// <summary>
    /// Scene positions that have had a mission giver placed on them. Entries are appended by
    /// InitMissionMain, InitMissionBranch and the ParseMission cases that spawn a giver.
    /// </summary>
    private List<ScenePosType> AllMissionPoss = new List<ScenePosType>();

    /// <summary>
    /// Mission givers keyed by ID. InitMissionBranch compares each branch mission's receive
    /// position with the AI scene position of every entry here, and skips branch missions that
    /// would share a spot with a main giver.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, Player> missionMainPlayer = new Dictionary<int, Player>();
    /// <summary>
    /// Maps a main mission ID to the position of its marker. InitMissionMain fills it in the same
    /// call that plays the effect, so a branch call made right after it already sees the entry.
    /// </summary>
    public Dictionary<int, ScenePosType> missionMainEffect = new Dictionary<int, ScenePosType>();
    public Dictionary<int, Player> missionBranchPlayers = new Dictionary<int, Player>();
    /// <summary>
    /// Maps a branch mission ID to the position of its marker. While a key is present,
    /// InitMissionBranch does not spawn that mission again; it only restores the minimap hint if
    /// that hint is missing.
    /// </summary>
    public Dictionary<int, ScenePosType> missionBranchEffect = new Dictionary<int, ScenePosType>();
    /// <summary>
    /// Permanent NPCs outside any task. A KillAllPeople step turns each of them into an enemy with
    /// a collider region, enemy layer, minimap hint and blood bar.
    /// </summary>
    public List<Player> nonTaskPerNpcPlayers = new List<Player>();
    /// <summary>
    /// Non-permanent NPCs outside any task. During KillAllPeople these only get an enemy minimap
    /// hint and are not converted.
    /// </summary>
    public List<Player> nonTaskNonPerNpcPlayers = new List<Player>();
    public List<Player> noneMissionAnimalPlayers = new List<Player>();
    public List<Player> policePlayers = new List<Player>();
    public List<GameObject> dropItems = new List<GameObject>();

    /// <summary>
    /// Starts at 3. InitMissionNpc replaces it with GameSystemSetting.GetPoliceMaxNum() before any
    /// NPC is set up. Because the field is static, the value is shared by every instance.
    /// </summary>
    public static int MAX_POLICE_NUM = 3;

    [HideInInspector]
    public Player TutorialEnemyPlayer;
    
    private GameCtrl gameCtrl;
    private GameObject oldMissionPlayerParent;
    private UnityEngine.Object ShadowObject;
    /// <summary>
    /// ShouldShowHints, ShowWords and ShowTime hold one deferred hint that DealHints stores and
    /// GameSceneAfterLoad shows and clears. A second deferred hint overwrites the first one.
    /// </summary>
    private bool ShouldShowHints;
    private float ShowTime;
    private string ShowWords = string.Empty;
    private int CurPoliceLevel;
    /// <summary>
    /// Delay in seconds before WaitToParseNextMission advances the step. It stays 30 until
    /// ParseMission copies in the wait_time of a following kill-enemy step.
    /// </summary>
    private float waitTime = 30f;

#region Nav to mission
    /// <summary>
    /// A pending request to navigate to a mission. Static fields outlive any single instance, so
    /// the request survives until CheckShouldNavMission reads it during InitMissionNpc.
    /// </summary>
    public static bool ShouldNavMission = false;
    public static MissionUnlockType NavMissionType = MissionUnlockType.Main;
    public static int NavMissionID = 0;
#endregion

    
    public static MissionCtrl GetInstance()
    {
        return MonoInstance<MissionCtrl>.instance;
    }

    /// <summary>
    /// Must run before ParseMission reaches a BringNpcBack step, because that case reads the
    /// gameCtrl field set here.
    /// </summary>
    public void InitMissionData()
    {
        gameCtrl = GameCtrl.GetInstance();
        ReadGameData();

        // Creates an empty scene object and hands its transform to the enemy factory as a parent,
        // with false as the second argument.
        oldMissionPlayerParent = new GameObject("old mission player");
        gameCtrl.m_pEnemyFactory.SetEnemyParent(oldMissionPlayerParent.transform, false);
    }

    /// <summary>
    /// Sets up every NPC group for the scene in a fixed order: police cap, main missions, branch
    /// missions, navigation request, free animals, free NPCs, then collectable boxes.
    /// </summary>
    public void InitMissionNpc()
    {
        MAX_POLICE_NUM = GameSystemSetting.GetPoliceMaxNum();

        // Main missions go first because InitMissionBranch reads missionMainPlayer and
        // missionMainEffect to avoid placing a branch giver on a main giver's position.
        InitMissionMain(true);
        InitMissionBranch(true);

        CheckShouldNavMission();

        // Init Mission Player first, Then Init No Tasking Animal
        InitNoTaskingAnimal();
        InitNoTaskingNpc();

        // Non-permanent NPCs are only created once the tutorial has been played.
        if (GameDataSave.HasPlayedTutorial)
        {
            InitNoPermanentNpc();
        }

        InitCollectableBox();
    }
    
    
    /// <summary>
    /// Only two results are possible: DoingMission while the current main mission is received,
    /// otherwise NoMission. The initial value is always overwritten.
    /// </summary>
    public MissionState GetMissionMainState()
    {
        MissionState curState = MissionState.NoMission;

        if (GameDataSave.ReceivedCurMissionMain)
        {
            curState = MissionState.DoingMission;
        }
        else
        {
            curState = MissionState.NoMission;
        }

        return curState;
    }

    /// <summary>
    /// Same mapping as GetMissionMainState, driven by the branch mission's received flag.
    /// </summary>
    public MissionState GetMissionBranchState()
    {
        MissionState curState = MissionState.NoMission;
        
        if (GameDataSave.ReceivedCurMissionBranch)
        {
            curState = MissionState.DoingMission;
        }
        else
        {
            curState = MissionState.NoMission;
        }
                
        return curState;
    }

    /// <summary>
    /// Places the giver for the next main mission, or resumes the received main mission through
    /// ParseMission. Nothing happens when settings hide main missions.
    /// </summary>
    public void InitMissionMain(bool firstTimeStart)
    {
        if (!GameSystemSetting.ShouldShowMainMission())
        {
            return;
        }

        // While no main mission is received, MissionMainID is recomputed from the finished flags.
        // Each finished entry at position i sets it to i + 1, so the last finished position wins.
        if (!GameDataSave.ReceivedCurMissionMain)
        {
            List<int> listMainKindIDs = MissionMainLoader.GetMissionKindIDs();
            for (int i = 0; i < listMainKindIDs.Count; ++i)
            {
                if (MissionMainLoader.GetMissionMainRealData(listMainKindIDs[i]).hasFinished)
                {
                    // Example: with five kinds where only positions 0 and 1 are finished, the
                    // value becomes 1 and then 2, so mission 2 is offered next.
                    GameDataSave.MissionMainID = i + 1;
                }
            }

            // Caps the value at the last position. If all five kinds are finished, 5 becomes 4, so
            // the final mission stays selected instead of running past the list.
            GameDataSave.MissionMainID = Mathf.Min(GameDataSave.MissionMainID, listMainKindIDs.Count - 1);
        }

        int index = GameDataSave.ReadMissionMainID();
        // Leaves without doing anything when the saved ID is past the end of the kind list.
        if (index >= MissionMainLoader.GetMissionKindIDs().Count)
        {
            return;
        }

        MissionState state = GetMissionMainState();

        MissionMainOriData data = MissionMainLoader.GetMissionOriData(index);
        switch (state)
        {
            // Without a received mission, a giver is placed only when no mission is running, this
            // main mission is unfinished, and the current scene is the one where the mission is
            // received.
            case MissionState.NoMission:
                if (IsInMission())
                {
                    break;
                }

                if (MissionMainLoader.GetMissionMainRealData(GameDataSave.MissionMainID).hasFinished)
                {
                    break;
                }

                if (data.missionReceiveScene == GameSceneCtrl.GetCurrentScene())
                {
                    Transform scenePos = ScenePosCtrl.GetInstance().GetScenePos(data.missionRecPosType);

                    // A scene without this receive position gets no giver, marker or hint.
                    // CheckMissionMainNav is skipped as well, because break leaves the switch.
                    if (scenePos == null)
                    {
                        break;
                    }

                    // Clears any NPC and effect already standing on the receive position, so the
                    // giver and marker do not pile up on top of existing ones.
                    DestroyNPCPlayer(data.missionRecPosType);
                    DestroyNpcEffct(data.missionRecPosType);
                    AllMissionPoss.Add(data.missionRecPosType);
                    
                    listEffects.Add(Effects.MissionMainEffect);
                    GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionMainEffect,
                        new EffectParam(scenePos.position, Vector3.zero, -1, null, data.missionRecPosType, true),
                        new ColliderMissionParam(MissionUnlockType.Main, GameDataSave.MissionMainID));
                    // Recorded right after the effect starts. InitMissionBranch, which runs next,
                    // relies on this entry to keep branch givers off this position.
                    missionMainEffect.Add(GameDataSave.MissionMainID, data.missionRecPosType);

                    // GenerateModel runs as a coroutine, so the giver may appear after this method
                    // has returned.
                    StartCoroutine(GenerateModel(NonTaskNpcLoader.GetNPCenemyOriData(data.mission_animal_ID).animalType, data.mission_animal_ID, data.missionRecPosType, false,
                        GameDataSave.MissionMainID, MissionNpcType.MainMissionNPC));
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.MissionMainPos, scenePos.position, GameDataSave.MissionMainID));

                    // Before the tutorial has been played, the main-mission minimap hint is
                    // created and then hidden straight away.
                    if (!GameDataSave.HasPlayedTutorial)
                    {
                        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.SetHintsActive(MiniMapHintsType.MissionMainPos, null, false);
                    }


                    // Points the mission entity at the giver's position, so later steps have a
                    // target even before the mission is accepted.
                    GameCtrl.GetInstance().m_MissionEntity.SetTargetPos(scenePos.position);
                }

                CheckMissionMainNav();
                break;
            case MissionState.DoingMission:
                // A received main mission skips giver placement and goes straight to setting up
                // its current step.
                ParseMission(firstTimeStart);
                break;
        } // end switch
    }

    /// <summary>
    /// Places givers for every eligible branch mission in this scene, then resumes the received
    /// branch mission, if any. Nothing is placed while a KillAllPeople step is running or when
    /// settings hide branch missions.
    /// </summary>
    public void InitMissionBranch(bool firstTimeStart)
    {
        if (!GameSystemSetting.ShouldShowBranchMission())
        {
            return;
        }

        if (IsInMissionKillAllPeople())
        {
            return;
        }

        GameScenes curScene = GameSceneCtrl.GetCurrentScene();

        List<int> branchTaskID = MissionBranchLoader.GetMissionBranchKindIDs();
        List<MissionBranchOriData> data = new List<MissionBranchOriData>();

        // First pass: keep branch missions that are received in this scene, unfinished, unlocked,
        // and not on a main giver's AI position.
        for (int i = 0; i < branchTaskID.Count; ++i)
        {
            MissionBranchOriData oriData = MissionBranchLoader.GetMissionBranchOriData(branchTaskID[i]);
            MissionBranchRealData realData = MissionBranchLoader.GetMissionBranchRealData(branchTaskID[i]);
            
            bool sameAsMainMission = false;
            foreach (int key in missionMainPlayer.Keys)
            {
                if (missionMainPlayer[key].m_player.m_dPlayerBaseData.m_dAIdata.scenePosType == oriData.missionRecPosType)
                {
                    sameAsMainMission = true;
                    break;
                }
            }
            
            if (sameAsMainMission)
            {
                continue;
            }
            
            if (oriData.missionReceiveScene == curScene && !realData.hasFinished && 
                MissionBranchLoader.IfMissionUnlock(branchTaskID[i]))
            {
                data.Add(oriData);
            }
        }
        
        for (int i = 0; i < data.Count; ++i)
        {
            // Once any mission is running, no further givers are placed. Branch missions already
            // received still reach ParseMission below.
            if (IsInMission())
            {
                break;
            }

            // The branch mission the player has already received gets no second giver.
            if (GameDataSave.ReceivedCurMissionBranch && data[i].ID == GameDataSave.MissionBranchID)
            {
                continue;
            }
            
            // A branch mission whose receive position matches any main marker position in
            // missionMainEffect is not spawned.
            bool mainMissionSamePosType = false;
            foreach (int key in missionMainEffect.Keys)
            {
                if (missionMainEffect[key] == data[i].missionRecPosType)
                {
                    mainMissionSamePosType = true;
                    break;
                }
            }

            // The marker already exists but its minimap hint does not, so only the hint is
            // rebuilt. The position lookup can fail, in which case no hint is made.
            if (missionBranchEffect.ContainsKey(data[i].ID) &&
                !UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.ContainMissionHint(MiniMapHintsType.MissionBranchPos, data[i].ID))
            {
                Transform tempScenePos = ScenePosCtrl.GetInstance().GetScenePos(data[i].missionRecPosType);
                if (tempScenePos != null)
                {
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.MissionBranchPos, tempScenePos.position, data[i].ID));
                }
            }

            // A new giver is placed only when this branch mission has no marker yet and its
            // position is not used by a main mission.
            if (!missionBranchEffect.ContainsKey(data[i].ID) && !mainMissionSamePosType)
            {
                DestroyNPCPlayer(data[i].missionRecPosType);
                DestroyNpcEffct(data[i].missionRecPosType);
                Transform scenePos = ScenePosCtrl.GetInstance().GetScenePos(data[i].missionRecPosType);

                // The position lookup happens after the cleanup, so a missing position still
                // clears any existing NPC and effect there.
                if (scenePos == null)
                {
                    continue;
                }

                AllMissionPoss.Add(data[i].missionRecPosType);
                StartCoroutine(GenerateModel(NonTaskNpcLoader.GetNPCenemyOriData(data[i].mission_animal_ID).animalType, data[i].mission_animal_ID, data[i].missionRecPosType, false,
                    data[i].ID, MissionNpcType.BranchMissionNPC));

                listEffects.Add(Effects.MissionBranchEffect);
                GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionBranchEffect,
                    new EffectParam(scenePos.position, Vector3.zero, -1, null, data[i].missionRecPosType, true),
                    new ColliderMissionParam(MissionUnlockType.Branch, data[i].ID));
                // The key is checked as absent two lines into this block's condition, so the Add
                // here cannot collide within this pass.
                missionBranchEffect.Add(data[i].ID, data[i].missionRecPosType);

                UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.MissionBranchPos, scenePos.position, data[i].ID));
            }
        }

        // Runs even when the loop ended early because a mission was in progress, so a received
        // branch mission is always resumed.
        MissionState tempState = GetMissionBranchState();
        switch (tempState)
        {
            case MissionState.NoMission:
                break;
            case MissionState.DoingMission:
                ParseMission(firstTimeStart);
                break;
        }
    }

    /// <summary>
    /// Returns the step type at index for the received mission and writes that mission's data into
    /// missionData. Main takes priority when both flags are set. Null is returned when nothing is
    /// received or the index is past the mission's step list.
    /// </summary>
    private MissionType GetMissionType(ref MissionBaseOriData missionData, int index)
    {
        if (!GameDataSave.ReceivedCurMissionMain && !GameDataSave.ReceivedCurMissionBranch)
        {
            return MissionType.Null;
        }

        if (GameDataSave.ReceivedCurMissionMain)
        {
            int missionMainKey = GameDataSave.ReadMissionMainID();

            missionData = MissionMainLoader.GetMissionOriData(missionMainKey);
            
            // An index past the last step yields Null, but missionData has already been assigned
            // by this point.
            if (index >= missionData.missionTypes.Count)
            {
                return MissionType.Null;
            }
        }
        else
        {
            int missionBranchKey = GameDataSave.ReadMissionBranchID();

            missionData = MissionBranchLoader.GetMissionBranchOriData(missionBranchKey);
            
            if (index >= missionData.missionTypes.Count)
            {
                return MissionType.Null;
            }
        }

        return missionData.missionTypes[index];
    }

    /// <summary>
    /// Uses a throwaway data reference; use the overload below when the mission data is also
    /// needed.
    /// </summary>
    public MissionType GetCurMissionType()
    {
        MissionBaseOriData missionData = null;
        return GetMissionType(ref missionData, GameDataSave.MissionTypeCurrentIndex);
    }

    public MissionType GetCurMissionType(ref MissionBaseOriData missionData)
    {
        return GetMissionType(ref missionData, GameDataSave.MissionTypeCurrentIndex);
    }

    /// <summary>
    /// The ref parameter has the same name as the field, so inside this method waitTime means the
    /// caller's variable only. ParseMission copies the result into the field itself.
    /// </summary>
    public bool IsNextKillEnemyContinue(ref float waitTime)
    {
        MissionBaseOriData missionData = null;
        int nextIndex = GameDataSave.MissionTypeCurrentIndex + 1;
        // Example: with steps [KillEnemy, KillEnemy] and current index 0, this looks at index 1.
        // At index 1 it would look at index 2, which returns Null, so the answer is false.
        MissionType nextMissionType = GetMissionType(ref missionData, nextIndex);
        if (nextMissionType == MissionType.KillEnemy)
        {
            MissionKillEnemyOriData nextKillEnemyData = MissionKillEnemyLoader.GetMissionKillEnemyOriData(missionData.mission_IDs[nextIndex]);
            waitTime = nextKillEnemyData.wait_time;
            // A following kill-enemy step with a wait time of zero or less does not chain; it has
            // to be reached some other way.
            return waitTime > 0;
        }
        return false;
    }

    /// <summary>
    /// Sets up the current step of the received mission. Each case first checks whether the step
    /// belongs to the current scene; if so it builds the step here, otherwise it navigates to the
    /// step's scene. A Null step matches no case, so nothing happens.
    /// </summary>
    private void ParseMission(bool firstTimeStart)
    {
        // The mission description is refreshed before the step type is read, including when the
        // step turns out to be Null.
        UI_Manage.GetInstance().uiPlayingUICreator.UpdateMissionDescribeState();

        MissionBaseOriData missionData = null;
        MissionType missionType = GetCurMissionType(ref missionData);

        switch (missionType)
        {
            case MissionType.ArriveDes:
            {
                SavePlayerState();

                if (MiniGameCtrl.GetInstance() != null)
                {
                    MiniGameCtrl.GetInstance().DisableEffect(Effects.HorseRideEffect);
                }

                MissionArriveDesOriData arriveDesData =
                    MissionArriveDesLoader.GetMissionArriveDesOriData(missionData.mission_IDs[
                        GameDataSave.MissionTypeCurrentIndex]);
                // The destination position is looked up only when the player is already in the
                // target scene.
                if (arriveDesData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    Debug.Log(arriveDesData.scenePosType);
                    Vector3 finalPos = ScenePosCtrl.GetInstance().GetScenePos(arriveDesData.scenePosType).position;
                    GameCtrl.GetInstance().m_MissionEntity.SetTargetPos(finalPos);
                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),
                        FSMMessageType.Mission_RunToDes);

                    GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.DestinationEffect,
                        new EffectParam(finalPos, Vector3.zero, -1, null, ScenePosType.Null, true), null);

                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.ArrivePos, finalPos, -1));
                }
                else
                {
                    NavToMissionScene(arriveDesData.gameScene);
                }
            }
                break;
            case MissionType.ArriveScene:
            {
                SavePlayerState();

                MissionArriveSceneOriData arriveSceneData =
                    MissionArriveSceneLoader.GetMissionArriveSceneOriData(
                        missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                // Reaching the target scene is the whole step, so arriving here completes it at
                // once through FinishedSmallStage.
                if (arriveSceneData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    FinishedSmallStage();
                }
                else
                {
                    NavToMissionScene(arriveSceneData.gameScene);
                }
            }
                break;
            case MissionType.KillEnemy:
            {
                // Hides free NPCs and police, even when the player is still in the wrong scene and
                // is about to be navigated away.
                HideNonNpcAndPolice();

                MissionKillEnemyOriData killEnemyData =
                    MissionKillEnemyLoader.GetMissionKillEnemyOriData(missionData.mission_IDs[
                        GameDataSave.MissionTypeCurrentIndex]);

                bool preTaskIsKillEnemy = false;
                // When the previous step was also KillEnemy, this step is part of a chain and the
                // player state is not saved again. This keeps the save taken at the start of the
                // chain.
                if (GameDataSave.MissionTypeCurrentIndex >= 1 &&
                    missionData.missionTypes[GameDataSave.MissionTypeCurrentIndex - 1] == MissionType.KillEnemy)
                {
                    preTaskIsKillEnemy = true;
                }

                if (!preTaskIsKillEnemy)
                {
                    SavePlayerState();
                }

                if (killEnemyData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    // Existing enemy markers are cleared before the new enemies are generated.
                    if (EnemyPosCtrl.GetInstance() != null)
                    {
                        EnemyPosCtrl.GetInstance().ClearHasEnemy();
                    }
                    StartCoroutine(GenerateAnimal(killEnemyData.enemyTypes, killEnemyData.enemy_IDs,
                        killEnemyData.scenePosType, true));
                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),
                        FSMMessageType.Mission_KillEnemy);
                }
                else
                {
                    NavToMissionScene(killEnemyData.gameScene);
                }

                float nextWaitTime = 0;
                // If the next step is also KillEnemy with a positive wait time, the step index
                // advances automatically after that delay. Example: a wait time of 10 makes step 1
                // start 10 seconds after step 0 starts, whether or not step 0 is done.
                if (IsNextKillEnemyContinue(ref nextWaitTime))
                {
                    waitTime = nextWaitTime;
                    // Started by name, so StopCoroutine("WaitToParseNextMission") can cancel the
                    // pending advance.
                    StartCoroutine("WaitToParseNextMission", GameDataSave.MissionTypeCurrentIndex + 1);
                }
            }
                break;
            case MissionType.KillAllPeople:
            {
                SavePlayerState();
                MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),
                    FSMMessageType.Mission_KillAllPeople);

                // Every permanent free NPC becomes a target: it gets a collider region for its
                // model type, enemy-layer physics, a minimap enemy icon, and a blood bar filled
                // with its current and maximum blood.
                for (int i = 0; i < nonTaskPerNpcPlayers.Count; ++i)
                {
                    GameRegion.SetColliderRegion(
                        nonTaskPerNpcPlayers[i].m_player.m_dPlayerBaseData.m_dProperty.modelType,
                        nonTaskPerNpcPlayers[i]);
                    // GetComponentsInChildren also returns the root's own Transform, so the root
                    // object and every child move to the enemy layer.
                    foreach (Transform tempTrans in nonTaskPerNpcPlayers[i].transform.GetComponentsInChildren<Transform>())
                    {
                        tempTrans.gameObject.layer = GameCtrl.EnemyLayer;
                    }
                    
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.EnemyPos, nonTaskPerNpcPlayers[i].Root));
                    UI_Manage.GetInstance().uiPlayingUIBloods.GenerateEnemyBlood(nonTaskPerNpcPlayers[i].Neck);
                    UI_Manage.GetInstance().uiPlayingUIBloods.SetCurrentBlood(nonTaskPerNpcPlayers[i].Neck, nonTaskPerNpcPlayers[i].m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood, nonTaskPerNpcPlayers[i].m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood);
                }

                for (int i = 0; i < nonTaskNonPerNpcPlayers.Count; ++i)
                {
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(new MiniMapHintsParam(MiniMapHintsType.EnemyPos, nonTaskNonPerNpcPlayers[i].Root));
                }
            }
                break;
            case MissionType.SmallGame:
            {
                SavePlayerState();

                MissionSmallGameOriData smallGameData = MissionSmallGameLoader.GetMissionSmallGameOriData(missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (smallGameData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    // Small-game state is cleared before the FSM message, so the game starts fresh
                    // each time this step is parsed in its scene.
                    m_dMissionData.ClearSmallGame();
                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),
                        FSMMessageType.Mission_PlaySmallGame);
                }
                else
                {
                    NavToMissionScene(smallGameData.gameScene);
                }
            }
                break;
            case MissionType.FindHorse:
            {
                SavePlayerState();

                MissionFindGoodsOriData findHorseData =
                    MissionFindGoodsLoader.GetMissionFindGoodsOriData(
                        missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (findHorseData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    // The player is forced off the horse before the horse is hidden. This resets
                    // mount, gun, animation layers, move state and camera to the on-foot setup.
                    if (GameCtrl.GetInstance().GetIsOnHorse())
                    {
                        MyCtrlPlayer myCtrl = GameCtrl.GetInstance().m_pCtrlPlayer;
                        myCtrl.SetPlayerOffHorse();
                        GameCtrl.GetInstance().SetIsOnHorse(false);
                        myCtrl.ctrlPlayer.MountGunToFoot();
                        myCtrl.ctrlPlayer.animationCtrl.StopAnimationLayer1();
                        myCtrl.ctrlPlayer.animationCtrl.PlayAnimation(1, 0, AnimationType.Idle_01, true);
                        myCtrl.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
                        myCtrl.myHorse.animationCtrl.StopAnimationLayer1();

                        GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1);
                        MessageDispatcher.Instance.DispatchMsg(myCtrl.ID(), myCtrl.ID(),
                            FSMMessageType.MyCtrl_RunWithoutHorse);
                    }
                    // The player's horse is hidden even when the player was not riding it, so it
                    // can be spawned as the lost goods.
                    GameCtrl.GetInstance().myHorse.SetActive(false);
                    StartCoroutine(GenerateSaveNpcMainMissionNPC(findHorseData, findHorseData.scenePosType));
                }
                else
                {
                    NavToMissionScene(findHorseData.gameScene);
                }
            }
                break;
            case MissionType.RideHorseBack:
            {
                SavePlayerState();

                // In the Bar scene the state is saved, but nothing else is set up for this step.
                if (GameSceneCtrl.GetCurrentScene() == GameScenes.Bar)
                {
                    return;
                }

                // Finds the first FindHorse step to learn which animal to bring back. If the
                // mission has no such step, the index stays 0 and step 0's ID is used.
                int findHorseIndex = 0;
                for (int i = 0; i < missionData.mission_IDs.Count; ++i)
                {
                    if (missionData.missionTypes[i] == MissionType.FindHorse)
                    {
                        findHorseIndex = i;
                        break;
                    }
                }

                AnimalOriData horseData =
                    AnimalLoader.GetAnimalOriData(MissionFindGoodsLoader
                        .GetMissionFindGoodsOriData(missionData.mission_IDs[findHorseIndex]).goods_ID);
                StartCoroutine(BringHorseBack(horseData.animalType));

                GameCtrl.GetInstance().SetHorseParam(3);
                GameCtrl.GetInstance().m_MissionEntity.SetTargetPlayer(GameCtrl.GetInstance().myHorse);

                // The giver is spawned back at the receive position only when the player is in the
                // receive scene.
                if (missionData.missionReceiveScene == GameSceneCtrl.GetCurrentScene())
                {
                    AllMissionPoss.Add(missionData.missionRecPosType);
                    StartCoroutine(GenerateModel(NonTaskNpcLoader.GetNPCenemyOriData(missionData.mission_animal_ID).animalType, missionData.mission_animal_ID,
                        missionData.missionRecPosType, true,
                        missionData.ID, missionData.isMissionMain ? MissionNpcType.MainMissionNPC : MissionNpcType.BranchMissionNPC));

                    Transform scenePos = ScenePosCtrl.GetInstance().GetScenePos(missionData.missionRecPosType);

                    if (scenePos == null)
                    {
                        return;
                    }
                }
            }
                break;
            case MissionType.FindNpc:
            {
                SavePlayerState();

                MissionFindGoodsOriData findNpcData =
                    MissionFindGoodsLoader.GetMissionFindGoodsOriData(
                        missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (findNpcData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    StartCoroutine(GenerateSaveNpcMainMissionNPC(findNpcData, findNpcData.scenePosType));

                    if (findNpcData.hasEnemy)
                    {
                        HideNonNpcAndPolice();
                        if (EnemyPosCtrl.GetInstance() != null)
                        {
                            EnemyPosCtrl.GetInstance().ClearHasEnemy();
                        }

                        MissionKillEnemyOriData killEnemyData =
                            MissionKillEnemyLoader.GetMissionKillEnemyOriData(findNpcData.kill_enemy_id);
                        StartCoroutine(GenerateAnimal(killEnemyData.enemyTypes, killEnemyData.enemy_IDs,
                            killEnemyData.scenePosType, true));
                    }

                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),
                        FSMMessageType.Mission_SaveNpc);
                }
                else
                {
                    NavToMissionScene(findNpcData.gameScene);
                }
            }
                break;
            case MissionType.FindGoods:
            {
                // Non-task boxes are removed first, so only the mission's collectable remains to
                // be found.
                DestroyAllNonTaskBox();

                SavePlayerState();

                MissionFindGoodsOriData findGoodsData =
                    MissionFindGoodsLoader.GetMissionFindGoodsOriData(
                        missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (findGoodsData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    CollectableOriData collectableData = CollectableLoader.GetCollectableOriData(findGoodsData.goods_ID);

                    GenerateCollectableBottle(collectableData);
                    // The mission entity tracks the collectable by its ID, which lets the FSM
                    // recognise the pick-up.
                    GameCtrl.GetInstance().m_MissionEntity.SetTargetID(collectableData.ID);

                    // Some find-goods steps also spawn guards, taken from a separate kill-enemy
                    // entry.
                    if (findGoodsData.hasEnemy)
                    {
                        HideNonNpcAndPolice();
                        if (EnemyPosCtrl.GetInstance() != null)
                        {
                            EnemyPosCtrl.GetInstance().ClearHasEnemy();
                        }

                        MissionKillEnemyOriData killEnemyData =
                            MissionKillEnemyLoader.GetMissionKillEnemyOriData(findGoodsData.kill_enemy_id);
                        StartCoroutine(GenerateAnimal(killEnemyData.enemyTypes, killEnemyData.enemy_IDs,
                            killEnemyData.scenePosType, true));
                    }

                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),
                        FSMMessageType.Mission_FindGoods);
                }
                else
                {
                    NavToMissionScene(findGoodsData.gameScene);
                }
            }
                break;
            case MissionType.BringBootyBack:
            {
                SavePlayerState();

                MissionBringBackOriData bootyBackData =
                    MissionBringBackLoader.GetMissionBringBackOriData(
                        missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                if (bootyBackData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    // The giver returns to the mission's receive position to take the booty. If
                    // that position is missing from the scene, the case stops before any spawn or
                    // message.
                    Transform scenePos = ScenePosCtrl.GetInstance().GetScenePos(missionData.missionRecPosType);

                    if (scenePos == null)
                    {
                        return;
                    }

                    AllMissionPoss.Add(missionData.missionRecPosType);
                    StartCoroutine(GenerateModel(NonTaskNpcLoader.GetNPCenemyOriData(missionData.mission_animal_ID).animalType, missionData.mission_animal_ID, missionData.missionRecPosType,
                        true,
                        missionData.ID, missionData.isMissionMain ? MissionNpcType.MainMissionNPC : MissionNpcType.BranchMissionNPC));

                    if (missionData.isMissionMain)
                    {
                        GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionMainEffect,
                            new EffectParam(scenePos.position, Vector3.zero, -1, null, missionData.missionRecPosType, true),
                            new ColliderMissionParam(MissionUnlockType.Main, missionData.ID));
                        // Main markers are keyed by GameDataSave.MissionMainID, while branch
                        // markers below use the mission's own ID.
                        missionMainEffect.Add(GameDataSave.MissionMainID, missionData.missionRecPosType);
                    }
                    else
                    {
                        GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionBranchEffect,
                            new EffectParam(scenePos.position, Vector3.zero, -1, null, missionData.missionRecPosType, true),
                            new ColliderMissionParam(MissionUnlockType.Branch, missionData.ID));
                        missionBranchEffect.Add(missionData.ID, missionData.missionRecPosType);
                    }

                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),
                        FSMMessageType.Mission_BringBootyBack);
                }
                else
                {
                    NavToMissionScene(bootyBackData.gameScene);
                }
            }
                break;
            case MissionType.BringNpcBack:
            {
                SavePlayerState();

                MissionBringBackOriData bringBackData =
                    MissionBringBackLoader.GetMissionBringBackOriData(
                        missionData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                // Finds the first FindNpc step, which tells which NPC has to be escorted. A
                // mission without one stops here, before anything is recorded or spawned.
                int findNpcIndex = -1;
                for (int i = 0; i < missionData.mission_IDs.Count; ++i)
                {
                    if (missionData.missionTypes[i] == MissionType.FindNpc)
                    {
                        findNpcIndex = i;
                        break;
                    }
                }

                if (findNpcIndex == -1)
                {
                    return;
                }

                AllMissionPoss.Add(missionData.missionRecPosType);
                MissionFindGoodsOriData findNpcData =
                    MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionData.mission_IDs[findNpcIndex]);
                AnimalOriData npcData = AnimalLoader.GetAnimalOriData(findNpcData.goods_ID);

                Player targetBringBackPlayer = gameCtrl.m_MissionEntity.GetTargetPlayer();
                // Reuses the NPC the mission entity already targets when its animal type matches
                // the expected one, and orders it to follow the player. Otherwise a fresh NPC is
                // generated.
                if (targetBringBackPlayer == null || targetBringBackPlayer.m_player.m_dPlayerBaseData.m_dAIdata.animalType != npcData.animalType)
                {
                    targetBringBackPlayer = null;
                    StartCoroutine(GenerateFindGoodsSubMissionNPC(findNpcData, ScenePosType.Null));
                }
                else
                {
                    MessageDispatcher.Instance.DispatchMsg(-1, targetBringBackPlayer.m_player.ID(), FSMMessageType.FollowPlayerToDest);
                }

                if (bringBackData.hasEnemy)
                {
                    HideNonNpcAndPolice();

                    MissionKillEnemyOriData killEnemyData =
                        MissionKillEnemyLoader.GetMissionKillEnemyOriData(bringBackData.kill_enemy_id);
                    // Enemies spawn only when their kill-enemy entry belongs to the current scene;
                    // unlike other steps, there is no navigation here.
                    if (killEnemyData.gameScene == GameSceneCtrl.GetCurrentScene())
                    {
                        if (EnemyPosCtrl.GetInstance() != null)
                        {
                            EnemyPosCtrl.GetInstance().ClearHasEnemy();
                        }

                        StartCoroutine(GenerateAnimal(killEnemyData.enemyTypes, killEnemyData.enemy_IDs,
                            killEnemyData.scenePosType, true));
                    }
                }

                // The giver and marker are placed at the bring-back position when the player is in
                // that scene. A missing position ends the case without sending the FSM message
                // below.
                if (bringBackData.gameScene == GameSceneCtrl.GetCurrentScene())
                {
                    Transform scenePos = ScenePosCtrl.GetInstance().GetScenePos(bringBackData.scenePosType);

                    if (scenePos == null)
                    {
                        return;
                    }

                    StartCoroutine(GenerateModel(NonTaskNpcLoader.GetNPCenemyOriData(missionData.mission_animal_ID).animalType, missionData.mission_animal_ID, bringBackData.scenePosType,
                        true,
                        missionData.ID, missionData.isMissionMain ? MissionNpcType.MainMissionNPC : MissionNpcType.BranchMissionNPC));

                    if (missionData.isMissionMain)
                    {
                        GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionMainEffect,
                            new EffectParam(scenePos.position, Vector3.zero, -1, null, bringBackData.scenePosType, true),
                            new ColliderMissionParam(MissionUnlockType.Main, missionData.ID));
                        missionMainEffect.Add(GameDataSave.MissionMainID, bringBackData.scenePosType);
                    }
                    else
                    {
                        GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.MissionBranchEffect,
                            new EffectParam(scenePos.position, Vector3.zero, -1, null, bringBackData.scenePosType, true),
                            new ColliderMissionParam(MissionUnlockType.Branch, missionData.ID));
                        missionBranchEffect.Add(missionData.ID, bringBackData.scenePosType);
                    }
                }

                // Unlike the other cases, this message is sent whether or not the player is in the
                // bring-back scene.
                MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),
                    FSMMessageType.Mission_BringNpcBack);
            }
                break;
        }
    }
    
    /// <summary>
    /// Scheduled by ParseMission for chained kill-enemy steps. After the stored delay it moves the
    /// saved step index forward and sets up the new step.
    /// </summary>
    public IEnumerator WaitToParseNextMission(int nextIndex)
    {
        yield return new WaitForSeconds(waitTime);
        
        GameDataSave.MissionTypeCurrentIndex = nextIndex;
        // Passes true for first start, so any hints that step requests are deferred rather than
        // shown immediately.
        ParseMission(true);
    } 

    /// <summary>
    /// On a first start the hint is stored until GameSceneAfterLoad, because the scene may still be
    /// loading. Otherwise it is played immediately.
    /// </summary>
    void DealHints(bool _isFirstStart, string _words, float _showTime)
    {
        if (_isFirstStart)
        {
            ShouldShowHints = true;
            ShowWords = _words;
            ShowTime = _showTime;
        }
        else
        {
            UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(_words, _showTime);
        }
    }

    /// <summary>
    /// Shows the deferred hint once and clears the flag, so a later scene load does not repeat it.
    /// </summary>
    public void GameSceneAfterLoad()
    {
        if (ShouldShowHints)
        {
            ShouldShowHints = false;
            UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(ShowWords, ShowTime);
        }
    }
}
