/*
 * Runs the main game scene as a single controller that other scripts reach through GetInstance.
 * Start sets up the collision and navigation layer masks, places the player and horse at the saved
 * entry point, then hands off to a coroutine. That coroutine waits for the character, gun, knife
 * and horse models to be generated, attaches them and then sends the start messages. Each Update
 * steps input, the game, mission, player, horse and enemy state machines in that fixed order, and
 * skips them all while time is paused. Public methods swap weapons, horse and clothes, enter and
 * leave mini-games by message, and save before loading another scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake overwrites the static instance and OnDestroy clears it, so GetInstance returns null before
/// Awake and after this object is destroyed.
/// </summary>
public class GameCtrl : MonoBehaviour
{
    /// <summary>
    /// Game-level state machine built in Awake. The mini-game Accept, GiveUp and Leave methods
    /// below only send messages to its ID, so the real transitions happen inside its states.
    /// </summary>
    public GameCtrlEntity gameCtrlEntity;
    /// <summary>
    /// Built in Start from myPlayer and myHorse. Update, the weapon methods and SavePlayerPos all
    /// dereference it.
    /// </summary>
    public MyCtrlPlayer m_pCtrlPlayer;

    /// <summary>
    /// Scene objects set in the inspector. Generated models are parented under them instead of
    /// replacing them, so these transforms carry the saved position and rotation.
    /// </summary>
    public Player myPlayer;
    public Player myHorse;
    public CameraCtrl cameraCtrl;
    /// <summary>
    /// Filled in Start from their singletons, so these fields are not set during Awake.
    /// </summary>
    [HideInInspector]
    public EnermyGC m_pEnermyGC;
    [HideInInspector]
    public EnemyFactory m_pEnemyFactory;
    private static GameCtrl instance;
    /// <summary>
    /// Replaced with a new object at the end of InitGameCtrl. Update writes its timing to static
    /// members of GameCtrlData, not to this instance.
    /// </summary>
    public GameCtrlData m_GameCtrlData;

    [HideInInspector]
    public MissionCtrl m_MissionCtrl;
    [HideInInspector]
    public MissionEntity m_MissionEntity;

    [HideInInspector]
    public CharacterGenerate m_pCharacterGenerate;

    /// <summary>
    /// Read together with isPlayerDead in GetCanHitPlayer. It is cleared on death and set again two
    /// seconds after revival.
    /// </summary>
    private bool canHitPlayer = true;

    //常用掩码
    public static LayerMask NonPlayerLayerMask;
    /// <summary>
    /// Shared layer indices and masks, filled by InitGameCtrl during Start. Until then the int
    /// fields are 0 and the LayerMask fields are empty, so code that reads them earlier gets layer
    /// 0 or no bits at all.
    /// </summary>
    public static LayerMask EnemyLayerMask;
    public static LayerMask EnemyGunMask;
    public static LayerMask MyHorseLayerMask;
    public static LayerMask GunHitLayer;
    public static int PlayerLayer = 0;
    public static LayerMask PlayerLayerMask = 0;
    public static int EnemyLayer = 0;
    public static int MyHorseLayer = 0;
    public static int DefaultLayer = 0;
    public static int AnimalLayer = 0;
    public static int ShootTargetLayer = 0;

    /// <summary>
    /// The MissionPlayer layer is removed from both GunHitLayer and EnemyGunMask, so neither the
    /// player's nor the enemies' gun masks include it.
    /// </summary>
    public static int missionPlayerLayer = 0;
    public static int CollectBoxLayer = 0;

    /// <summary>
    /// NavMesh area bitmasks. NavMeshAllMask combines the Default and Jump areas and is the mask
    /// used to snap spawn positions in Start.
    /// </summary>
    public static int NavMeshAllMask = 0;
    public static int NavMeshDefaultMask = 0;
    public static int NavMeshJumpMask = 0;

    /// <summary>
    /// Set through SetIsOnHorse, which also switches the horse sprint button. SavePlayerPos stores
    /// it as PlayerIsOnHorse so riding is restored on the next load.
    /// </summary>
    private bool isOnHorse;

    /// <summary>
    /// Stack of earlier Time.timeScale values. SetTimeScale pushes and RecoverTimeScale pops. Being
    /// static, it outlives this component and any scene change.
    /// </summary>
    private static List<float> listTimeScale = new List<float>();

    private bool isShooting;

    private bool isPlayerDead = false;

    /// <summary>
    /// SetIsHoldingGun also turns the aim-centre UI on or off to match.
    /// </summary>
    private bool isHoldingGun = false;

    //是否正在退出游戏
    private bool isExitingGame = false;
    /// <summary>
    /// Quit stores the target scene and state here, and WaitingToQuit reads them after its delay.
    /// The isExitingGame flag keeps a second Quit from overwriting them while the first is pending.
    /// </summary>
    private GameScenes gameScene;
    private SceneState sceneState;

    private bool isRoundTimeOver = false;
    public static GameCtrl GetInstance()
    {
        return instance;
    }

    private bool missionCanDrawPath = true;
    /// <summary>
    /// Quick-draw opponent. It is kept between rounds unless DestroyQdEnemyPlayer destroys it, so
    /// GenerateDrawEnemy can reactivate it instead of building a new one.
    /// </summary>
    private Player qdEnemyPlayer;

    void Awake()
    {
        // The singleton is set in Awake so that it is already available to other scripts' Start
        // methods, which Unity calls after all Awake calls in the scene.
        instance = this;
        gameCtrlEntity = new GameCtrlEntity(this);
        m_MissionEntity = new MissionEntity(m_MissionCtrl);
    }

    void InitGameCtrl()
    {
        // NameToLayer turns a layer name into an index, and shifting builds a one-bit mask. For
        // example, layer 8 gives 1 << 8 = 256, and NonPlayerLayerMask is then every bit except
        // 256.
        PlayerLayer = LayerMask.NameToLayer("Player");
        PlayerLayerMask = 1 << PlayerLayer;
        NonPlayerLayerMask = ~PlayerLayerMask;

        EnemyLayer = LayerMask.NameToLayer("Enemy");
        EnemyLayerMask = 1 << EnemyLayer;

        MyHorseLayer = LayerMask.NameToLayer("MyHorse");
        MyHorseLayerMask = 1 << MyHorseLayer;

        AnimalLayer = LayerMask.NameToLayer("Animal");

        DefaultLayer = LayerMask.NameToLayer("Default");
        // Player gun rays start from everything except the player layer, so shots never hit the
        // player's own model. Every child of that model is moved to PlayerLayer in InitPlayer.
        GunHitLayer = NonPlayerLayerMask;

        missionPlayerLayer = LayerMask.NameToLayer("MissionPlayer");
        // The MissionPlayer layer is also removed. Masking the index with 31 keeps the shift count
        // within the 32 bits of a mask, so the -1 that NameToLayer returns for a missing name
        // becomes 31.
        GunHitLayer = GunHitLayer & ~(1 << (missionPlayerLayer & 31));

        // Enemy gun rays leave out the Enemy layer and the MissionPlayer layer, so enemy shots
        // pass through other enemies.
        EnemyGunMask = ~EnemyLayerMask;
        EnemyGunMask = EnemyGunMask & ~(1 << (missionPlayerLayer & 31));
        
        // Each NavMesh area index is turned into a bit. For example, if Default were area 0 and
        // Jump area 2, NavMeshAllMask would be 1 | 4 = 5.
        NavMeshDefaultMask = 1 << NavMesh.GetNavMeshLayerFromName("Default");
        NavMeshJumpMask = 1 << NavMesh.GetNavMeshLayerFromName("Jump");
        NavMeshAllMask = NavMeshDefaultMask | NavMeshJumpMask;

        ShootTargetLayer = LayerMask.NameToLayer("ShootTarget");

        CollectBoxLayer = LayerMask.NameToLayer("Collectable");

        // m_GameCtrlData is created last, after every static mask is set.
        m_GameCtrlData = new GameCtrlData();
    }

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        // Sends the guide-enter analytics event only while the tutorial has not been played.
        if (!GameDataSave.HasPlayedTutorial)
        {
            #region GA
            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.guide_3_enter_scene, 1);
            #endregion
        }

        m_pCharacterGenerate = CharacterGenerate.GetInstance();
        m_MissionCtrl = MissionCtrl.GetInstance();
        m_pEnermyGC = EnermyGC.Instance;
        m_pEnemyFactory = EnemyFactory.Instance;
        // InitGameCtrl must run before the NavMesh sampling below. Until it runs, NavMeshAllMask
        // is 0 and no area would match.
        InitGameCtrl();

        // Full-screen drag and press input on the camera-rotate UI is forwarded to the orbit
        // camera's handlers.
        UI_Manage.GetInstance().uiCommon.uiForCameraRotate.SetDragDelegegate(CameraDragArea.Fullscreen, cameraCtrl.cameraTBOrbit.GetComponent<CameraTBOrbit>().OnDrag);
        UI_Manage.GetInstance().uiCommon.uiForCameraRotate.SetPressDelegegate(CameraDragArea.Fullscreen, cameraCtrl.cameraTBOrbit.GetComponent<CameraTBOrbit>().OnPress);
        if (MiniMapPosCtrl.GetInstance() != null)
        {
            MiniMapPosCtrl.GetInstance().InitMiniMap();
        }

        Vector3 position = Vector3.zero;
        Quaternion rotation = Quaternion.identity;

        // Fills position and rotation with the saved entry point for this scene.
        SceneInOutPosCtrl.GetInstance().GetSceneInOutPlayerPos(ref position, ref rotation);

        // SampleNavMesh moves position onto the mesh in place and reports success. If it fails,
        // the pose comes from the ModelInitPos object, and that snapped result is used whether or
        // not the second sample succeeds.
        if (MathfVec.SampleNavMesh(ref position, NavMeshAllMask))
        {
            myPlayer.gameObject.transform.position = position;
            myPlayer.gameObject.transform.rotation = rotation;
            myHorse.gameObject.transform.position = position;
            myHorse.gameObject.transform.rotation = rotation;
        }
        else
        {
            position = ModelInitPos.GetInstance().transform.position;
            rotation = ModelInitPos.GetInstance().transform.rotation;
            MathfVec.SampleNavMesh(ref position, NavMeshAllMask);
            myPlayer.gameObject.transform.position = position;
            myPlayer.gameObject.transform.rotation = rotation;
            myHorse.gameObject.transform.position = position;
            myHorse.gameObject.transform.rotation = rotation;
        }

        // The player controller starts in its initial state. It needs both the rider and the horse
        // because it controls them as a pair.
        m_pCtrlPlayer = new MyCtrlPlayer(myPlayer, myHorse, MyCtrlPlayerStates.InitialState.Instance);
        myPlayer.m_player.m_dPlayerBaseData.m_dProperty.modelType = ModelBonesType.Cowboy;
        myHorse.m_player.m_dPlayerBaseData.m_dProperty.modelType = ModelBonesType.Horse;

        // InitSceneInOutPos runs before the camera pose is read. The same position and rotation
        // variables are reused, so from here on they hold camera values, not the player's.
        SceneInOutPosCtrl.GetInstance().InitSceneInOutPos();
        SceneInOutPosCtrl.GetInstance().GetSceneInOutCameraPos(ref position, ref rotation);

        cameraCtrl.SetRotation(rotation);
        cameraCtrl.Init(myPlayer.transform, position);
        
        //初始化任务参数
        m_MissionCtrl.InitMissionData();
        // Mission data and NPCs are set up before the branch below. That branch either starts the
        // mini-game system or, during the tutorial, spawns the tutorial enemy.
        m_MissionCtrl.InitMissionNpc();

        if (GameDataSave.HasPlayedTutorial)
        {
            if (MiniGameCtrl.GetInstance() != null)
            {
                MiniGameCtrl.GetInstance().InitMiniGame();
            }
        }
        else
        {
            m_MissionCtrl.GenerateTutorialEnemy();
        }

        // Model generation is asynchronous, so the rest of setup continues in this coroutine.
        // Update already runs during the frames before it finishes.
        StartCoroutine(GeneratePlayerAndHorse());
    }

    /// <summary>
    /// 帧数更新
    /// </summary>
    void Update()
    {
        // A time scale below 0.001 counts as paused, and nothing advances, including LogicTime.
        // Otherwise the order is input, game state machine, mission state machine, player
        // controller, player, horse and enemies. Each later step sees the changes made earlier in
        // the same frame.
        if (Time.timeScale < 0.001) return;

        // updateTime is this frame's scaled delta. LogicTime adds it up, so LogicTime stops while
        // the game is paused.
        GameCtrlData.updateTime = Time.deltaTime;
        GameCtrlData.LogicTime += GameCtrlData.updateTime;

        //操作更新
        InputPool.MyUpdate(this);

        //游戏FSM更新
        gameCtrlEntity.MyUpdate();

        //任务FSM
        m_MissionEntity.MyUpdate();

        //角色FSM更新
        m_pCtrlPlayer.MyUpdate();
        m_pCtrlPlayer.ctrlPlayer.MyUpdate();
        m_pCtrlPlayer.myHorse.MyUpdate();

        //Enemy
        m_pEnemyFactory.MyUpdate();
    }

    /// <summary>
    /// Restores the most recently saved scale. Example: at scale 1, SetTimeScale(0) saves 1, and
    /// this call restores 1 and empties the list. With an empty list it calls SetTimeScale(1.0f),
    /// which also pushes the current scale and leaves one entry behind.
    /// </summary>
    public static void RecoverTimeScale()
    {
        if (listTimeScale.Count > 0)
        {
            Time.timeScale = listTimeScale[listTimeScale.Count - 1];
            listTimeScale.RemoveAt(listTimeScale.Count - 1);
        }
        else
        {
            SetTimeScale(1.0f);
        }
    }

    /// <summary>
    /// Each call saves the previous scale before replacing it, so calls nest. Starting at 1,
    /// SetTimeScale(0.5) then SetTimeScale(0) leaves [1, 0.5], and two RecoverTimeScale calls go
    /// back to 0.5 and then 1.
    /// </summary>
    public static void SetTimeScale(float time)
    {
        listTimeScale.Add(Time.timeScale);
        Time.timeScale = time;
    }

    /// <summary>
    /// Starts generating every model at once, then waits for each in turn, checking every 0.1 s, so
    /// loading takes about as long as the slowest asset. The character must be set up before guns
    /// and the knife are mounted to its bones, and the horse before riding is restored.
    /// </summary>
    IEnumerator GeneratePlayerAndHorse()
    {
        MyPlayerRealtimeData dMyPlayerRealtimeData = MyPlayerLoader.GetMyPlayerRealtimeData();
        // The cowboy config string built from head, body and pant IDs is the key later passed to
        // CommonCharacterReady and GetCommonCharacter.
        string cowboyConfig = CharacterGenerate.GetCowBoyConfig(dMyPlayerRealtimeData.head_ID, dMyPlayerRealtimeData.body_ID, dMyPlayerRealtimeData.pant_ID);
        this.StartCoroutine(this.m_pCharacterGenerate.GenerateCommonCharacter(cowboyConfig));

        GunOriData dGunOriData = GunLoader.GetGunOriData(dMyPlayerRealtimeData.gun_kind_ID);
        string configNameGunGO = MyString.GunName[dGunOriData.gun_src_index];
        this.StartCoroutine(this.m_pCharacterGenerate.GenerateGuns(configNameGunGO));

        // lastWeaponType holds one extra gun besides the equipped one, or -1 for none. Each branch
        // runs only when its slot is filled (ID >= 0) and differs from the equipped gun.
        int lastWeaponType = -1;
        string configNameLastGunGO = string.Empty;
        if (dMyPlayerRealtimeData.pistol_ID >= 0 && dMyPlayerRealtimeData.gun_kind_ID != dMyPlayerRealtimeData.pistol_ID)
        {
            lastWeaponType = dMyPlayerRealtimeData.pistol_ID;
            GunOriData dLastGunOriData = GunLoader.GetGunOriData(dMyPlayerRealtimeData.pistol_ID);
            configNameLastGunGO = MyString.GunName[dLastGunOriData.gun_src_index];
            this.StartCoroutine(this.m_pCharacterGenerate.GenerateGuns(configNameLastGunGO));
        }

        // When both branches run, this one overwrites lastWeaponType and configNameLastGunGO. Only
        // the long gun is then waited for and set up below, even though the pistol's generation
        // was also started.
        if (dMyPlayerRealtimeData.long_gun_ID >= 0 && dMyPlayerRealtimeData.gun_kind_ID != dMyPlayerRealtimeData.long_gun_ID)
        {
            lastWeaponType = dMyPlayerRealtimeData.long_gun_ID;
            GunOriData dLastGunOriData = GunLoader.GetGunOriData(dMyPlayerRealtimeData.long_gun_ID);
            configNameLastGunGO = MyString.GunName[dLastGunOriData.gun_src_index];
            this.StartCoroutine(this.m_pCharacterGenerate.GenerateGuns(configNameLastGunGO));
        }

        string configNameHorseGO = string.Empty;
        // The horse is generated only on devices not rated very bad. The same check further down
        // decides whether to wait for it or to disable the horse object.
        if (!GameSystemSetting.IsVeryBadPhone())
        {
            HorseOriData dHorseOriData = HorseLoader.GetHorseOriDataID(dMyPlayerRealtimeData.horse_ID);
            configNameHorseGO = CharacterGenerate.GetHorseConfig(dHorseOriData.src_index);
            this.StartCoroutine(this.m_pCharacterGenerate.GenerateHorse());
        }

        string configNameKnifeGO = string.Empty;
        if (dMyPlayerRealtimeData.knife_ID >= 0)
        {
            KnifeOriData dknifeOriData = KnifeLoader.GetKnifeOriData(dMyPlayerRealtimeData.knife_ID);
            configNameKnifeGO = MyString.KnifeName[dknifeOriData.knife_src_index];
            this.StartCoroutine(this.m_pCharacterGenerate.GenerateKnifes(configNameKnifeGO));
        }

        while (!this.m_pCharacterGenerate.CommonCharacterReady(cowboyConfig))
        {
            yield return new WaitForSeconds(0.1f);
        }
        // AlwaysAnimate keeps the cowboy animating even when off screen. UpdatePlayerProperty runs
        // as soon as the model exists so that speeds and health are right before play starts.
        GameObject go = this.m_pCharacterGenerate.GetCommonCharacter(cowboyConfig, AnimalType.Cowboy);
        go.animation.cullingType = AnimationCullingType.AlwaysAnimate;
        InitPlayer(go);
        UpdatePlayerProperty();

        while (!this.m_pCharacterGenerate.GunReady(configNameGunGO))
        {
            yield return new WaitForSeconds(0.1f);
        }

        // The condition checks lastWeaponType first, so with -1 the loop is skipped without
        // looking up a gun.
        while (lastWeaponType >= 0 && !this.m_pCharacterGenerate.GunReady(configNameLastGunGO))
        {
            yield return new WaitForSeconds(0.1f);
        }

        // The extra gun is set up first and the equipped gun last. InitGuns calls
        // SetCurrentGunType every time, so the final call decides which gun type is active.
        if (lastWeaponType >= 0)
        {
            InitGuns(lastWeaponType);
        }
        InitGuns(dMyPlayerRealtimeData.gun_kind_ID);

        // The knife is only waited for when a knife ID was saved, matching the branch that started
        // its generation.
        if (dMyPlayerRealtimeData.knife_ID >= 0)
        {
            while (!this.m_pCharacterGenerate.KnifeReady(configNameKnifeGO))
            {
                yield return new WaitForSeconds(0.1f);
            }
            InitKnifes(configNameKnifeGO, dMyPlayerRealtimeData.knife_ID);
        }

        if (!GameSystemSetting.IsVeryBadPhone())
        {//性能一般以上才生成马
            while (!this.m_pCharacterGenerate.HorseReady())
            {
                yield return new WaitForSeconds(0.1f);
            }
            GameObject horse = this.m_pCharacterGenerate.GetHorseGO(configNameHorseGO);
            InitHorse(horse);
            SetHorseParam(dMyPlayerRealtimeData.horse_ID);
        }
        else
        {
            // Without a horse model, the whole horse object stays disabled for this scene.
            this.myHorse.gameObject.SetActiveRecursively(false);
        }

        // Riding is restored from the save only if the controller allows it. During a FindHorse
        // mission whose target is in the current scene, the player stays on foot.
        if (GameDataSave.PlayerIsOnHorse && m_pCtrlPlayer.CanRideHorse())
        {
            bool bNeedRide = true;
            MissionBaseOriData dMissionBaseOriData = null;
            MissionType eMissionType = MissionCtrl.GetInstance().GetCurMissionType(ref dMissionBaseOriData);
            switch (eMissionType)
            {
                case MissionType.FindHorse:
                    // The active sub-mission is chosen by indexing mission_IDs with the saved
                    // MissionTypeCurrentIndex.
                    MissionFindGoodsOriData dMissionFindGoodsOriData = MissionFindGoodsLoader.GetMissionFindGoodsOriData(dMissionBaseOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                    if (dMissionFindGoodsOriData.gameScene == GameSceneCtrl.GetCurrentScene())
                    {
                        bNeedRide = false;
                    }
                    break;
            }
            if (bNeedRide)
            {
                SetPlayerOnHorse();
            }
        }

        cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1.0f);//在InitPlayerHorseRide里设置摄像机参数
        // The loading bar is told to run quickly to full. The coroutine then waits until the bar
        // reports it has finished before hiding the loading screen.
        UI_Manage.GetInstance().uiCommon.uiLoading.SetCurrentProgress(LoadingVecolity.quick, 1.0f);

        while (UI_Manage.GetInstance().uiCommon.uiLoading.GetLoadingFinished() == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Loading);
        

        // The VIP window opens at most once per day: only when the saved last-shown day differs
        // from today, the device is not very bad, and the tutorial is done.
        if (GameDataSave.LastShowVipDayTime != MathfVec.GetNativeDayTime() && !GameSystemSetting.IsVeryBadPhone() && GameDataSave.HasPlayedTutorial)
        {
            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_VipWindow_Show, null);
        }

        AudioController.GetInstance().ClearMusic(AudioName.music_main);
        AudioController.GetInstance().PlaySound(AudioName.env, 1.0f);

        myPlayer.DisableMoveCollider();
        myPlayer.EnableMoveCollider();
        myHorse.DisableMoveCollider();
        myHorse.EnableMoveCollider();

        // A saved health of 0 or less is raised to 1, so the player never starts the scene dead.
        if (MyPlayerLoader.GetMyPlayerRealtimeData().current_blood <= 0)
        {
            MyPlayerLoader.GetMyPlayerRealtimeData().current_blood = 1;//进入场景确保玩家存活
        }
        
        // These messages are sent only after every model is ready. The player becomes controlled,
        // the horse is told it is being ridden, and the game state machine starts. Every dispatch
        // in this class uses -1 as the sender.
        MessageDispatcher.Instance.DispatchMsg(-1, m_pCtrlPlayer.ctrlPlayer.m_player.ID(), FSMMessageType.BeControlled);
        MessageDispatcher.Instance.DispatchMsg(-1, myHorse.m_player.ID(), FSMMessageType.BeingRide);//Player召唤Horse
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameStart);
        // The bad-device warning is shown once; the saved flag stops it from appearing again.
        if (GameSystemSetting.IsVeryBadPhone() && GameDataSave.HasShowWarningBadPhone == false)
        {
            GameDataSave.HasShowWarningBadPhone = true;
            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Warnning_Show, null);
        }
        m_MissionCtrl.GameSceneAfterLoad();
    }

    /// <summary>
    /// Parents the generated cowboy under myPlayer at zero offset, then binds bones, head and gun
    /// look, and animation. Look is disabled for 0.5 s at first and the idle animation starts
    /// looping.
    /// </summary>
    void InitPlayer(GameObject character)
    {
        myPlayer.navMeshAgent.enabled = true;
        character.transform.parent = myPlayer.transform;
        character.transform.localPosition = new Vector3(0f, 0f, 0f);//局部坐标
        character.transform.localRotation = Quaternion.identity;

        myPlayer.SetPlayerBones(character.transform, ModelBonesType.Cowboy);
        myPlayer.FindSkinMeshRenders();
        myPlayer.SetHeadLookParam();
        myPlayer.DisableLook(LookType.head_and_gun_look, 0.5f);
        myPlayer.InitGunLookParam();
        myPlayer.animationCtrl.InitAnmation(myPlayer, character, ModelBonesType.Cowboy, AnimalType.Cowboy);
        myPlayer.animationCtrl.PlayAnimation(1.0f, AnimationType.Idle_01, true);
        {
            // Every child goes onto PlayerLayer, which GunHitLayer leaves out, so the player's own
            // rays pass through the player's body.
            Transform[] objChildren = (Transform[])character.GetComponentsInChildren<Transform>();
            foreach (Transform trans in objChildren)
            {
                trans.gameObject.layer = PlayerLayer;
            }

            SkinnedMeshRenderer[] mSMRenderlist = character.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer mSMRender in mSMRenderlist)
            {
                // The light-probe setting picks the shader. Writing sharedMaterial changes the
                // material asset for every renderer that shares it, not just this one.
                if (GameSystemSetting.ShouldPlayerUseLightProbe())//是否使用灯光混合
                {
                    mSMRender.useLightProbes = true;
                    mSMRender.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
                }
                else
                {
                    mSMRender.sharedMaterial.shader = Shader.Find("Unlit/Texture");
                }
                mSMRender.updateWhenOffscreen = true;
            }
        }

        // A blob shadow is created once, only when realtime shadows are off and none exists yet.
        // It starts inactive, and SetShadowEnable then decides whether it shows.
        if (!GameSystemSetting.ShouldShowRealtimeShadow() && myPlayer.Shadow == null)
        {
            UnityEngine.Object shadow = Resources.Load("Prefabs/Shadow");
            myPlayer.Shadow = Instantiate(shadow) as GameObject;
            myPlayer.Shadow.SetActiveRecursively(false);
            myPlayer.Shadow.transform.parent = myPlayer.gameObject.transform;
            myPlayer.Shadow.transform.localPosition = MissionCtrl.ShadowOffset;
        }
        myPlayer.SetShadowEnable(true);


        GameRegion.SetColliderRegion(ModelBonesType.Cowboy, myPlayer);

        {
            // A ColliderReceive is added to the upper arm with a back-reference to the player, and
            // the rider and horse are then linked to each other in both directions.
            ColliderReceive npcCollider = myPlayer.UpperArm.gameObject.AddComponent<ColliderReceive>();
            npcCollider.player = myPlayer;

            if (MiniMapPosCtrl.GetInstance() != null)
            {
                MiniMapCtrl.Instance.SetPlayerInfo(myPlayer.Root, cameraCtrl.transform);
            }

            myPlayer.m_player.SetMyHorseOrRider(myHorse);
            myHorse.m_player.SetMyHorseOrRider(myPlayer);
        }
    }

    /// <summary>
    /// Clears the additive bonuses and rebuilds them from clothes and VIP level, so repeated calls
    /// never stack bonuses.
    /// </summary>
    public void UpdatePlayerProperty()
    {
        m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.ClearAllData();
        ClothesLoader.AddClothesProperty(m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd);//也会添加别人所给的药品
        VipDailyBonusLoader.SetVipPropertyAdd(VipDailyBonusLoader.GetVipLevel(), m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd);//vip特权
        MyPlayerOriData dMyPlayerData = MyPlayerLoader.GetMyPlayerOriData();
        MyPlayerRealtimeData dRealPlayerData = MyPlayerLoader.GetMyPlayerRealtimeData();

        // Max health is rewritten only when it differs from base plus HpIncrease. Example: base
        // 100, HpIncrease 20 and a saved max of 100 give a new max of 120. If the max drops to 100
        // while current health is 110, current health is clamped to 100.
        if (dRealPlayerData.max_blood != m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.HpIncrease + dMyPlayerData.blood)
        {//私人诊所和任务产生的额外药品
            float newBloodPer = (float)dRealPlayerData.current_blood / (float)dRealPlayerData.max_blood;
            dRealPlayerData.max_blood = dMyPlayerData.blood + m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.HpIncrease;
            if (dRealPlayerData.current_blood > dRealPlayerData.max_blood) dRealPlayerData.current_blood = dRealPlayerData.max_blood;
            UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateBlood();
        }

        // Sprinting is off for the player on foot. Run and walk speeds get the MoveSpeedUp bonus:
        // run_speed 5 with MoveSpeedUp 0.2 gives 6. MaxSprintSpeed keeps the unboosted run_speed,
        // and the steering data is refreshed last.
        myPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
        myPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = dMyPlayerData.run_speed;//跑
        myPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = dMyPlayerData.run_speed * (1 + m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.MoveSpeedUp);
        myPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = dMyPlayerData.walk_speed * (1 + m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.MoveSpeedUp);
        myPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = dMyPlayerData.acc;//跑
        myPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = dMyPlayerData.dec;
        myPlayer.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(myPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
    }
    /// <summary>
    /// Uses the model already generated for this gun ID, so the matching GenerateGuns must have
    /// finished first. The model goes on PlayerLayer and is shaded like the character.
    /// </summary>
    void InitGuns(int gunID)
    {
        GunOriData dGunOriData = GunLoader.GetGunOriData(gunID);
        string configNameGunGO = MyString.GunName[dGunOriData.gun_src_index];

        GameObject gun = m_pCharacterGenerate.GetGunGO(configNameGunGO);
        gun.layer = PlayerLayer;
        if (GameSystemSetting.ShouldPlayerUseLightProbe())//是否使用灯光混合
        {
            gun.renderer.useLightProbes = true;
            gun.renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
        }
        else
        {
            gun.renderer.sharedMaterial.shader = Shader.Find("Unlit/Texture");
        }

        // The gun type picks the slot. A DoubleGun fills the right hand and adds a copy for the
        // left, while shotguns and rifles go in the middle slot. Other types leave every slot
        // untouched.
        GunType etype = (GunType)dGunOriData.gun_type;
        switch (etype)
        {
            case GunType.RightGun:
                myPlayer.gunR = gun;
                break;
            case GunType.DoubleGun:
                myPlayer.gunR = gun;
                myPlayer.gunL = Instantiate(gun) as GameObject;
                break;
            case GunType.LongGunShotgun:
            case GunType.LongGunRilfe:
                myPlayer.gunM = gun;
                break;
        }

        // After the slot is set, the gun type is recorded, guns are mounted, and the bullet count
        // is refreshed.
        myPlayer.SetCurrentGunType(etype);
        myPlayer.MountGunToFoot();
        myPlayer.UpdateBullets();
    }

    /// <summary>
    /// Mounts the generated knife to the right hand, then hides it. ChangedWeapon also hides it
    /// when a gun is chosen.
    /// </summary>
    void InitKnifes(string knifeConfig, int knifeID)
    {
        GameObject knife = m_pCharacterGenerate.GetKnifeGO(knifeConfig);
        if (GameSystemSetting.ShouldPlayerUseLightProbe())//是否使用灯光混合
        {
            knife.renderer.useLightProbes = true;
            knife.renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
        }
        else
        {
            knife.renderer.sharedMaterial.shader = Shader.Find("Unlit/Texture");
        }
        knife.layer = PlayerLayer;

        myPlayer.knife = knife;
        myPlayer.MountKnifeToRightHand();
        knife.SetActiveRecursively(false);
    }

    /// <summary>
    /// Parents the horse model 0.75 units back from the myHorse origin and puts all its children on
    /// MyHorseLayer. It then leaves the whole myHorse object inactive, including the new model.
    /// </summary>
    void InitHorse(GameObject horse)
    {
        horse.transform.parent = this.myHorse.transform;
        horse.transform.localPosition = new Vector3(0f, 0f, -0.75f);//局部坐标
        horse.transform.localRotation = Quaternion.identity;

        myHorse.SetPlayerBones(horse.transform, ModelBonesType.Horse);
        myHorse.FindSkinMeshRenders();
        GameRegion.SetColliderRegion(ModelBonesType.Horse, myHorse);
        myHorse.animationCtrl.InitAnmation(myHorse, horse, ModelBonesType.Horse, AnimalType.Horse1);
        myHorse.animationCtrl.PlayAnimation(1.0f, AnimationType.horseRideIdle01_horse, true);

        {
            Transform[] objChildren = (Transform[])horse.GetComponentsInChildren<Transform>();
            foreach (Transform trans in objChildren)
            {
                trans.gameObject.layer = MyHorseLayer;
            }

            SkinnedMeshRenderer[] mSMRenderlist = horse.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer mSMRender in mSMRenderlist)
            {
                if (GameSystemSetting.ShouldPlayerUseLightProbe())//是否使用灯光混合
                {
                    mSMRender.useLightProbes = true;
                    mSMRender.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
                }
                else
                {
                    mSMRender.sharedMaterial.shader = Shader.Find("Unlit/Texture");
                }
                mSMRender.updateWhenOffscreen = true;
            }
        }
        myHorse.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Unlike the player, the horse may sprint. Speeds, acceleration and sprint timing come from
    /// the horse table, health is reset to full, and the controller's horse timers are set from the
    /// same row.
    /// </summary>
    public void SetHorseParam(int horseID)
    {
        myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = true;

        HorseOriData dHorseData = HorseLoader.GetHorseOriDataID(horseID);
        myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = dHorseData.run_speed;
        myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = dHorseData.walk_speed;
        myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = dHorseData.acc;//跑
        myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.SprintAcc = dHorseData.sprintAcc;
        myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = dHorseData.dec;
        myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = dHorseData.max_run_speed;
        myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintTime = dHorseData.max_run_time;
        myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.SprintRecoverTime = dHorseData.max_run_recover_time;
        myHorse.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);
        myHorse.m_player.m_dPlayerBaseData.m_dProperty.m_dMaxBlood =  dHorseData.blood;
        myHorse.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood = dHorseData.blood;
        m_pCtrlPlayer.m_dMyCtrlPlayerData.m_tHorseTimeCtrl.InitHorseParam(m_pCtrlPlayer, dHorseData);
    }

    /// <summary>
    /// Puts the player in the saddle, switches the camera to its riding position and gives the
    /// horse joystick-driven movement.
    /// </summary>
    public void SetPlayerOnHorse()
    {
        m_pCtrlPlayer.InitPlayerHorseRide(this.myPlayer.transform);
        cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithHorse, 1.0f);
        myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
    }

    /// <summary>
    /// Detaches the current horse model, clones it as the replacement, and sets up the clone with
    /// the saved horse's stats. The old model plays its fall animation and is destroyed 3 s later
    /// by GCMyhorse.
    /// </summary>
    public void MyHorseDie()
    {
        GameObject curHorse = this.myHorse.Root.gameObject;
        curHorse.transform.parent = null;

        GameObject newHorse = Instantiate(curHorse) as GameObject;
        InitHorse(newHorse);
        SetHorseParam(MyPlayerLoader.GetMyPlayerRealtimeData().horse_ID);

        curHorse.animation.CrossFade(AnimationType.horseFallOff_horse.ToString(), 0.3f);
        StartCoroutine(GCMyhorse(3.0f, curHorse));
    }

    /// <summary>
    /// The horse is deactivated before DestroyImmediate, so it disappears at once even if other
    /// code still holds a reference to it.
    /// </summary>
    IEnumerator GCMyhorse(float time, GameObject horse)
    {
        yield return new WaitForSeconds(time);
        horse.SetActiveRecursively(false);
        DestroyImmediate(horse);
    }

    /// <summary>
    /// Waits for the new gun model, then removes the old models in the same category. For a pistol
    /// type that is both hands; for a long gun it is the middle slot. Guns of the other category
    /// are mounted again.
    /// </summary>
    IEnumerator GenerateGun(int gunID)
    {
        GunOriData dGunOriData = GunLoader.GetGunOriData(gunID);
        string configNameGunGO = MyString.GunName[dGunOriData.gun_src_index];

        yield return StartCoroutine(m_pCharacterGenerate.GenerateGuns(configNameGunGO));

        switch ((GunType)dGunOriData.gun_type)
        {
            case GunType.RightGun:
            case GunType.DoubleGun:
                if (myPlayer.gunR != null)
                {//防止不回调
                    Destroy(myPlayer.gunR.gameObject);
                    myPlayer.gunR = null;
                }
                if (myPlayer.gunL != null)
                {//防止不回调
                    Destroy(myPlayer.gunL.gameObject);
                    myPlayer.gunL = null;
                }
                if (myPlayer.gunM != null)
                {
                    myPlayer.MountGunToFoot();
                }
                
                break;
            case GunType.LongGunShotgun:
            case GunType.LongGunRilfe:
                if (myPlayer.gunM != null)
                {//防止不回调
                    Destroy(myPlayer.gunM.gameObject);
                    myPlayer.gunM = null;
                }
                if (myPlayer.gunL != null || myPlayer.gunR != null)
                {
                    myPlayer.MountGunToFoot();//没挂载的时候会失败
                }
                
                break;
        }

        // InitGuns attaches the new model, then the saved gun_kind_ID is updated. The controller
        // and the shoot and reload buttons are told about the change.
        InitGuns(gunID);
        MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID = gunID;
        MessageDispatcher.Instance.DispatchMsg(-1, m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_ChangedWeapon);
        UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
    }

    /// <summary>
    /// Waits for the knife model, removes any old knife, and sends the guns back to their foot and
    /// back mounts before the new knife is mounted to the right hand.
    /// </summary>
    IEnumerator GenerateKnife(int knifeID)
    {
        KnifeOriData dKnifeOriData = KnifeLoader.GetKnifeOriData(knifeID);
        string configNameKnifeGO = MyString.KnifeName[dKnifeOriData.knife_src_index];

        yield return StartCoroutine(m_pCharacterGenerate.GenerateKnifes(configNameKnifeGO));

        if (myPlayer.knife != null)
        {//防止不回调
            Destroy(myPlayer.knife.gameObject);
            myPlayer.knife = null;
        }
        if (myPlayer.gunR != null || myPlayer.gunL != null)
        {
            myPlayer.SetGunMount(Player.GunMountPos.DoubleFoots);
        }
        if (myPlayer.gunM != null)
        {
            myPlayer.SetGunMount(Player.GunMountPos.MiddleBack);
        }


        InitKnifes(configNameKnifeGO, knifeID);
        MessageDispatcher.Instance.DispatchMsg(-1, m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_ChangedWeapon);
        UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
    }

    /// <summary>
    /// Returns the nearest active enemy in front of me and within HeadLookMaxLength, or null.
    /// Example: with a limit of 10 (100 squared), an enemy 6 m ahead (36) wins over one 8 m ahead
    /// (64), and an enemy behind is skipped.
    /// </summary>
    public Player GetHeadLookTarget(Player me)
    {
        Player pPlayer = null;
        List<PlayerBase> enemyList = m_pEnemyFactory.GetActivePlayer();

        float fMaxLenSQ = ParamData.HeadLookMaxLength * ParamData.HeadLookMaxLength;
        float fMinLenSQ = float.MaxValue;
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                Player currPlayer = enemyList[i].m_dPlayer;
                Vector3 vDirection = currPlayer.GetPosition() - me.GetPosition();
                vDirection.y = 0;

                // Sqrt holds the squared 3D distance. The facing test uses the flattened
                // vDirection, so height differences do not affect whether an enemy counts as in
                // front.
                float Sqrt = (currPlayer.GetPosition() - me.GetPosition()).sqrMagnitude;//平方根
                if (Sqrt <= fMaxLenSQ && Vector3.Dot(vDirection.normalized, me.Heading()) > 0 && Sqrt < fMinLenSQ)
                {
                    fMinLenSQ = Sqrt;
                    pPlayer = currPlayer;
                }
            }
        }

        return pPlayer;
    }

    public List<PlayerBase> GetEnermyActiveList()
    {
        return m_pEnemyFactory.GetActivePlayer();
    }

    /// <summary>
    /// Starting the coroutine by name lets the StopCoroutine call by the same name cancel a request
    /// still waiting for its model, so only the latest pick finishes. isUsingGun changes right
    /// away, before the model is ready.
    /// </summary>
    public void GenerateWeapon(int kindID, bool isGun)
    {
        MyPlayerRealtimeData dRealPlayerData = MyPlayerLoader.GetMyPlayerRealtimeData();
        if (isGun)
        {
            dRealPlayerData.isUsingGun = true;
            StopCoroutine("GenerateGun");
            StartCoroutine("GenerateGun", kindID);
        }
        else
        {
            dRealPlayerData.isUsingGun = false;
            StopCoroutine("GenerateKnife");
            StartCoroutine("GenerateKnife", kindID);
        }
    }

    /// <summary>
    /// Switches to an already-loaded weapon or falls back to GenerateWeapon. Choosing the gun
    /// already in use, or the knife while the knife is already in use, returns without doing
    /// anything.
    /// </summary>
    public void ChangedWeapon(int kindID, bool isGun)
    {
        MyPlayerRealtimeData dRealPlayerData = MyPlayerLoader.GetMyPlayerRealtimeData();

        if (isGun)
        {
            // Any knife is hidden as soon as a gun is chosen, even when the method then returns
            // early.
            if (myPlayer.knife != null)
            {
                myPlayer.knife.SetActiveRecursively(false);
            }
            if (dRealPlayerData.isUsingGun && dRealPlayerData.gun_kind_ID == kindID)
            {
                return;
            }
        }
        else
        {
            if (!dRealPlayerData.isUsingGun)
            {
                return;
            }
        }

        // If the slot the chosen gun needs is empty, the model must be generated. Example:
        // switching to a DoubleGun while only gunR exists goes through GenerateWeapon.
        if (isGun)
        {
            GunOriData dGunOriData = GunLoader.GetGunOriData(kindID);
            switch ((GunType)dGunOriData.gun_type)
            {
                case GunType.RightGun:
                    if (myPlayer.gunR == null)
                    {
                        GenerateWeapon(kindID, isGun);
                        return;
                    }
                    break;
                case GunType.DoubleGun:
                    if (myPlayer.gunR == null || myPlayer.gunL == null)
                    {
                        GenerateWeapon(kindID, isGun);
                        return;
                    }
                    break;
                case GunType.LongGunShotgun:
                case GunType.LongGunRilfe:
                    if (myPlayer.gunM == null)
                    {
                        GenerateWeapon(kindID, isGun);
                        return;
                    }
                    break;
            }
            // The models are already present, so the guns are mounted again and the type, saved
            // state and bullet count are updated on the spot.
            myPlayer.MountGunToFoot();

            myPlayer.SetCurrentGunType((GunType)dGunOriData.gun_type);
            dRealPlayerData.isUsingGun = true;
            dRealPlayerData.gun_kind_ID = kindID;
            myPlayer.UpdateBullets();
        }
        else
        {
            if (myPlayer.knife == null)
            {
                GenerateWeapon(kindID, isGun);
                return;
            }

            // Both gun mount points are set before the knife is mounted to the right hand, which
            // moves pistols to the feet and a long gun to the back.
            myPlayer.SetGunMount(Player.GunMountPos.DoubleFoots);
            myPlayer.SetGunMount(Player.GunMountPos.MiddleBack);

            myPlayer.SetCurrentGunType(GunType.Knife);
            myPlayer.MountKnifeToRightHand();
            dRealPlayerData.isUsingGun = false;
            myPlayer.knife.SetActiveRecursively(false);
        }

        // Every switch that does not return early ends by notifying the controller and refreshing
        // the shoot and reload buttons.
        MessageDispatcher.Instance.DispatchMsg(-1, m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_ChangedWeapon);
        UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
    }

    /// <summary>
    /// The new horse ID is saved first. During a RideHorseBack mission the method returns right
    /// after, so stats and look change only later, when the horse is set up from the saved ID.
    /// </summary>
    public void ChangeHorse(int ID)
    {
        MissionBaseOriData dMissionBaseOriData = null;
        MissionType eMissionType = MissionCtrl.GetInstance().GetCurMissionType(ref dMissionBaseOriData);
        MyPlayerLoader.GetMyPlayerRealtimeData().horse_ID = ID;
        HorseOriData dHorseData;
        switch (eMissionType)
        {
            case MissionType.RideHorseBack:
                return;
        }
        SetHorseParam(ID);

        dHorseData = HorseLoader.GetHorseOriDataID(ID);

        // The material is recoloured only when a horse model exists. Very bad devices have none.
        if (myHorse.Root != null)
        {
            m_pCharacterGenerate.ChangeHorseMaterial(myHorse.Root.gameObject, CharacterGenerate.GetHorseConfig(dHorseData.src_index), null);
        }
    }
    /// <summary>
    /// The clothes model is swapped in a coroutine, but property bonuses are recalculated right
    /// away without waiting for the new model.
    /// </summary>
    public void ChangeClothes(ClothesType type, int ID)
    {
        if (myPlayer.Root != null)
        {
            StartCoroutine(ChangePlayerClothes(myPlayer.Root.gameObject, type, ID, GameCtrl.PlayerLayer));
        }
        UpdatePlayerProperty();
    }

    /// <summary>
    /// After the clothes are regenerated, the shadow is switched off and on so its state is applied
    /// again to the new model.
    /// </summary>
    IEnumerator ChangePlayerClothes(GameObject playerObject, ClothesType type, int ID, LayerMask layer)
    {
        string config = string.Empty;
        config = MyString.CowboyClothesName[ID];
        yield return StartCoroutine(m_pCharacterGenerate.GenerateClothes(playerObject, type, config, layer, null));
        myPlayer.SetShadowEnable(false);
        myPlayer.SetShadowEnable(true);
    }

    public void BuyedBullets()
    {
        myPlayer.UpdateBullets();
    }
    /// <summary>
    /// Reloading is handled by the controller's state machine; this only sends it a message.
    /// </summary>
    public void ReloadBullets()
    {
        MessageDispatcher.Instance.DispatchMsg(-1, m_pCtrlPlayer.ID(), FSMMessageType.MyCtrl_ReloadBullets);
    }
    public void SetIsOnHorse(bool onHorse)
    {
        isOnHorse = onHorse;
        UI_Manage.GetInstance().uiPlayingUICreator.SetHorseSprintEnable(onHorse);
    }

    public bool GetIsOnHorse()
    {
        return isOnHorse;
    }

    public void SetIsShooting(bool _isShooting)
    {
        isShooting = _isShooting;
    }

    public bool GetIsShooting()
    {
        return isShooting;
    }

    public bool GetIsPlayerDead()
    {
        return isPlayerDead;
    }

    /// <summary>
    /// Death turns hits off at once. Revival turns them back on after 2 s: revive at time t and
    /// hits resume at t + 2. If the player dies again within those 2 s, GetCanHitPlayer still
    /// returns false because it also checks isPlayerDead.
    /// </summary>
    public void SetIsPlayerDead(bool isDead)
    {
        isPlayerDead = isDead;
        if (isDead)
        {
            SetCanHitPlayer(false);
        }
        else
        {
            StartCoroutine(SetCanHitPlayer(2.0f, true));
        }

    }
    public bool GetCanHitPlayer()
    {
        return canHitPlayer && !isPlayerDead;
    }

    /// <summary>
    /// Waits the given time, then applies the value. It is used for the delay after revival.
    /// </summary>
    IEnumerator SetCanHitPlayer(float time, bool canHit)
    {
        yield return new WaitForSeconds(time);
        SetCanHitPlayer(canHit);
    }

    public void SetCanHitPlayer(bool canHit)
    {
        canHitPlayer = canHit;
    }

    public bool GetIsHoldingGun()
    {
        return isHoldingGun;
    }

    public void SetIsHoldingGun(bool isHoldGun)
    {
        isHoldingGun = isHoldGun;
        UI_Manage.GetInstance().uiPlayingUICreator.EnableAimCenterUI(isHoldingGun);
    }

    public bool GetMissionCanDrawPath()
    {
        return missionCanDrawPath;
    }

    public void SetMissionCanDrawPath(bool canDraw)
    {
        missionCanDrawPath = canDraw;
    }

    /// <summary>
    /// Scenes that need a download open the download UI instead of quitting. Otherwise the first
    /// call stores its target and locks out later calls. If the mission handles the exit itself,
    /// GameSceneExit returns true and the lock is released so a later Quit can try again.
    /// </summary>
    public void Quit(GameScenes scene, SceneState state)
    {
        if (GameSceneDownload.NeedDownloadScene(scene))
        {
            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Downloading_Show, new UIDownloadPara(scene, state, DownloadingCall.GamePlaying));
        }
        else
        {
            if (!isExitingGame)
            {
                isExitingGame = true;
                gameScene = scene;
                sceneState = state;
                if (!MissionCtrl.GetInstance().GameSceneExit(scene))
                {
                    // Started by name with a 0.02 s delay before the scene is left.
                    StartCoroutine("WaitingToQuit", 0.02f);
                }
                else
                {
                    isExitingGame = false;
                }
            }
        }
    }

    //等待游戏
    IEnumerator WaitingToQuit(float WaitingTime)
    {
        // Hides the playing UI, shows loading, clears blood effects and map hints, then saves
        // position and data. SetTimeScale(1.0f) pushes the old scale onto the static list, so that
        // entry is still there after the scene loads.
        yield return new WaitForSeconds(WaitingTime);
        UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Hide, null);
        UI_Manage.GetInstance().uiCommon.Show(UICommonType.Loading, null);
        UI_Manage.GetInstance().uiPlayingUIBloods.DestroyAllBlood();
        UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyAllHints();
        SavePlayerPos();
        if (MiniMapCtrl.Instance != null)
        {
            MiniMapCtrl.Instance.ClearPath();
            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyAllHints();
        }
        GameDataSave.SaveDatas();
        GameCtrl.SetTimeScale(1.0f);

        // Returning to the COMMON state starts the main music again. Other states only stop the
        // ambient sound.
        if (sceneState == SceneState.COMMON)
        {
            AudioController.GetInstance().ClearMusic(AudioName.env);
            AudioController.GetInstance().PlaySound(AudioName.music_main, 1.0f);
        }
        else
        {
            AudioController.GetInstance().ClearMusic(AudioName.env);
        }
        GameSceneCtrl.LoadingScene(gameScene, sceneState);
    }

    /// <summary>
    /// Unity passes true when the app goes to the background, so position is saved then.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SavePlayerPos();
        }
    }

    /// <summary>
    /// Writes the scene, position, rotation and riding flag, lets the mission save its own state,
    /// then saves everything together. PlayerHasBurn is set to true on every save.
    /// </summary>
    public void SavePlayerPos()
    {
        GameDataSave.PlayerHasBurn = true;
        GameDataSave.CurrentSceneID = (int)GameSceneCtrl.GetCurrentScene();
        GameDataSave.CurrentPlayerPosition = m_pCtrlPlayer.GetPosition();
        GameDataSave.CurrentPlayerRotation = m_pCtrlPlayer.GetRotation().eulerAngles;
        GameDataSave.PlayerIsOnHorse = GetIsOnHorse();
        m_MissionCtrl.SaveGameData();
        GameDataSave.SaveDatas();
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Marks the tutorial and all its steps as done, both in the save and in the achievement data.
    /// </summary>
    public static void FinishedTutorial()
    {
        GameDataSave.PlayerHasBurn = true;
        GameDataSave.HasPlayedTutorial = true;
        GameDataSave.TutorialHasRideHorse = true;
        GameDataSave.TutorialMapFinshed = true;
        GameDataSave.TutorialStoreFinshed = true;
        AchievementLoader.GetAchievementRealtimeData().finish_guide = true;
    }
    /// <summary>
    /// Puts the save back into its tutorial-start state. The long-gun slot is emptied, the pistol
    /// becomes the equipped gun, health is restored to full, and gun ownership and bullet counts
    /// are reset from the tables.
    /// </summary>
    public static void RecoverTutorial()
    {
        GameDataSave.PlayerHasBurn = false;
        GameDataSave.HasPlayedTutorial = false;
        GameDataSave.TutorialHasRideHorse = false;
        GameDataSave.TutorialMapFinshed = false;
        GameDataSave.TutorialStoreFinshed = false;
        GameDataSave.PlayerIsOnHorse = false;//主动骑马
        AchievementLoader.GetAchievementRealtimeData().finish_guide = false;
        MyPlayerRealtimeData dMyPlayerData = MyPlayerLoader.GetMyPlayerRealtimeData();
        dMyPlayerData.long_gun_ID = -1;
        dMyPlayerData.gun_kind_ID = dMyPlayerData.pistol_ID;
        dMyPlayerData.current_blood = dMyPlayerData.max_blood;
        dMyPlayerData.isUsingGun = true;
        GunLoader.GetGunRealtimeData(121).own = false;
        GunLoader.GetGunRealtimeData(0).bulletsNum = 2;
        GameDataSave.PistolBullet = BulletLoader.GetBulletOriData(0).origin_own;
        GameDataSave.ShotgunBullet = BulletLoader.GetBulletOriData(1).origin_own;
    }
    /// <summary>
    /// Each Accept method forces scale 1 through SetTimeScale, so the old scale is saved for a
    /// later RecoverTimeScale, and then asks the game state machine to begin.
    /// </summary>
    public void AcceptShootGame()
    {
        SetTimeScale(1.0f);
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameShootPracticeBegin);
    }

    /// <summary>
    /// Uses gun_ID from the player's base data, not the gun currently equipped.
    /// </summary>
    public void GenereSpGun()
    {
        string gunName = CharacterGenerate.GetGunResourceName(MyPlayerLoader.GetMyPlayerOriData().gun_ID);
        StartCoroutine(GenerateSpGun(gunName));
    }

    /// <summary>
    /// After generation the model is stored in gunR, shaded like the player's weapons, and mounted
    /// to the right hand. Any earlier gunR reference is replaced.
    /// </summary>
    IEnumerator GenerateSpGun(string gunName)
    {
        yield return StartCoroutine(m_pCharacterGenerate.GenerateGuns(gunName));

        myPlayer.gunR = m_pCharacterGenerate.GetGunGO(gunName);
        myPlayer.gunR.layer = PlayerLayer;
        if (GameSystemSetting.ShouldPlayerUseLightProbe())//是否使用灯光混合
        {
            myPlayer.gunR.renderer.useLightProbes = true;
            myPlayer.gunR.renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
        }
        else
        {
            myPlayer.gunR.renderer.sharedMaterial.shader = Shader.Find("Unlit/Texture");
        }
        myPlayer.SetGunMount(Player.GunMountPos.RightHand);
    }

    public void SetRoundTimeOver(bool timeover)
    {
        isRoundTimeOver = timeover;
    }

    public bool GetRoundTimeOver()
    {
        return isRoundTimeOver;
    }

    public void ShootPracticeGunHit(ShootTargetCollider shootTargetCollider)
    {
        if (ShootPracticeCtrl.currentTargetHitSuccess == false && shootTargetCollider.shootTarget == ShootPracticeCtrl.currentShootTarget)
        {
            ShootPracticeCtrl.currentTargetHitSuccess = true;
            ShootPracticeCtrl.shootTargetCollider = shootTargetCollider;
            MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameShootPracticeHitSuccess);
        }
    }

    public void SpGameOverLeave()
    {
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameShootPracticeLeave);
    }

    public void SpShootingGiveUp()
    {
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameShootPracticeGiveUp);
    }

    public void AcceptDrawGame()
    {
        SetTimeScale(1.0f);
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameQuickDrawBegin);
    }

    public void GenereQdGun()
    {
        string gunName = CharacterGenerate.GetGunResourceName(MyPlayerLoader.GetMyPlayerOriData().gun_ID);
        StartCoroutine(GenerateQdGun(gunName));
    }

    /// <summary>
    /// Same as GenerateSpGun, except that the light-probe choice follows the AI setting and the gun
    /// is mounted at the right foot.
    /// </summary>
    IEnumerator GenerateQdGun(string gunName)
    {
        yield return StartCoroutine(m_pCharacterGenerate.GenerateGuns(gunName));
        myPlayer.gunR = m_pCharacterGenerate.GetGunGO(gunName);
        myPlayer.gunR.layer = PlayerLayer;
        if (GameSystemSetting.ShouldAIUseLightProbe())//是否使用灯光混合
        {
            myPlayer.gunR.renderer.useLightProbes = true;
            myPlayer.gunR.renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
        }
        else
        {
            myPlayer.gunR.renderer.sharedMaterial.shader = Shader.Find("Unlit/Texture");
        }

        myPlayer.SetGunMount(Player.GunMountPos.RightFoot);
    }

    /// <summary>
    /// Reuses the opponent from an earlier round by reactivating it and registering it again with
    /// the enemy factory. A round with no opponent yet starts the async build instead.
    /// </summary>
    public void GenerateDrawEnemy(int currentRound)
    {
        if (qdEnemyPlayer != null)
        {
            qdEnemyPlayer.SetActive(true);
            qdEnemyPlayer.PlayQdIdle();
            m_pEnemyFactory.SetEnemyParent(qdEnemyPlayer.transform, true);

            m_pEnemyFactory.RegisterPlayerBase(this.qdEnemyPlayer.m_player);

            // This shadow starts active, unlike the player's, which starts inactive.
            if (!GameSystemSetting.ShouldShowRealtimeShadow() && this.qdEnemyPlayer.Shadow == null)
            {
                UnityEngine.Object shadow = Resources.Load("Prefabs/Shadow");
                qdEnemyPlayer.Shadow = Instantiate(shadow) as GameObject;
                qdEnemyPlayer.Shadow.SetActiveRecursively(true);
                qdEnemyPlayer.Shadow.transform.parent = qdEnemyPlayer.gameObject.transform;
                qdEnemyPlayer.Shadow.transform.localPosition = MissionCtrl.ShadowOffset;
            }
            // The opponent gets InitState before GameQuickDrawBegin, so it resets first and then
            // enters the duel.
            MessageDispatcher.Instance.DispatchMsg(-1, qdEnemyPlayer.m_player.ID(), FSMMessageType.InitState);
            MessageDispatcher.Instance.DispatchMsg(-1, qdEnemyPlayer.m_player.ID(), FSMMessageType.GameQuickDrawBegin);
        }
        else
        {
            StartCoroutine(GennerateQdEnemy(currentRound));
        }
    }

    /// <summary>
    /// Rounds 1 to 5 use fixed outfits. Later rounds pick a random body from 8 to 15 (Range
    /// excludes 16) that differs from the body passed in, with head = body - 8 and pant = body + 8.
    /// Example: a body of 12 gives head 4 and pant 20.
    /// </summary>
    void GetAIQdClothes(int currentRound, ref int headID, ref int bodyID, ref int pantID)
    {
        int tempID = bodyID;
        switch (currentRound)
        {
            case 1:
                headID = 5;
                bodyID = 11;
                pantID = 22;
                break;
            case 2:
                headID = 1;
                bodyID = 14;
                pantID = 20;
                break;
            case 3:
                headID = 3;
                bodyID = 10;
                pantID = 17;
                break;
            case 4:
                headID = 7;
                bodyID = 12;
                pantID = 18;
                break;
            case 5:
                headID = 4;
                bodyID = 9;
                pantID = 23;
                break;
            default:
                // tempID starts equal to bodyID, so at least one draw happens. If the incoming
                // body is outside 8 to 15, the first draw is kept.
                while (tempID == bodyID)
                {
                    tempID = UnityEngine.Random.Range(8, 16);
                }
                bodyID = tempID;
                headID = tempID - 8;
                pantID = tempID + 8;
                break;
        }
    }

    /// <summary>
    /// Starts from the player's base outfit, replaces it with the round's outfit, reuses a cached
    /// model when EnermyGC has one and otherwise generates and fits one out. Then it adds a gun and
    /// places the opponent at the quick-draw start point.
    /// </summary>
    IEnumerator GennerateQdEnemy(int currentRound)
    {
        MyPlayerOriData dMyPlayerData = MyPlayerLoader.GetMyPlayerOriData();

        GameObject enermy = null;

        // The opponent always uses gun ID 0.
        int randomGunID = 0;
        int body = dMyPlayerData.body_ID;
        int head = dMyPlayerData.head_ID;
        int pant = dMyPlayerData.pant_ID;

        GetAIQdClothes(currentRound, ref head, ref body, ref pant);
        string configNameEnermyGO = CharacterGenerate.GetCowBoyConfig(head, body, pant);

        // Only newly generated models go through AddCowboyComponent. Cached models already have
        // those components.
        if (m_pEnermyGC.GameObjectHas(configNameEnermyGO))
        {
            enermy = m_pEnermyGC.GameObjectGet(configNameEnermyGO);
        }
        else
        {
            yield return StartCoroutine(m_pCharacterGenerate.GenerateCommonCharacter(configNameEnermyGO));
            enermy = m_pCharacterGenerate.GetCommonCharacter(configNameEnermyGO, AnimalType.Cowboy);
            AddCowboyComponent(enermy);
        }
        string configNameGun = CharacterGenerate.GetGunResourceName(randomGunID);
        yield return StartCoroutine(m_pCharacterGenerate.GenerateGuns(configNameGun));

        //设置父节点
        Transform[] enermyChildren = (Transform[])enermy.GetComponentsInChildren<Transform>();
        // Layers are set again here so that a cached model is also on EnemyLayer before it is
        // parented under the enemy root.
        for (int i = 0; i < enermyChildren.Length; i++)
        {
            Transform enermyChild = enermyChildren[i];
            enermyChild.gameObject.layer = EnemyLayer;
        }
        m_pEnemyFactory.SetEnemyParent(enermy.transform, true);
        qdEnemyPlayer = enermy.GetComponent<Player>();

        //设置对象的初始位置
        Transform enemyTransform = QuickDrawPosCtrl.GetInstance().EnemyStartPos;
        // The navigation agent is off while the opponent is moved to the start pose and turned by
        // its yaw only, then turned back on.
        qdEnemyPlayer.SetNavMesEnable(false);
        qdEnemyPlayer.SetPosition(enemyTransform.position);
        qdEnemyPlayer.SetRotation(enemyTransform.rotation.eulerAngles.y);
        qdEnemyPlayer.SetNavMesEnable(true);
        //加载武器
        qdEnemyPlayer.gunR = m_pCharacterGenerate.GetGunGO(configNameGun);
        qdEnemyPlayer.gunR.layer = EnemyLayer;
        if (GameSystemSetting.ShouldAIUseLightProbe())//是否使用灯光混合
        {
            qdEnemyPlayer.gunR.renderer.useLightProbes = true;
            qdEnemyPlayer.gunR.renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
        }
        else
        {
            qdEnemyPlayer.gunR.renderer.sharedMaterial.shader = Shader.Find("Unlit/Texture");
        }
        qdEnemyPlayer.SetGunMount(Player.GunMountPos.RightFoot);

        m_pEnemyFactory.RegisterPlayerBase(qdEnemyPlayer.m_player);

        // The opponent's speeds copy the player's base values without bonuses and without
        // sprinting.
        qdEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = false;
        qdEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxSprintSpeed = dMyPlayerData.run_speed;//跑
        qdEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxRunSpeed = dMyPlayerData.run_speed;
        qdEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed = dMyPlayerData.walk_speed;
        qdEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.NormalAcc = dMyPlayerData.acc;//跑
        qdEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.Dec = dMyPlayerData.dec;
        qdEnemyPlayer.m_dPlayerData.steering.m_dSteerData.SetMaxSpeed(qdEnemyPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed);

        qdEnemyPlayer.animationCtrl.PlayAnimation(1.0f, 0f, AnimationType.duelIdle01, true);
        MessageDispatcher.Instance.DispatchMsg(-1, qdEnemyPlayer.m_player.ID(), FSMMessageType.InitState);
        MessageDispatcher.Instance.DispatchMsg(-1, qdEnemyPlayer.m_player.ID(),FSMMessageType.GameQuickDrawBegin);

        if (!GameSystemSetting.ShouldShowRealtimeShadow() && this.qdEnemyPlayer.Shadow == null)
        {
            UnityEngine.Object shadow = Resources.Load("Prefabs/Shadow");
            qdEnemyPlayer.Shadow = Instantiate(shadow) as GameObject;
            qdEnemyPlayer.Shadow.SetActiveRecursively(true);
            qdEnemyPlayer.Shadow.transform.parent = qdEnemyPlayer.gameObject.transform;
            qdEnemyPlayer.Shadow.transform.localPosition = MissionCtrl.ShadowOffset;
        }
    }

    /// <summary>
    /// Adds everything a bare cowboy model needs to act as an enemy: layers, shaders, a Player, an
    /// AnimationCtrl and a NavMeshAgent with a 0.3 radius. It then sets up the player data, bones,
    /// animation and collider regions on the same object.
    /// </summary>
    void AddCowboyComponent(GameObject enermy)
    {
        enermy.name = "Enemy Cowboy";
        if (enermy.animation != null)
        {
            enermy.animation.cullingType = AnimationCullingType.AlwaysAnimate;
        }

        //设置子控件的相关参数
        Transform[] enermyChildren = (Transform[])enermy.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < enermyChildren.Length; i++)
        {
            Transform enermyChild = enermyChildren[i];
            enermyChild.gameObject.layer = EnemyLayer;
        }

        //设置渲染相关数据
        SkinnedMeshRenderer[] enermyChildRenderers = (SkinnedMeshRenderer[])enermy.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < enermyChildRenderers.Length; i++)
        {
            SkinnedMeshRenderer enermyChildRenderer = enermyChildRenderers[i];
            if (GameSystemSetting.ShouldAIUseLightProbe())//是否使用灯光混合
            {
                enermyChildRenderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");
                enermyChildRenderer.useLightProbes = true;
            }
            else
            {
                enermyChildRenderer.sharedMaterial.shader = Shader.Find("Unlit/Texture");
            }
            enermyChildRenderer.updateWhenOffscreen = true;
        }

        Player player = enermy.AddComponent<Player>();

        AnimationCtrl animationCtrl = enermy.AddComponent<AnimationCtrl>();
        player.SetPosition(ModelInitPos.GetInstance().transform.position);
        NavMeshAgent navMeshAgent = enermy.AddComponent<NavMeshAgent>();
        navMeshAgent.radius = 0.3f;
        navMeshAgent.enabled = true;

        // InitPlayer runs after the AnimationCtrl and agent are added and before the bones are
        // bound, so the bone binding and animation setup work on an already-initialised Player.
        player.InitPlayer(PlayerBaseType.Cowboy);
        player.SetPlayerBones(enermy.transform, ModelBonesType.Cowboy);
        player.animationCtrl.InitAnmation(player, enermy, ModelBonesType.Cowboy, AnimalType.Cowboy);
        player.m_player.m_dPlayerBaseData.m_dProperty.modelType = ModelBonesType.Cowboy;

        GameRegion.SetColliderRegion(ModelBonesType.Cowboy, player);
    }

    /// <summary>
    /// Counts as success only once the opponent exists and is active, which the async build reaches
    /// after several frames.
    /// </summary>
    public bool GetGenerateEnemySuccess()
    {
        return qdEnemyPlayer != null && qdEnemyPlayer.IsActive();
    }

    public Player GetQdEnemyPlayer()
    {
        return qdEnemyPlayer;
    }

    public void QdShootingGiveUp()
    {
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameQuickDrawGiveUp);
    }

    public void QdGameOverLeave()
    {
        SetTimeScale(1.0f);
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameQuickDrawLeave);
    }

    public void QdGameOverRetry()
    {
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameQuickDrawRetry);
    }

    /// <summary>
    /// Removes the opponent's shadow, deactivates it and unregisters it from the enemy factory. It
    /// is destroyed and the reference cleared only when the device setting asks for that; otherwise
    /// it stays for reuse.
    /// </summary>
    public void DestroyQdEnemyPlayer()
    {
        if (qdEnemyPlayer == null) return;
        qdEnemyPlayer.RecoverQdMoveLeftRightParent();
        m_pEnemyFactory.DeleteEnemyShadow(qdEnemyPlayer.gameObject.transform);
        qdEnemyPlayer.SetActive(false);
        m_pEnemyFactory.DeletePlayerBase(qdEnemyPlayer.m_player);

        if (GameSystemSetting.ShouldDestroyQdEnemy())
        {
            Destroy(qdEnemyPlayer.gameObject);
            qdEnemyPlayer = null;
        }
    }

    /// <summary>
    /// Like the other Accept methods, this forces scale 1 with the old scale saved, then starts the
    /// horse-ride game through the game state machine.
    /// </summary>
    public void AcceptRideGame()
    {
        SetTimeScale(1.0f);
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameHorseRideBegin);
    }

    public void HrGameGiveUp()
    {
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameHorseRideGiveUp);
    }

    public void HrGameOverLeave()
    {
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameHorseRideLeave);
    }

    public void HrGameOverRetry()
    {

    }

    /// <summary>
    /// Starts the dart game the same way: scale 1 with the old scale saved, then a begin message to
    /// the game state machine.
    /// </summary>
    public void AcceptDartGame()
    {
        SetTimeScale(1.0f);
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameDartBegin);
    }

    public void DartGameGiveUp()
    {
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameDartGiveUp);
    }

    public void DartGameOverLeave()
    {
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameDartLeave);
    }
    public void DartGameOverRetry()
    {

    }

    /// <summary>
    /// Starts the twenty-one game the same way. Its give-up and leave methods only send messages to
    /// the game state machine.
    /// </summary>
    public void AcceptTwentyOneGame()
    {
        SetTimeScale(1.0f);
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameTwentyOneBegin);
    }

    public void TwentyOneGameGiveUp()
    {
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameTwentyOneGiveUp);
    }

    public void TwentyOneGameOverLeave()
    {
        MessageDispatcher.Instance.DispatchMsg(-1, gameCtrlEntity.ID(), FSMMessageType.GameTwentyOneLeave);
    }
}
