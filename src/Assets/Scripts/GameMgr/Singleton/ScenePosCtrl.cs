/*
 * Turns a ScenePosType into a scene Transform by forwarding to the controller that owns that kind
 * of point. Entry and exit points come from SceneInOutPosCtrl and mission points from
 * MissionPosCtrl. Minigame pickup points come from HorseRidePosCtrl, ShootPracticePosCtrl,
 * QuickDrawPosCtrl, TwentyOnePosCtrl and DartPosCtrl. GetSceneJumpPos adds a routing step: from
 * the scene being left and the scene wanted, it picks the exit of the current scene that leads
 * that way, then resolves that exit through GetScenePos. Every helper controller is reached
 * through its static GetInstance, so each case depends on that instance being available when it is
 * asked for.
 */
using UnityEngine;

public class ScenePosCtrl : MonoInstance<ScenePosCtrl>
{
    /// <summary>
    /// instance is inherited from the MonoInstance base class.
    /// </summary>
    public static ScenePosCtrl GetInstance()
    {
        return instance;
    }
	
	/// <summary>
	/// Runs the value through several switches in turn. Each case label names a different member,
	/// so at most one case assigns transformRef. A value with no case, such as ScenePosType.Null,
	/// returns null. SceneInOutPosCtrl cases read .transform off the object returned; all other
	/// cases receive a Transform directly.
	/// </summary>
	public Transform GetScenePos(ScenePosType scenePosType)
    {
        Transform transformRef = null;
        switch (scenePosType)//*****TO NV OK**********
        {
            // The SceneInOutType requested need not match the ScenePosType name; for example,
            // NV_Burn asks for PlayerBurn.
            case ScenePosType.NV_Burn: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.PlayerBurn).transform; break;
            case ScenePosType.NV_ToBar: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToBar).transform; break;
            case ScenePosType.NV_ToCanyon: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToCanyon).transform; break;
            // MissionPosCtrl cases forward the very same ScenePosType value to GetMissionPosition.
            case ScenePosType.NV_PoliceStation: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_PoliceStation); break;
            case ScenePosType.NV_PoliceWarrant: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_PoliceWarrant); break;
            case ScenePosType.NV_DilapidatedHouse: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_DilapidatedHouse); break;
			
            case ScenePosType.NV_StableMission: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_StableMission); break;
            case ScenePosType.NV_StableGroom: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_StableGroom); break;
            case ScenePosType.NV_StableHorse: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_StableHorse); break;
            case ScenePosType.NV_StableGroomB: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_StableGroomB); break;
            case ScenePosType.NV_StableHorseB: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_StableHorseB); break;
			
            // Minigame pickup points come from each minigame's own controller rather than from
            // MissionPosCtrl. NV_ShootPractice uses the overload of GetSpMissionPos that returns a
            // Transform.
            case ScenePosType.NV_RideHorse: transformRef = HorseRidePosCtrl.GetInstance().GetMissionReceivePos(); break;
            case ScenePosType.NV_ShootPractice: transformRef = ShootPracticePosCtrl.GetInstance().GetSpMissionPos(); break;
            case ScenePosType.NV_QuickDraw: transformRef = QuickDrawPosCtrl.GetInstance().GetMissionReceivePos(); break;
            case ScenePosType.NV_Blacksmith: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_Blacksmith); break;
			
            case ScenePosType.Bar_TwentyOne: transformRef = TwentyOnePosCtrl.GetInstance().GetMissionReceivePos(); break;
            case ScenePosType.Bar_Dart: transformRef = DartPosCtrl.GetInstance().GetMissionReceivePos(); break;
            // The bar's only exit listed here leads back to the village.
            case ScenePosType.Bar_ToNV: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToNoviceVillage).transform; break;
			
            case ScenePosType.Bar_BarOwner: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Bar_BarOwner); break;
            case ScenePosType.Bar_BarDancer: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Bar_BarDancer); break;
            case ScenePosType.Bar_BarDrink: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Bar_BarDrink); break;
            case ScenePosType.Bar_BarCup: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Bar_BarCup); break;
            case ScenePosType.Bar_BarWaiter: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Bar_BarWaiter); break;
			
            case ScenePosType.Bar_PlayerWakeUp: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Bar_PlayerWakeUp); break;
        }
        // Tutorial and ending walk points, all resolved by MissionPosCtrl.
        switch (scenePosType)//*****TUTORIAL ok*****
        {
            case ScenePosType.NV_TutorialMoveTarget1: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_TutorialMoveTarget1); break;
            case ScenePosType.NV_TutorialRunTarget2: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_TutorialRunTarget2); break;
            case ScenePosType.NV_TutorialEnemyBurnPos1: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_TutorialEnemyBurnPos1); break;
			
			
            case ScenePosType.NV_TutorialPlayerWalkFrom: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_TutorialPlayerWalkFrom); break;
            case ScenePosType.NV_TutorialPlayerWalkTo: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_TutorialPlayerWalkTo); break;
            case ScenePosType.NV_GameFinishWalkFrom: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_GameFinishWalkFrom); break;
            case ScenePosType.NV_GameFinishWalkTo: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_GameFinishWalkTo); break;
        }
        // Canyon exits to four neighbouring scenes, plus canyon mission spots.
        switch (scenePosType)//*****TO CANYON OK*****
        {
            case ScenePosType.Canyon_ToCell: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToCell).transform; break;
            case ScenePosType.Canyon_ToCemetery: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToCemetery).transform; break;
            case ScenePosType.Canyon_ToForest: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToForest).transform; break;
            // Canyon_ToNoviceVillage and Bar_ToNV both request ToNoviceVillage from whatever
            // SceneInOutPosCtrl instance GetInstance returns at the time of the call.
            case ScenePosType.Canyon_ToNoviceVillage: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToNoviceVillage).transform; break;
			
            case ScenePosType.Canyon_CemeteryZombies: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_CemeteryZombies); break;
            case ScenePosType.Canyon_ForestKillAnimal: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_ForestKillAnimal); break;
            case ScenePosType.Canyon_CellKillAnimal: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_CellKillAnimal); break;
        }
        // The cell has one exit, back to the canyon.
        switch (scenePosType)//*****TO CELL OK******
        {
            case ScenePosType.Cell_HorseHide: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cell_HorseHide); break;
            // NV_ToCanyon, Cell_ToCanyon, Forest_ToCanyon and Cemetery_ToCanyon all request the
            // same SceneInOutType.ToCanyon. The result depends only on the SceneInOutPosCtrl
            // instance in place at the call.
            case ScenePosType.Cell_ToCanyon: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToCanyon).transform; break;
			
            case ScenePosType.Cell_NpcBurnA: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cell_NpcBurnA); break;
            case ScenePosType.Cell_MissionEnemyA: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cell_MissionEnemyA); break;
            case ScenePosType.Cell_MissionEnemyB: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cell_MissionEnemyB); break;
        }
        // Five mine destinations, A to E, all forwarded to MissionPosCtrl.
        switch (scenePosType)//*****TO MINE OK*****
        {
            case ScenePosType.Mine_DestinationA: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Mine_DestinationA); break;
            case ScenePosType.Mine_DestinationB: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Mine_DestinationB); break;
            case ScenePosType.Mine_DestinationC: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Mine_DestinationC); break;
            case ScenePosType.Mine_DestinationD: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Mine_DestinationD); break;
            case ScenePosType.Mine_DestinationE: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Mine_DestinationE); break;
        }
        // Canyon_MissionEnemyA to D, forwarded to MissionPosCtrl.
        switch (scenePosType)//*****TO CEMETERY OK*
        {
            case ScenePosType.Canyon_MissionEnemyA: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_MissionEnemyA); break;
            case ScenePosType.Canyon_MissionEnemyB: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_MissionEnemyB); break;
            case ScenePosType.Canyon_MissionEnemyC: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_MissionEnemyC); break;
            case ScenePosType.Canyon_MissionEnemyD: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Canyon_MissionEnemyD); break;
        }
        // Forest exits to the canyon and the mine, plus two forest mission spots.
        switch (scenePosType)//*****TO FOREST OK*****
        {
            case ScenePosType.Forest_ToCanyon: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToCanyon).transform; break;
            case ScenePosType.Forest_ToMine: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToMine).transform; break;
            case ScenePosType.Forest_SaveNPC: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Forest_SaveNPC); break;
            case ScenePosType.Forest_MissionKillOgre: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Forest_MissionKillOgre); break;
        }
        // Item drop points for the village, cemetery and forest, the cemetery's mission and
        // zombie-wait spots, and the mine and cemetery exits.
        switch (scenePosType)
        {
            case ScenePosType.NV_GoodsDropA: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_GoodsDropA); break;
            case ScenePosType.NV_GoodsDropB: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_GoodsDropB); break;
            case ScenePosType.NV_GoodsDropC: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.NV_GoodsDropC); break;
            case ScenePosType.Cemetery_MissionEnemyA: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_MissionEnemyA); break;
            case ScenePosType.Cemetery_MissionEnemyB: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_MissionEnemyB); break;
            case ScenePosType.Cemetery_MissionEnemyC: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_MissionEnemyC); break;
            case ScenePosType.Cemetery_ArriveWaitZombiesA: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_ArriveWaitZombiesA); break;
            case ScenePosType.Cemetery_ArriveWaitZombiesB: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_ArriveWaitZombiesB); break;
            case ScenePosType.Cemetery_ArriveWaitZombiesC: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_ArriveWaitZombiesC); break;
            case ScenePosType.Cemetery_GoodsDropA: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_GoodsDropA); break;
            case ScenePosType.Cemetery_GoodsDropB: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_GoodsDropB); break;
            case ScenePosType.Cemetery_GoodsDropC: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Cemetery_GoodsDropC); break;
            case ScenePosType.Forest_GoodsDropA: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Forest_GoodsDropA); break;
            case ScenePosType.Forest_GoodsDropB: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Forest_GoodsDropB); break;
            case ScenePosType.Forest_GoodsDropC: transformRef = MissionPosCtrl.GetInstance().GetMissionPosition(ScenePosType.Forest_GoodsDropC); break;

            // The mine has two forest exits. GetMineJump only ever returns Mine_ToForest1, so
            // Mine_ToForest2 is reached only by calling GetScenePos directly.
            case ScenePosType.Mine_ToForest1: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToForest1).transform; break;
            case ScenePosType.Mine_ToForest2: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToForest2).transform; break;
            case ScenePosType.Cemetery_ToCanyon: transformRef = SceneInOutPosCtrl.GetInstance().GetSceneInOutPos(SceneInOutType.ToCanyon).transform; break;
        }		
        // Still null if no case matched.
        return transformRef;
    }

    /// <summary>
    /// Two steps: a helper chosen by fromScene maps toScene to one of fromScene's exits, then
    /// GetScenePos turns that exit into a Transform. A fromScene with no case stays
    /// ScenePosType.Null and returns null. Example: Canyon to Mine gives Canyon_ToForest, which
    /// resolves SceneInOutType.ToForest.
    /// </summary>
    public Transform GetSceneJumpPos(GameScenes fromScene, GameScenes toScene)
    {
        ScenePosType scenePosType = ScenePosType.Null;
        // Each helper knows only the exits of its own scene.
        switch (fromScene)
        {
            case GameScenes.NoviceVillage: scenePosType = GetNoviceVillageJump(toScene); break;
            case GameScenes.Bar: scenePosType = GetBarJump(toScene); break;
            case GameScenes.Canyon: scenePosType = GetCanyonJump(toScene); break;
            case GameScenes.Cell: scenePosType = GetCellJump(toScene); break;
            case GameScenes.Cemetery: scenePosType = GetCemeteryJump(toScene); break;
            case GameScenes.Forest: scenePosType = GetForestJump(toScene); break;
            case GameScenes.Mine: scenePosType = GetMineJump(toScene); break;
        }
        Transform transformRef = GetScenePos(scenePosType);
        return transformRef;
    }
    /// <summary>
    /// From the village, the bar has its own exit and every other listed scene goes out by the
    /// canyon exit. Asking for the village itself, or for an unlisted scene, gives Null and so a
    /// null Transform.
    /// </summary>
    private ScenePosType GetNoviceVillageJump(GameScenes scene)
    {
        ScenePosType scenePosType = ScenePosType.Null;
        switch (scene)
        {
            case GameScenes.NoviceVillage:
                break;
            case GameScenes.Bar:
                scenePosType = ScenePosType.NV_ToBar;
                break;

            case GameScenes.Cell:
            case GameScenes.Canyon:
            case GameScenes.Forest:
            case GameScenes.Mine:
            case GameScenes.Cemetery:
                scenePosType = ScenePosType.NV_ToCanyon;
                break;
        }
        return scenePosType;
    }
    /// <summary>
    /// The bar has one exit, so toScene is ignored and every request, even one for the bar itself,
    /// returns Bar_ToNV.
    /// </summary>
    private ScenePosType GetBarJump(GameScenes scene)
    {
        ScenePosType scenePosType = ScenePosType.Bar_ToNV;
        return scenePosType;
    }
    /// <summary>
    /// The canyon is the hub. Village and bar share the village exit, cell and cemetery have their
    /// own exits, and forest and mine share the forest exit. Canyon to itself gives Null.
    /// </summary>
    private ScenePosType GetCanyonJump(GameScenes scene)
    {
        ScenePosType scenePosType = ScenePosType.Null;
        switch (scene)
        {
            case GameScenes.NoviceVillage:
            case GameScenes.Bar:
                scenePosType = ScenePosType.Canyon_ToNoviceVillage;
                break;
            case GameScenes.Canyon:
                break;

            case GameScenes.Cell:
                scenePosType = ScenePosType.Canyon_ToCell;
                break;
            case GameScenes.Cemetery:
                scenePosType = ScenePosType.Canyon_ToCemetery;
                break;
            case GameScenes.Forest:
            case GameScenes.Mine:
                scenePosType = ScenePosType.Canyon_ToForest;
                break;
        }
        return scenePosType;
    }
    /// <summary>
    /// Every listed destination, the cell included, maps to the canyon exit; only a GameScenes
    /// value not listed gives Null.
    /// </summary>
    private ScenePosType GetCellJump(GameScenes scene)
    {
        ScenePosType scenePosType = ScenePosType.Null;
        switch (scene)
        {
            case GameScenes.NoviceVillage:
            case GameScenes.Cell:
            case GameScenes.Canyon:
            case GameScenes.Forest:
            case GameScenes.Bar:
            case GameScenes.Mine:
            case GameScenes.Cemetery:
                scenePosType = ScenePosType.Cell_ToCanyon;
                break;
        }
        return scenePosType;
    }
    /// <summary>
    /// Same pattern as GetCellJump: every listed destination, the cemetery included, leaves by
    /// Cemetery_ToCanyon.
    /// </summary>
    private ScenePosType GetCemeteryJump(GameScenes scene)
    {
        ScenePosType scenePosType = ScenePosType.Null;
        switch (scene)
        {
            case GameScenes.NoviceVillage:
            case GameScenes.Cell:
            case GameScenes.Canyon:
            case GameScenes.Forest:
            case GameScenes.Bar:
            case GameScenes.Mine:
            case GameScenes.Cemetery:
                scenePosType = ScenePosType.Cemetery_ToCanyon;
                break;
        }
        return scenePosType;
    }
    /// <summary>
    /// The mine is the only scene reached without going through the canyon. Every other listed
    /// scene, the forest included, uses Forest_ToCanyon.
    /// </summary>
    private ScenePosType GetForestJump(GameScenes scene)
    {
        ScenePosType scenePosType = ScenePosType.Null;
        switch (scene)
        {
            case GameScenes.NoviceVillage:
            case GameScenes.Cell:
            case GameScenes.Canyon:
            case GameScenes.Forest:
            case GameScenes.Bar:
            case GameScenes.Cemetery:
                scenePosType = ScenePosType.Forest_ToCanyon;
                break;

            case GameScenes.Mine:
                scenePosType = ScenePosType.Forest_ToMine;
                break;
        }
        return scenePosType;
    }
    /// <summary>
    /// Every listed destination leaves by Mine_ToForest1; Mine_ToForest2 is never chosen here.
    /// </summary>
    private ScenePosType GetMineJump(GameScenes scene)
    {
        ScenePosType scenePosType = ScenePosType.Null;
        switch (scene)
        {
            case GameScenes.NoviceVillage:
            case GameScenes.Cell:
            case GameScenes.Canyon:
            case GameScenes.Forest:
            case GameScenes.Bar:
            case GameScenes.Mine:
            case GameScenes.Cemetery:
                scenePosType = ScenePosType.Mine_ToForest1;
                break;
        }
        return scenePosType;
    }
}
