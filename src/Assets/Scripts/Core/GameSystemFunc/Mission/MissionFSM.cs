/*
 * Five singleton states each run one small stage of a mission for a MissionEntity: killing tracked
 * enemies, clearing hostile NPCs, playing a mini-game, finding and mounting a horse, and riding a
 * horse back to hand it over. Each state's Enter resets its own sub-state enum on
 * entity.m_dMissiondata. Execute then advances that sub-state on each call, and OnMessage reacts
 * to Telegrams sent through MessageDispatcher. Most stages end by calling FinishedSmallStage on
 * the mission controller, while the mini-game stage reports a win through WinOneSmallGame. The
 * states share m_tTimeRegulator, m_tFirstTimeRegulator, m_bTag and m_dTargetPlayer on the mission
 * data, so a value left by one stage is seen by the next unless its Init resets it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

#region KillEnemySmallGame
namespace MissionStates
{
    /// <summary>
    /// Stage that removes each tracked enemy as it dies and finishes only when no enemies remain
    /// and every must-pick drop they left has been picked up; a timed variant also shows a
    /// countdown.
    /// </summary>
    class KillEnemyState : State<MissionEntity>
    {
        /// <summary>
        /// Lazily created shared instance; the state holds no per-mission data, so all progress
        /// lives on the MissionEntity passed into each method and one instance can serve any
        /// entity.
        /// </summary>
        private static KillEnemyState instance;
        /// <summary>
        /// The private constructor leaves Instance as the only way to get the state.
        /// </summary>
        private KillEnemyState() { }
        public static KillEnemyState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new KillEnemyState();
                }
                return instance;
            }
        }

        /// <summary>
        /// Enter only resets the sub-state; the mission configuration is read on the first Execute
        /// call, in the Init case.
        /// </summary>
        public override void Enter(MissionEntity entity)
        {
            entity.m_dMissiondata.m_sCurKillEnemyState = KillEnemyStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurKillEnemyState)
            {
                case KillEnemyStates.Init:
                    {
                        // The record comes from the main mission line when one has been received,
                        // otherwise from the branch mission, and both expose mission_IDs for the
                        // lookup below.
                        int missionID = 0;
                        MissionBaseOriData missionOriData = null;
                        if (GameDataSave.ReceivedCurMissionMain)
                        {
                            missionID = GameDataSave.ReadMissionMainID();
                            missionOriData = MissionMainLoader.GetMissionOriData(missionID);
                        }
                        else
                        {
                            missionID = GameDataSave.ReadMissionBranchID();
                            missionOriData = MissionBranchLoader.GetMissionBranchOriData(missionID);
                        }
                        // The current stage's kill-enemy settings are found through the
                        // mission_IDs entry at MissionTypeCurrentIndex; an index past the end of
                        // mission_IDs throws here.
                        MissionKillEnemyOriData oriData
                            = MissionKillEnemyLoader.GetMissionKillEnemyOriData(missionOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);

                        // A limit of zero or less means no countdown is set up; a limit of 90, for
                        // example, hands 90.0f to the mission timer.
                        if (oriData.mission_limited_time > 0)
                        {
                            UI_Manage.GetInstance().uiPlayingUICreator.SetMissionTimeRegulator((float)oriData.mission_limited_time);
                        }

                        // Init runs once per entry; the first ambient-sound check is scheduled one
                        // second after the stage starts.
                        entity.m_dMissiondata.m_sCurKillEnemyState = KillEnemyStates.Killing;
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(1.0f);
                    }
                    break;
                case KillEnemyStates.Killing:
                    // Each time the period ends, the next check is rescheduled before the sound
                    // plays, so the ambience keeps repeating while enemies remain.
                    if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd())
                    {
                        // Random.Range with float bounds picks a value from 4 to 6 seconds, so the
                        // ambient sound does not play on a fixed beat.
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(4.0f, 6.0f));
                        {
                            // Zombie ambience takes priority, and the ogre sound plays only when
                            // no zombies are left; with neither type present nothing plays.
                            if (entity.ContainZombies())
                            {
                                AudioController.GetInstance().PlaySound(AudioName.zombie_bg, 0.7f);
                            }
                            else if (entity.ContainOgre())
                            {
                                AudioController.GetInstance().PlaySound(AudioName.monster_bg, 0.7f);

                            }
                        }
                    }
                    break;
            }
        }

        public override void Exit(MissionEntity entity)
        {
        }

        /// <summary>
        /// Only the kill message returns true. The pickup and timeout cases break out of the switch
        /// and return false, the same as unknown messages.
        /// </summary>
        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_KilledOneEnemy:
                    // extraInfo carries the killed PlayerBase. Kills of characters this mission
                    // does not track are ignored but are still reported as handled.
                    PlayerBase deadEnemy = (PlayerBase)telegram.extraInfo;
                    if (entity.ContainEnemy(deadEnemy))
                    {
                        // Daily-mission counters and the mission button update only for enemies
                        // this mission tracks.
                        DailyMissionLoader.GetDailyMissionRealtimeData().CalculateEnemy(deadEnemy);
                        UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
                        // A drop holds up completion only when the enemy both has a drop and is
                        // flagged as one that must be picked up.
                        if (deadEnemy.m_dPlayerBaseData.m_dAIdata.hasDropItem
                            && deadEnemy.m_dPlayerBaseData.m_dAIdata.mustPickDropItem)
                        {
                            int goodID = -1;
                            int randNum = 0;
                            // GetDropGoods fills goodID by ref and returns whether a drop was
                            // produced; with no drop, the enemy is simply removed below.
                            if (MissionCtrl.GetInstance().GetDropGoods(deadEnemy.m_dPlayerBaseData.m_dAIdata.dropItemID, ref goodID, ref randNum))
                            {
                                // Each produced good ID joins the pending list, and the stage
                                // cannot finish until the matching Mission_PickedSkin message
                                // takes it out again.
                                entity.m_dMissiondata.m_dDropThingsList.Add(goodID);
                                // The minimap marker sits at the corpse position and is keyed by
                                // the enemy's ID; without a live m_dPlayer the drop is still
                                // counted but gets no marker.
                                if (deadEnemy.m_dPlayer != null)
                                {
                                    Vector3 pos = deadEnemy.m_dPlayer.GetPosition();
                                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(
                                        new MiniMapHintsParam(MiniMapHintsType.DropItem, pos, deadEnemy.ID()));
                                }
                            }
                        }
                        // The enemy is removed after drop handling so that the completion check
                        // sees both updated counts. If the last enemy dies with a must-pick drop,
                        // 0 enemies remain but the list holds 1, so the stage waits for the
                        // pickup.
                        entity.DeleteEnemy(deadEnemy);
                        if (entity.GetEnemyLeft() <= 0 && entity.m_dMissiondata.m_dDropThingsList.Count <= 0)
                        {
                            GameCtrl.GetInstance().m_MissionCtrl.FinishedSmallStage();
                        }
                    }
                    return true;
                case FSMMessageType.Mission_PickedSkin:
                    // extraInfo carries the picked-up DropItemCtrl, whose GoodIDs value is taken
                    // out of the pending list.
                    DropItemCtrl dropCtrl = (DropItemCtrl)telegram.extraInfo;
                    entity.m_dMissiondata.m_dDropThingsList.Remove(dropCtrl.GoodIDs);
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.DropItem, dropCtrl.ID);
                    // This repeats the kill case's completion rule, so the stage finishes on
                    // whichever comes last, the final kill or the final pickup.
                    if (entity.GetEnemyLeft() <= 0 && entity.m_dMissiondata.m_dDropThingsList.Count <= 0)
                    {
                        GameCtrl.GetInstance().m_MissionCtrl.FinishedSmallStage();
                    }
                    break;
                case FSMMessageType.Mission_TimeFinished:
                    // On timeout the stage does not finish. Instead, the mission-failed window
                    // with a retry option opens over the playing UI.
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,
                                    new UIMissionRelatePara(MissionRelateWindows.MissionFailed_Retry, UIWindows.PlayingUI,
                                    MissionUnlockType.Main, 0));
                    break;
            }
            return false;
        }
    }
}
#endregion

#region KillAllPeopleSmallGame
namespace MissionStates
{
    /// <summary>
    /// Stage that finishes once no character of the listed hostile or NPC model types remains among
    /// the two non-task player collections.
    /// </summary>
    class KillAllPeopleState : State<MissionEntity>
    {
        private static KillAllPeopleState instance;
        private KillAllPeopleState() { }
        public static KillAllPeopleState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new KillAllPeopleState();
                }
                return instance;
            }
        }

        /// <summary>
        /// Enter only resets the sub-state; in this state progress is driven entirely by kill
        /// messages.
        /// </summary>
        public override void Enter(MissionEntity entity)
        {
            entity.m_dMissiondata.m_sCurKillAllPeopleState = KillAllPeopleStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurKillAllPeopleState)
            {
                case KillAllPeopleStates.Init:
                    break;
                case KillAllPeopleStates.Killing:
                    break;
            }
        }

        public override void Exit(MissionEntity entity)
        {

        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_KilledOneEnemy:
                    {
                        // Each kill rebuilds one list from both MissionCtrl collections and scans
                        // it, stopping at the first listed model type. If both collections are
                        // empty, or hold only other model types, hasAnyEnemy stays false and the
                        // stage finishes.
                        bool hasAnyEnemy = false;
                        List<Player> allPlayers = new List<Player>();
                        allPlayers.AddRange(MissionCtrl.GetInstance().nonTaskNonPerNpcPlayers);
                        allPlayers.AddRange(MissionCtrl.GetInstance().nonTaskPerNpcPlayers);
                        for (int i = 0; i < allPlayers.Count && !hasAnyEnemy; ++i)
                        {
                            switch (allPlayers[i].m_player.m_dPlayerBaseData.m_dProperty.modelType)
                            {
                                case ModelBonesType.Cowboy:
                                case ModelBonesType.NPC:
                                case ModelBonesType.Lady:
                                case ModelBonesType.Zombies:
                                case ModelBonesType.Ogre:
                                case ModelBonesType.OgreBoss:
                                    hasAnyEnemy = true;
                                    break;
                            }
                        }
                        if (!hasAnyEnemy)
                        {
                            GameCtrl.GetInstance().m_MissionCtrl.FinishedSmallStage();
                        }

                    }
                    // The kill message is reported as handled whether or not the stage finished.
                    return true;
            }
            return false;
        }
    }
}
#endregion

#region PlaySmallGame
namespace MissionStates
{
    /// <summary>
    /// Stage that puts an arrival marker on the minimap at the configured mini-game's spot, then
    /// waits for a win message from that mini-game.
    /// </summary>
    class PlaySmallGameState : State<MissionEntity>
    {
        private static PlaySmallGameState instance;
        private PlaySmallGameState() { }
        public static PlaySmallGameState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlaySmallGameState();
                }
                return instance;
            }
        }

        public override void Enter(MissionEntity entity)
        {
            // Enter only resets the sub-state; the Init case in Execute does the marker work once.
            entity.m_dMissiondata.m_sCurSmallGameState = SmallGameStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurSmallGameState)
            {
                case SmallGameStates.Init:
                    {
                        // Same main-or-branch mission lookup as the kill stage, here resolving to
                        // mini-game settings.
                        int missionID = 0;
                        MissionBaseOriData missionOriData = null;
                        if (GameDataSave.ReceivedCurMissionMain)
                        {
                            missionID = GameDataSave.ReadMissionMainID();
                            missionOriData = MissionMainLoader.GetMissionOriData(missionID);
                        }
                        else
                        {
                            missionID = GameDataSave.ReadMissionBranchID();
                            missionOriData = MissionBranchLoader.GetMissionBranchOriData(missionID);
                        }
                        MissionSmallGameOriData oriData
                            = MissionSmallGameLoader.GetMissionSmallGameOriData(missionOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                        // transPos is filled by ref. A marker is placed only when that game's
                        // position controller exists and reports a position, otherwise the stage
                        // goes on with no marker.
                        Vector3 transPos = Vector3.zero;
                        switch (oriData.miniGameType)
                        {
                            case MiniGameType.Dart:
                                if (DartPosCtrl.GetInstance() != null
                                    && DartPosCtrl.GetInstance().GetMissionReceivePos(ref transPos))
                                {
                                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(
                                        new MiniMapHintsParam(MiniMapHintsType.ArrivePos, transPos));
                                }
                                break;
                            case MiniGameType.HorseRide:
                                if (HorseRidePosCtrl.GetInstance() != null
                                    && HorseRidePosCtrl.GetInstance().GetMissionReceivePos(ref transPos))
                                {
                                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(
                                        new MiniMapHintsParam(MiniMapHintsType.ArrivePos, transPos));
                                }
                                break;
                            case MiniGameType.QuickDraw:
                                if (QuickDrawPosCtrl.GetInstance() != null
                                    && QuickDrawPosCtrl.GetInstance().GetMissionReceivePos(ref transPos))
                                {
                                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(
                                        new MiniMapHintsParam(MiniMapHintsType.ArrivePos, transPos));
                                }
                                break;
                            case MiniGameType.ShootPractice:
                                // Shooting practice asks its controller for GetSpMissionPos, while
                                // the other games use GetMissionReceivePos.
                                if (ShootPracticePosCtrl.GetInstance() != null
                                    && ShootPracticePosCtrl.GetInstance().GetSpMissionPos(ref transPos))
                                {
                                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(
                                        new MiniMapHintsParam(MiniMapHintsType.ArrivePos, transPos));
                                }
                                break;
                            case MiniGameType.TwentyOne:
                                if (TwentyOnePosCtrl.GetInstance() != null
                                    && TwentyOnePosCtrl.GetInstance().GetMissionReceivePos(ref transPos))
                                {
                                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(
                                        new MiniMapHintsParam(MiniMapHintsType.ArrivePos, transPos));
                                }
                                break;
                            // Unknown mini-game types get no marker but still move on to Playing.
                            default:
                                break;
                        }
                        // The move to Playing happens whether or not a marker was placed, so Init
                        // runs once per entry.
                        entity.m_dMissiondata.m_sCurSmallGameState = SmallGameStates.Playing;
                    }
                    break;
                case SmallGameStates.Playing:
                    break;
            }
        }

        public override void Exit(MissionEntity entity)
        {
            // Leaving the stage removes the arrival marker by type, so it does not stay on the
            // minimap into the next stage.
            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos);
        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_SmallGameWin:
                    // extraInfo is unboxed to int and then cast to MiniGameType, so the sender
                    // must box an int-compatible value or the unboxing throws.
                    GameCtrl.GetInstance().m_MissionCtrl.WinOneSmallGame((MiniGameType)((int)telegram.extraInfo));
                    return true;
            }
            return false;
        }
    }
}
#endregion

#region FindHorseSmallGame
namespace MissionStates
{
    /// <summary>
    /// Stage that guides the player to the target horse. It shows a follow-up button when the
    /// player is close, sends a mount request, and finishes when mounting is reported done.
    /// </summary>
    class FindHorseState : State<MissionEntity>
    {
        private static FindHorseState instance;
        private FindHorseState() { }
        public static FindHorseState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FindHorseState();
                }
                return instance;
            }
        }

        public override void Enter(MissionEntity entity)
        {
            // Horse button input is cleared on entry, so a press left over from earlier play
            // cannot trigger mounting at once.
            entity.m_dMissiondata.m_sCurFindHorseState = FindHorseStates.Init;
            InputPool.ClearHorseButtons();
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurFindHorseState)
            {
                case FindHorseStates.Init:
                    // The player's own horse becomes the target only when no target is already set
                    // on the shared mission data.
                    if (entity.m_dMissiondata.m_dTargetPlayer == null)
                    {
                        entity.m_dMissiondata.m_dTargetPlayer = GameCtrl.GetInstance().myHorse;
                    }
                    InputPool.ClearHorseButtons();
                    // Proximity is polled every 0.3 seconds, and m_bTag starts false to show that
                    // the follow-up button is not showing yet.
                    entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.3f);
                    entity.m_dMissiondata.m_bTag = false;
                    entity.m_dMissiondata.m_sCurFindHorseState = FindHorseStates.FindingAnimal;
                    break;
                case FindHorseStates.FindingAnimal:
                    // A button press is handled before the proximity poll, and the return skips
                    // the poll for that call.
                    if (InputPool.buttonOnHorse)
                    {
                        InputPool.ClearHorseButtons();
                        Vector3 horsePos = entity.m_dMissiondata.m_dTargetPlayer.GetPosition();
                        Vector3 myPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                        // Heights are zeroed so only horizontal distance counts. A squared
                        // distance of at most 5 means within about 2.24 units; a horse 2 units
                        // east and 1 north gives 4 + 1 = 5, which still counts as close.
                        horsePos.y = 0;
                        myPos.y = 0;
                        if ((horsePos - myPos).sqrMagnitude <= 5f)
                        {
                            entity.m_dMissiondata.m_sCurFindHorseState = FindHorseStates.ReadyToGetOn;
                        }
                        else
                        {
                            UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MissionString.MissionFindHorseCanNotRide, 4.0f);
                        }
                        return;
                    }
                    if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd())
                    {
                        // The regulator is restarted right away, so the next poll comes one period
                        // later even when nothing changes.
                        entity.m_dMissiondata.m_tTimeRegulator.ReEnableRegulator();

                        if (entity.m_dMissiondata.m_dTargetPlayer != null)
                        {
                            Vector3 horsePos2 = entity.m_dMissiondata.m_dTargetPlayer.GetPosition();
                            Vector3 myPos2 = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                            horsePos2.y = 0;
                            myPos2.y = 0;
                            // m_bTag records whether the follow-up button is showing. Coming into
                            // range plays the horse's idle animation and shows the button once,
                            // and leaving range hides it once, rather than on every poll.
                            if ((horsePos2 - myPos2).sqrMagnitude <= 5f && !entity.m_dMissiondata.m_bTag)
                            {
                                entity.m_dMissiondata.m_bTag = true;

                                entity.m_dMissiondata.m_dTargetPlayer.PlayIdleAdd();

                                ColliderParam param = new ColliderParam();
                                param.collideType = ColliderType.NearAnimal;
                                // The button follows the horse's UpperArm point, projected through
                                // both the UI camera and the main camera.
                                param.followPoint = entity.m_dMissiondata.m_dTargetPlayer.UpperArm;
                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(true);
                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowTarget(param, UI_Manage.GetInstance().uiCamera, GameCtrl.GetInstance().cameraCtrl.MainCamera);
                            }
                            else if ((horsePos2 - myPos2).sqrMagnitude > 5f && entity.m_dMissiondata.m_bTag)
                            {
                                entity.m_dMissiondata.m_bTag = false;

                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                            }
                        }
                    }
                    break;
                // Reached either from an in-range button press or from Mission_ClickAnimalButton,
                // which skips the distance check. The stage hides the button, removes the horse
                // marker and asks the controlled player to mount, then waits in GettingOnHorse.
                case FindHorseStates.ReadyToGetOn:
                    UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, entity.m_dMissiondata.m_dTargetPlayer.Root, true);
                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.Mission_GetOnHorse);
                    entity.m_dMissiondata.m_sCurFindHorseState = FindHorseStates.GettingOnHorse;
                    break;
                case FindHorseStates.GettingOnHorse:
                    break;
                case FindHorseStates.Finished:
                    break;
            }
        }

        public override void Exit(MissionEntity entity)
        {

        }

        /// <summary>
        /// Only the animal-button click returns true. The mount-finished case ends the stage but
        /// still returns false.
        /// </summary>
        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_ClickAnimalButton:
                    entity.m_dMissiondata.m_sCurFindHorseState = FindHorseStates.ReadyToGetOn;
                    return true;
                case FSMMessageType.Mission_FinishedGetOnHorse:
                    entity.m_dMissiondata.m_sCurFindHorseState = FindHorseStates.Finished;
                    MissionCtrl.GetInstance().FinishedSmallStage();
                    break;
            }
            return false;
        }
    }
}
#endregion

#region BringHorseBackSmallGame
namespace MissionStates
{
    /// <summary>
    /// Stage that sends the mounted player to a destination and hands the horse to the mission NPC.
    /// Init picks the route target. The two running sub-states redraw a minimap path every 0.5
    /// seconds, and coming near the NPC on horseback starts the handover. The handover ends after a
    /// transfer, touch and fade sequence driven by messages. Dismounting at any time drops back to
    /// FindingAnimal until the player remounts.
    /// </summary>
    class BringHorseBack : State<MissionEntity>
    {
        private static BringHorseBack instance;
        private BringHorseBack() { }
        public static BringHorseBack Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BringHorseBack();
                }
                return instance;
            }
        }

        public override void Enter(MissionEntity entity)
        {
            // Enter only resets the sub-state; Init in Execute picks the route, and it runs again
            // after every remount.
            entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.Init;
        }

        public override void Execute(MissionEntity entity)
        {
            switch (entity.m_dMissiondata.m_sCurBringHorseBack)
            {
                case BringHorseBackStates.Init:
                    {
                        // Same main-or-branch lookup as the other stages, resolving to the
                        // arrival-destination settings for the current stage.
                        int missionID = 0;
                        MissionBaseOriData missionOriData = null;
                        if (GameDataSave.ReceivedCurMissionMain)
                        {
                            missionID = GameDataSave.ReadMissionMainID();
                            missionOriData = MissionMainLoader.GetMissionOriData(missionID);
                        }
                        else
                        {
                            missionID = GameDataSave.ReadMissionBranchID();
                            missionOriData = MissionBranchLoader.GetMissionBranchOriData(missionID);
                        }
                        MissionArriveDesOriData oriData
                            = MissionArriveDesLoader.GetMissionArriveDesOriData(missionOriData.mission_IDs[GameDataSave.MissionTypeCurrentIndex]);
                        // When the destination is in the current scene, the route and marker point
                        // straight at it; otherwise both point at the jump point leading toward
                        // the target scene.
                        if (oriData.gameScene == GameSceneCtrl.GetCurrentScene())
                        {
                            // 如果是在相同场景
                            Vector3 endPos = ScenePosCtrl.GetInstance().GetScenePos(oriData.scenePosType).position;
                            // 设置终点
                            entity.SetTargetPos(endPos);
                            // 小地图
                            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(
                                new MiniMapHintsParam(MiniMapHintsType.ArrivePos, endPos));
                            entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.RunToTargetDest;
                            // The first path is drawn half a second after Init, and the period is
                            // re-enabled after each draw.
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                        }
                        else
                        {
                            // 如果不是在相同场景
                            entity.SetTargetScene(oriData.gameScene);
                            // The route target is the jump point from the current scene toward
                            // m_dTargetScene, so the player is led to the scene exit rather than
                            // to the final spot.
                            entity.m_dMissiondata.m_dTargetPos = ScenePosCtrl.GetInstance().GetSceneJumpPos(GameSceneCtrl.GetCurrentScene(), entity.m_dMissiondata.m_dTargetScene).position;
                            // 小地图
                            UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.GenerateMiniMapHints(
                                new MiniMapHintsParam(MiniMapHintsType.ArrivePos, ScenePosCtrl.GetInstance().GetSceneJumpPos(
                                GameSceneCtrl.GetCurrentScene(), oriData.gameScene).position));
                            entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.RunToTargetScene;
                            entity.m_dMissiondata.m_tFirstTimeRegulator.ResetPeriodTime(0.5f);
                        }
                        // Arrival is checked every 0.1 seconds. Both handover flags and the follow
                        // flag are cleared so that Init, which runs again after a remount, always
                        // starts a clean handover.
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.1f);
                        entity.m_dMissiondata.FinishedTouchHorse = false;
                        entity.m_dMissiondata.FinishedGetOffHorse = false;
                        entity.m_dMissiondata.m_bTag = false;
                    }
                    break;
                // FindingAnimal reads the horse from m_dTargetPlayer, which in this file is
                // assigned only by FindHorseState's Init. The distance rules and follow-up button
                // match the find-horse stage.
                case BringHorseBackStates.FindingAnimal:
                    if (InputPool.buttonOnHorse)
                    {
                        InputPool.ClearHorseButtons();
                        Vector3 horsePos = entity.m_dMissiondata.m_dTargetPlayer.GetPosition();
                        Vector3 myPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                        horsePos.y = 0;
                        myPos.y = 0;
                        // Squared horizontal distance of at most 5, about 2.24 units, as in the
                        // find-horse stage.
                        if ((horsePos - myPos).sqrMagnitude <= 5f)
                        {
                            entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.ReadyToGetOn;
                        }
                        else
                        {
                            UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MissionString.MissionFindHorseCanNotRide, 4.0f);
                        }
                        return;
                    }
                    if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd())
                    {
                        entity.m_dMissiondata.m_tTimeRegulator.ReEnableRegulator();

                        if (entity.m_dMissiondata.m_dTargetPlayer != null)
                        {
                            Vector3 horsePos2 = entity.m_dMissiondata.m_dTargetPlayer.GetPosition();
                            Vector3 myPos2 = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                            horsePos2.y = 0;
                            myPos2.y = 0;
                            if ((horsePos2 - myPos2).sqrMagnitude <= 5f && !entity.m_dMissiondata.m_bTag)
                            {
                                entity.m_dMissiondata.m_bTag = true;

                                entity.m_dMissiondata.m_dTargetPlayer.PlayIdleAdd();

                                ColliderParam param = new ColliderParam();
                                param.collideType = ColliderType.NearAnimal;
                                param.followPoint = entity.m_dMissiondata.m_dTargetPlayer.UpperArm;
                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(true);
                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowTarget(param, UI_Manage.GetInstance().uiCamera, GameCtrl.GetInstance().cameraCtrl.MainCamera);
                            }
                            else if ((horsePos2 - myPos2).sqrMagnitude > 5f && entity.m_dMissiondata.m_bTag)
                            {
                                entity.m_dMissiondata.m_bTag = false;

                                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                            }
                        }
                    }
                    break;
                // The mount request goes to the controlled player. Mission_FinishedGetOnHorse then
                // sends this state back to Init, which recomputes the route.
                case BringHorseBackStates.ReadyToGetOn:
                    UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos, entity.m_dMissiondata.m_dTargetPlayer.Root, true);
                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.Mission_GetOnHorse);
                    entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.GettingOnHorse;
                    break;
                case BringHorseBackStates.GettingOnHorse:
                    break;
                case BringHorseBackStates.RunToTargetScene:
                    // 绘制路径
                    if (entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd()
                        && GameCtrl.GetInstance().GetMissionCanDrawPath())
                    {
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();
                        NavMeshPath path = new NavMeshPath();
                        // CalculatePath returns false when no path can be built, and the old line
                        // is then cleared rather than left pointing along a stale route.
                        if (NavMesh.CalculatePath(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(),
                            entity.m_dMissiondata.m_dTargetPos, GameCtrl.NavMeshAllMask, path))
                        {
                            MiniMapCtrl.Instance.DrawPath(path.corners);
                        }
                        else
                        {
                            MiniMapCtrl.Instance.ClearPath();
                        }
                    }
                    break;
                case BringHorseBackStates.RunToTargetDest:
                    // 绘制路径
                    if (entity.m_dMissiondata.m_tFirstTimeRegulator.IsTimeEnd()
                        && GameCtrl.GetInstance().GetMissionCanDrawPath())
                    {
                        entity.m_dMissiondata.m_tFirstTimeRegulator.ReEnableRegulator();
                        NavMeshPath path = new NavMeshPath();
                        if (NavMesh.CalculatePath(GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition(),
                            entity.m_dMissiondata.m_dTargetPos, GameCtrl.NavMeshAllMask, path))
                        {
                            MiniMapCtrl.Instance.DrawPath(path.corners);
                        }
                        else
                        {
                            MiniMapCtrl.Instance.ClearPath();
                        }
                    }
                    // Arrival is measured to the mission NPC's position rather than to
                    // m_dTargetPos, and counts only while the player is on horseback and the NPC
                    // exists.
                    if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd()
                        && entity.m_dMissiondata.m_dMissionPlayer != null
                        && GameCtrl.GetInstance().GetIsOnHorse())
                    {
                        Vector3 dest = entity.m_dMissiondata.m_dMissionPlayer.GetPosition();
                        Vector3 my = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
                        dest.y = 0;
                        my.y = 0;
                        // Squared horizontal distance under 16 means closer than 4 units; for
                        // example, offsets of 3 and 2.5 give 9 + 6.25 = 15.25, which starts the
                        // handover.
                        if ((my - dest).sqrMagnitude < 16f)
                        {
                            entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.ReadyToGetOffHorse;
                        }
                    }
                    break;
                // This runs once. It clears the path and marker and tells both the player and the
                // mission NPC to transfer the horse, then waits in GettingOffHorse until
                // Mission_ArrivePos comes in.
                case BringHorseBackStates.ReadyToGetOffHorse:
                    MiniMapCtrl.Instance.ClearPath();
                    UI_Manage.GetInstance().uiCommon.uiMiniMapCtrl.uiIconCtrl.DestroyHint(MiniMapHintsType.ArrivePos);
                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.Mission_TransferHorse);
                    MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.m_dMissiondata.m_dMissionPlayer.m_player.ID(), FSMMessageType.Mission_TransferHorse);
                    entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.GettingOffHorse;
                    break;
                case BringHorseBackStates.GettingOffHorse:
                    break;
                case BringHorseBackStates.PlayingBlackEffect:
                    // When the regulator reports its end, the mission NPC is asked to play the
                    // touch animation. The stage then waits until both the touch and the dismount
                    // are reported finished.
                    if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd())
                    {
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.m_dMissiondata.m_dMissionPlayer.m_player.ID(), FSMMessageType.Mission_PlayTouchAni);
                        entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.IsTouchingHorse;
                    }
                    break;
                case BringHorseBackStates.IsTouchingHorse:
                    break;
                case BringHorseBackStates.PlayingBlackEffect2Finsih:
                    // After the 0.2 second wait, both sides are told the handover is finished and
                    // a new horse is generated from the player's current horse. Completion is
                    // reported on the following Execute call.
                    if (entity.m_dMissiondata.m_tTimeRegulator.IsTimeEnd())
                    {
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), GameCtrl.GetInstance().m_pCtrlPlayer.ID(), FSMMessageType.Mission_BringHorseFinished);
                        MessageDispatcher.Instance.DispatchMsg(entity.ID(), entity.m_dMissiondata.m_dMissionPlayer.m_player.ID(), FSMMessageType.Mission_BringHorseFinished);
                        entity.GenerateNewHorse(GameCtrl.GetInstance().myHorse);
                        entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.TransferHorseFinsh;
                    }
                    break;
                case BringHorseBackStates.TransferHorseFinsh:
                    // FinishedSmallStage is called again on every Execute call for as long as this
                    // sub-state stays current.
                    MissionCtrl.GetInstance().FinishedSmallStage();
                    break;
            }
        }

        public override void Exit(MissionEntity entity)
        {

        }

        /// <summary>
        /// OnMessage returns true for the animal click, ArrivePos, DestinationArrive and
        /// GetOffHorse. Several listed messages are accepted with no action and return false, like
        /// unknown messages.
        /// </summary>
        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.Mission_ClickAnimalButton:
                    entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.ReadyToGetOn;
                    return true;
                case FSMMessageType.Mission_GetOnHorse:
                    break;
                case FSMMessageType.Mission_FinishedGetOnHorse:
                    entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.Init;
                    break;
                case FSMMessageType.Mission_BringHorseBack:
                    break;
                case FSMMessageType.Mission_TransferHorse:
                    break;
                case FSMMessageType.Mission_ArrivePos:
                    // Mission_ArrivePos is accepted in any sub-state and moves to
                    // PlayingBlackEffect, where Execute sends the touch-animation request once the
                    // regulator reports its end.
                    entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(-1);
                    entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.PlayingBlackEffect;
                    return true;
                case FSMMessageType.Mission_PlayTouchAni:
                    break;
                case FSMMessageType.Mission_TouchAniFinish:
                    // The touch and dismount messages may come in either order. Each sets its own
                    // flag, and only the second one, finding the other flag already set, starts
                    // the 0.2 second wait before finishing.
                    entity.m_dMissiondata.FinishedTouchHorse = true;
                    if (entity.m_dMissiondata.FinishedGetOffHorse)
                    {
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.2f);
                        entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.PlayingBlackEffect2Finsih;
                    }
                    break;
                case FSMMessageType.Mission_GetOffFinish:
                    entity.m_dMissiondata.FinishedGetOffHorse = true;
                    if (entity.m_dMissiondata.FinishedTouchHorse)
                    {
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.2f);
                        entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.PlayingBlackEffect2Finsih;
                    }
                    break;
                case FSMMessageType.Mission_DestinationArrive:
                    return true;
                case FSMMessageType.GetOffHorse:
                    {
                        // Dismounting in any sub-state shows the must-ride hint, clears horse
                        // input and restarts the 0.3 second proximity poll. Remounting then leads
                        // through ReadyToGetOn to Init, which rebuilds the route.
                        UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MissionString.MissionFindHorseMustRide, 4.0f);
                        InputPool.ClearHorseButtons();
                        entity.m_dMissiondata.m_tTimeRegulator.ResetPeriodTime(0.3f);
                        entity.m_dMissiondata.m_bTag = false;
                        entity.m_dMissiondata.m_sCurBringHorseBack = BringHorseBackStates.FindingAnimal;
                    }
                    return true;
            }
            return false;
        }
    }
}
#endregion
