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
            // The shop's model stage (the menu's shop shows the player, horse, weapons, supplies and chests), and
            // the character maker it asks for the models (a game scene's comes with GameCommonCtrl).
            Root<CharacterGenerate>();
            Wired<UI_Shop_Model>(2000, 0);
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

        // The game scenes, named as LoadNextScene loads them. Ground from -100 to 100 on x and z. GameSceneDownload:
        // UI_Downloading's download button needs GameSceneDownload.GetInstance() in these scenes too. GameSceneCtrl
        // comes last: its Awake adds the gameplay objects (Prefabs/GameCommonCtrl), which find the scene's objects.
        GameScene("NoviceVillage", () =>
        {
            Exits(Exit(SceneInOutType.PlayerBurn, 0, 0, 0), Exit(SceneInOutType.ToBar, 0, 12, 180), Exit(SceneInOutType.ToCanyon, 30, 0, 90));
            Missions(ScenePosType.NV_TutorialMoveTarget1, ScenePosType.NV_TutorialRunTarget2, ScenePosType.NV_TutorialEnemyBurnPos1,
                ScenePosType.NV_TutorialPlayerWalkFrom, ScenePosType.NV_TutorialPlayerWalkTo, ScenePosType.NV_GameFinishWalkFrom,
                ScenePosType.NV_GameFinishWalkTo, ScenePosType.NV_PoliceStation, ScenePosType.NV_PoliceWarrant,
                ScenePosType.NV_DilapidatedHouse, ScenePosType.NV_StableMission, ScenePosType.NV_StableGroom,
                ScenePosType.NV_StableHorse, ScenePosType.NV_StableGroomB, ScenePosType.NV_StableHorseB,
                ScenePosType.NV_Blacksmith, ScenePosType.NV_GoodsDropA, ScenePosType.NV_GoodsDropB, ScenePosType.NV_GoodsDropC);
            Wired<NoviceVillageSceneReference>(-20, 0);
            QuickDraw(-20, 20);
            ShootPractice(-20, -20);
            HorseRide(20, -20);
        });
        GameScene("bar", () =>
        {
            Exits(Exit(SceneInOutType.ToNoviceVillage, 0, -6, 0));
            Missions(ScenePosType.Bar_BarOwner, ScenePosType.Bar_BarDancer, ScenePosType.Bar_BarDrink, ScenePosType.Bar_BarCup,
                ScenePosType.Bar_BarWaiter, ScenePosType.Bar_PlayerWakeUp);
            DartPosCtrl dart = Wired<DartPosCtrl>(6, 6);
            Place(dart.PlayerPos, 6, 8);
            Place(dart.DartBoard, 6, 11, 1.7f);
            // The board's face can be hit (its collider); the dart camera draws over the game's main camera.
            dart.DartBoard.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.34f, 0.34f, 0.02f);
            dart.CamDart.depth = 1;
            Place(dart.DartStartPos, 6, 8.5f, 1.5f);
            Place(dart.CamNormalPos, 6, 7, 1.8f);
            Place(dart.CamTargetPos, 6, 10, 1.7f);
            TwentyOnePosCtrl twentyOne = Wired<TwentyOnePosCtrl>(-6, 6);
            Place(twentyOne.PlayerPos, -6, 8);
            // The waiter's round (PermanentNpcLineCtrl line 0): from his marker to the bar owner's and the tables.
            PermanentNpcLineCtrl lines = Root<PermanentNpcLineCtrl>();
            PermanentNpcPosCtrl line = Point("WaiterLine", lines.transform, -25, 40).gameObject.AddComponent<PermanentNpcPosCtrl>();
            lines.listLines = new System.Collections.Generic.List<PermanentNpcPosCtrl> { line };
            line.posList = new System.Collections.Generic.List<PermanentNpcPos>();
            foreach (Vector2 p in new[] { new Vector2(-25, 40), new Vector2(-45, 40), new Vector2(-6, 10), new Vector2(6, 10) })
            {
                PermanentNpcPos pos = Point("PermanentNpcPos", line.transform, p.x, p.y).gameObject.AddComponent<PermanentNpcPos>();
                pos.WaitingTime = 3;
                line.posList.Add(pos);
            }
        });
        GameScene("Canyon", () =>
        {
            Exits(Exit(SceneInOutType.ToNoviceVillage, 0, -20, 0), Exit(SceneInOutType.ToCell, -20, 0, 90),
                Exit(SceneInOutType.ToCemetery, 20, 0, 270), Exit(SceneInOutType.ToForest, 0, 20, 180));
            Missions(ScenePosType.Canyon_CemeteryZombies, ScenePosType.Canyon_ForestKillAnimal, ScenePosType.Canyon_CellKillAnimal,
                ScenePosType.Canyon_MissionEnemyA, ScenePosType.Canyon_MissionEnemyB, ScenePosType.Canyon_MissionEnemyC,
                ScenePosType.Canyon_MissionEnemyD);
            QuickDraw(-40, 20);
            HorseRide(40, -20);
        });
        GameScene("cell", () =>
        {
            Exits(Exit(SceneInOutType.ToCanyon, 0, -10, 0));
            Missions(ScenePosType.Cell_HorseHide, ScenePosType.Cell_NpcBurnA, ScenePosType.Cell_MissionEnemyA, ScenePosType.Cell_MissionEnemyB);
        });
        GameScene("Cemetery", () =>
        {
            Exits(Exit(SceneInOutType.ToCanyon, 0, -10, 0));
            Missions(ScenePosType.Cemetery_MissionEnemyA, ScenePosType.Cemetery_MissionEnemyB, ScenePosType.Cemetery_MissionEnemyC,
                ScenePosType.Cemetery_ArriveWaitZombiesA, ScenePosType.Cemetery_ArriveWaitZombiesB, ScenePosType.Cemetery_ArriveWaitZombiesC,
                ScenePosType.Cemetery_GoodsDropA, ScenePosType.Cemetery_GoodsDropB, ScenePosType.Cemetery_GoodsDropC);
        });
        GameScene("Forest", () =>
        {
            Exits(Exit(SceneInOutType.ToCanyon, 0, -20, 0), Exit(SceneInOutType.ToMine, 0, 20, 180));
            Missions(ScenePosType.Forest_SaveNPC, ScenePosType.Forest_MissionKillOgre, ScenePosType.Forest_GoodsDropA,
                ScenePosType.Forest_GoodsDropB, ScenePosType.Forest_GoodsDropC);
            HorseRide(20, -20);
        });
        GameScene("Mine", () =>
        {
            Exits(Exit(SceneInOutType.ToForest1, 0, -10, 0), Exit(SceneInOutType.ToForest2, 0, 10, 180));
            Missions(ScenePosType.Mine_DestinationA, ScenePosType.Mine_DestinationB, ScenePosType.Mine_DestinationC,
                ScenePosType.Mine_DestinationD, ScenePosType.Mine_DestinationE);
        });
        GameScene("ForMinYUI", () => { Exits(); Missions(); });
    }

    // What every game scene has around its own objects.
    static void GameScene(string name, System.Action own)
    {
        Runtime.RegisterScene(name, () =>
        {
            Root<GameSceneDownload>();
            Root<ModelInitPos>();
            Root<ScenePosCtrl>();
            MiniMap();
            EnemyPosCtrl enemies = Root<EnemyPosCtrl>();
            foreach (Vector2 p in new[] { new Vector2(-60, -60), new Vector2(60, 60) })
                enemies.listPolicePos.Add(Point("PolicePos", enemies.transform, p.x, p.y));
            own();
            // As the menu's backdrop the scene gets no gameplay objects: the shop's model stage asks for the character
            // maker that GameCommonCtrl brings in play.
            if (GameSceneCtrl.GetCurrentSceneState() == SceneState.ForUI) Root<CharacterGenerate>();
            Wired<UI_Shop_Model>(2000, 0);
            Root<GameSceneCtrl>();
        });
    }

    // A root object named after its component.
    static T Root<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    // An empty object at (x, y, z) under parent.
    static Transform Point(string name, Transform parent, float x, float z, float y = 0f)
    {
        Transform t = new GameObject(name).transform;
        t.parent = parent;
        t.position = new Vector3(x, y, z);
        return t;
    }

    static void Place(Transform t, float x, float z, float y = 0f)
    {
        t.position = new Vector3(x, y, z);
    }

    // A scene object whose references were set in the editor: the engine's template of the component (each
    // reference a child named after its field), put at (x, z).
    static T Wired<T>(float x, float z) where T : Component
    {
        T c = (T)Object.Instantiate(Resources.Load(typeof(T).Name, typeof(T)));
        c.gameObject.name = typeof(T).Name;
        c.transform.position = new Vector3(x, 0, z);
        return c;
    }

    // A way in and out: the player stands at (x, z) facing yaw when coming in, the door (its trigger, the
    // follow button) is 4 m behind, the camera starts behind and above the player.
    static SceneInOutPos Exit(SceneInOutType type, float x, float z, float yaw)
    {
        SceneInOutPos exit = new GameObject(type.ToString()).AddComponent<SceneInOutPos>();
        exit.type = type;
        exit.transform.position = new Vector3(x, 0, z);
        exit.transform.rotation = Quaternion.Euler(0, yaw, 0);
        exit.TransmitEffect = Point("TransmitEffect", exit.transform, x, z);
        exit.TransmitEffect.localPosition = new Vector3(0, 0, -4);
        exit.CameraInitPos = Point("CameraInitPos", exit.transform, x, z);
        exit.CameraInitPos.localPosition = new Vector3(0, 3, -6);
        exit.CameraInitPos.localRotation = Quaternion.identity;
        return exit;
    }

    static void Exits(params SceneInOutPos[] exits)
    {
        SceneInOutPosCtrl ctrl = Root<SceneInOutPosCtrl>();
        ctrl.sceneInOutList = new System.Collections.Generic.List<SceneInOutPos>(exits);
        foreach (SceneInOutPos exit in exits) exit.transform.parent = ctrl.transform;
    }

    // The mission markers of the scene, in a row at z = 40.
    static void Missions(params ScenePosType[] types)
    {
        MissionPosCtrl ctrl = Root<MissionPosCtrl>();
        for (int i = 0; i < types.Length; i++)
        {
            MissionPos pos = Point(types[i].ToString(), ctrl.transform, -45 + 5 * i, 40).gameObject.AddComponent<MissionPos>();
            pos.posType = types[i];
            ctrl.missionPosList.Add(pos);
        }
    }

    // The ground's corners, and the mini map's own plane far away (its corners, the tunnel map's for the Mine).
    static void MiniMap()
    {
        MiniMapPosCtrl ground = Root<MiniMapPosCtrl>();
        ground.LeftTop = Point("LeftTop", ground.transform, -100, 100);
        ground.RightTop = Point("RightTop", ground.transform, 100, 100);
        ground.LeftDown = Point("LeftDown", ground.transform, -100, -100);
        ground.RightDown = Point("RightDown", ground.transform, 100, -100);

        MiniMapCtrl map = Wired<MiniMapCtrl>(1000, 0);
        map.miniCtrl.miniMapCtrl = map;
        map.fullScreenCtrl.miniMapCtrl = map;
        Place(map.leftTopMapTrans, 950, 50);
        Place(map.RightTopMapTrans, 1050, 50);
        Place(map.LeftDownMapTrans, 950, -50);
        Place(map.RightDownMapTrans, 1050, -50);
        Place(map.leftTopMapTrans_Tunnel, 950, 50);
        Place(map.RightTopMapTrans_Tunnel, 1050, 50);
        Place(map.LeftDownMapTrans_Tunnel, 950, -50);
        Place(map.RightDownMapTrans_Tunnel, 1050, -50);
        Place(map.CircleCenter, 1000, 0);
        Place(map.CircleEdge, 1000, 20);
        Place(map.miniCtrl.miniCameraTrans, 1000, 0, 50);
        Place(map.miniCtrl.pathY, 1000, 0, 1);
    }

    static void QuickDraw(float x, float z)
    {
        QuickDrawPosCtrl qd = Wired<QuickDrawPosCtrl>(x, z);
        Place(qd.MissionReceivePos, x, z);
        Place(qd.DrawCenterPos, x - 10, z);
        Place(qd.PlayerStartPos, x - 10, z - 8);
        Place(qd.PlayerDrawPos, x - 10, z - 5);
        Place(qd.EnemyStartPos, x - 10, z + 8);
        Place(qd.EnemyDrawPos, x - 10, z + 5);
        Place(qd.CamDrawPos, x - 10, z - 8, 2);
    }

    static void ShootPractice(float x, float z)
    {
        ShootPracticePosCtrl sp = Wired<ShootPracticePosCtrl>(x, z);
        Place(sp.MissionReceivePos, x, z);
        Place(sp.ShootPracticePos, x - 10, z);
        Place(sp.SpCamPos, x - 10, z - 3, 2);
        Place(sp.SpCamLookPoint, x - 10, z + 10, 1);
        ShootTargetCtrl targets = Root<ShootTargetCtrl>();
        targets.transform.parent = sp.ShootTargets.transform;
        targets.listPosition = new System.Collections.Generic.List<ShootTarget>();
        for (int i = 0; i < 3; i++)
        {
            ShootTarget target = Wired<ShootTarget>(x - 14 + 4 * i, z + 10);
            target.transform.parent = targets.transform;
            targets.listPosition.Add(target);
        }
    }

    static void HorseRide(float x, float z)
    {
        HorseRidePosCtrl hr = Wired<HorseRidePosCtrl>(x, z);
        Place(hr.MissionReceivePos, x, z);
        Place(hr.PlayerPos, x, z + 5);
        Place(hr.DestinationPos, x, z + 60);
    }
}
