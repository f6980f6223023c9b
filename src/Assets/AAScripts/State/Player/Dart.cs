/*
 * Runs the player's side of the darts mini-game as a sub-state machine kept in
 * player.m_dMyCtrlPlayerData.curDartStates. Enter resets it, Execute advances it by polling touch
 * input and the shared m_tTimeRegulator, and OnMessage moves it forward when telegrams arrive.
 * After a throw, DartCtrl.currentScoreState chooses between throwing again and a timed camera
 * sequence. That sequence flies the camera to the target, holds, then flies it back. Round and
 * game endings are sent to the game controller entity through MessageDispatcher. Leaving restores
 * the player, camera and hit flag, then messages the player itself to run without a horse.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using MyCtrlPlayerStates;

namespace MyCtrlPlayerStates
{
    /// <summary>
    /// The class holds no per-player fields. Every step reads and writes the player's data object,
    /// so one shared instance can drive any MyCtrlPlayer.
    /// </summary>
    sealed internal class Dart : State<MyCtrlPlayer>
    {
        private Dart() { }

        /// <summary>
        /// Created lazily on the first read of Instance and reused afterwards. The constructor is
        /// private, so this is the one way to get the state.
        /// </summary>
        private static Dart instance;
        public static Dart Instance
        {
            get
            {
                if (instance == null)
                    instance = new Dart();
                return instance;
            }
        }

        /// <summary>
        /// Setting the sub-state to Null makes the next Execute run the setup step that turns off
        /// hits on the player.
        /// </summary>
        public override void Enter(MyCtrlPlayer player)
        {
            player.m_dMyCtrlPlayerData.curDartStates = DartStates.Null;
        }

        /// <summary>
        /// Runs one step per call. Each case acts at most once before the next call, so a chain
        /// such as Null to WaitingBlackEffect takes at least one call per link.
        /// </summary>
        public override void Execute(MyCtrlPlayer player)
        {
            switch (player.m_dMyCtrlPlayerData.curDartStates)
            {
                // Hits on the player are turned off for the whole mini-game and are only turned
                // back on in the GameFinish case.
                case DartStates.Null:
                    GameCtrl.GetInstance().SetCanHitPlayer(false);
                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.WaitingBlackEffect;
                    break;
                // Nothing happens here. The sub-state leaves only when OnMessage receives
                // MyCtrl_IsBlackInitPlayer.
                case DartStates.WaitingBlackEffect:
                    {

                    }
                    break;
                // Reached through the MyCtrl_IsBlackInitPlayer message. The player is set up for
                // darts before the dart camera is turned on and the orbit camera target is
                // switched over 1 unit of blend time.
                case DartStates.IsBlackInitPlayer:
                    player.InitPlayerDart();
                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.WaitingToStart;
                    DartPosCtrl.GetInstance().SetCameraActive(true);
                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.MiniGame_Dart, 1f);
                    break;
                // Idle until MyCtrl_DartBeginShoot arrives. That message clears the rock button
                // and moves on to Waiting2StartTouch.
                case DartStates.WaitingToStart:
                    {

                    }
                    break;
                // A one-call setup before each throw. It clears the dart screen input and sets the
                // hint, then waits for a touch. The first throw of a new round and every repeat
                // throw after a Continue score come back through here.
                case DartStates.Waiting2StartTouch:
                    InputPool.ClearDartScreen();
                    DartPosCtrl.GetInstance().SetCurrentHint();
                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.WaitingTouchScreen;
                    // The move-top tutorial step appears only while the darts tutorial has not
                    // been recorded as played.
                    if (!GameDataSave.HasPlayedDartTutorial)
                    {
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.Dart_MoveTop);
                    }
                    break;
                // A touch that begins on this call starts the throw at the touch's screen
                // position. Without a new touch, the state polls again on the next call.
                case DartStates.WaitingTouchScreen:
                    if (InputPool.IsTouchBegin)
                    {
                        player.m_dMyCtrlPlayerData.curDartStates = DartStates.TouchingScreen;
                        DartCtrl.SetDartBegin(InputPool.TouchScreenPos);
                    }
                    break;
                // The touch is in progress. OnMessage leaves this state on MyCtrl_DartFlying or
                // MyCtrl_DartShootFailed.
                case DartStates.TouchingScreen:
                    {

                    }
                    break;
                // MyCtrl_DartFlying set the regulator to 0.5. Scoring waits until that period
                // ends, so the score is computed after the flight time and not at release.
                case DartStates.DartFlying:
                    {
                        if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                        {

                            // The score is computed first so that the hint clearing, the UI
                            // refresh and the switch below all see the new currentScoreState.
                            DartCtrl.CalculateScore();
                            DartPosCtrl.GetInstance().ClearTargetHintPlane();
                            UI_Manage.GetInstance().uiDartCreator.ShowCurrentScore();
                            UI_Manage.GetInstance().uiDartCreator.UpdateShootingScore();

                            switch (DartCtrl.currentScoreState)
                            {
                                case DartScoreState.red_Continue:
                                // A Continue result for either colour goes back to the per-throw
                                // setup. No camera sequence or round change takes place.
                                case DartScoreState.blue_Continue:
                                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.Waiting2StartTouch;
                                    break;
                                case DartScoreState.red_Round_Finish:
                                case DartScoreState.red_Game_Finish:
                                case DartScoreState.red_Bust_Finish:
                                case DartScoreState.blue_Round_Finish:
                                case DartScoreState.blue_Game_Finish:
                                case DartScoreState.blue_Bust_Finish:
                                    // Any finish, whether round, game or bust, starts the camera
                                    // flight to the target. The regulator gets 1 so the flight has
                                    // a fixed time before the score is shown.
                                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.CameraFly2Target;
                                    DartPosCtrl.GetInstance().PlayCamFly2Target();
                                    player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(1f);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                // Once the 1-second flight ends, the round score is shown and the camera holds for
                // 1.5. With the 1-second return, a finished round waits 3.5 on the regulator after
                // the 0.5 flight.
                case DartStates.CameraFly2Target:
                    {
                        if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                        {
                            UI_Manage.GetInstance().uiDartCreator.ShowRoundScore();
                            player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(1.5f);
                            player.m_dMyCtrlPlayerData.curDartStates = DartStates.CameraReachTarget;
                        }
                    }
                    break;
                // After the 1.5 hold, the camera flies back over a further 1 before the outcome is
                // applied.
                case DartStates.CameraReachTarget:
                    {
                        if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                        {
                            DartPosCtrl.GetInstance().PlayCamBack2Normal();
                            player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(1f);
                            player.m_dMyCtrlPlayerData.curDartStates = DartStates.CameraBackToNormal;
                        }
                    }
                    break;
                // Acts on the same currentScoreState that started the camera sequence. DartCtrl is
                // not changed while the camera moves.
                case DartStates.CameraBackToNormal:
                    {
                        if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                        {
                            switch (DartCtrl.currentScoreState)
                            {
                                // Red round and bust endings mark the tutorial as played, which
                                // stops both tutorial prompts in this class.
                                case DartScoreState.red_Round_Finish:
                                case DartScoreState.red_Bust_Finish:
                                    if (!GameDataSave.HasPlayedDartTutorial)
                                    {
                                        GameDataSave.HasPlayedDartTutorial = true;
                                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
                                    }

                                    // The remaining score is stored before the round advances, so
                                    // the next round starts from the updated total.
                                    DartCtrl.SetLeftScore();
                                    DartCtrl.SetNextDartRound();

                                    // In two-player mode the next throw starts at once with the
                                    // per-throw setup. Otherwise the player waits and the game
                                    // controller is told to begin the next round.
                                    if (DartCtrl.IsDoublePlayer())
                                    {
                                        player.m_dMyCtrlPlayerData.curDartStates = DartStates.Waiting2StartTouch;
                                    }
                                    else
                                    {
                                        player.m_dMyCtrlPlayerData.curDartStates = DartStates.WaitingToStart;
                                        MessageDispatcher.Instance.DispatchMsg(player.ID(),
                                            GameCtrl.GetInstance().gameCtrlEntity.ID(),
                                            (int)FSMMessageType.GameDartNextRound);
                                    }

                                    break;

                                // Blue round and bust endings skip the tutorial handling. The game
                                // controller is always notified of the next round, and the player
                                // waits in WaitingToStart.
                                case DartScoreState.blue_Round_Finish:
                                case DartScoreState.blue_Bust_Finish:
                                    DartCtrl.SetLeftScore();
                                    DartCtrl.SetNextDartRound();
                                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.WaitingToStart;

                                    MessageDispatcher.Instance.DispatchMsg(player.ID(),
                                        GameCtrl.GetInstance().gameCtrlEntity.ID(),
                                        (int)FSMMessageType.GameDartNextRound);
                                    break;
                                // A game finish parks the player in WaitingGameFinish and tells
                                // the game controller. Leaving the game then needs GameDartLeave.
                                case DartScoreState.red_Game_Finish:
                                case DartScoreState.blue_Game_Finish:
                                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.WaitingGameFinish;
                                    MessageDispatcher.Instance.DispatchMsg(player.ID(),
                                        GameCtrl.GetInstance().gameCtrlEntity.ID(),
                                        (int)FSMMessageType.GameDartFinish);
                                    break;
                                default:
                                    break;
                            }
                            // Runs after every branch above, including default, so the dart prefab
                            // and shooting score are reset even when no round change was made.
                            DartPosCtrl.GetInstance().ResetDartPrefab();
                            UI_Manage.GetInstance().uiDartCreator.UpdateShootingScore();
                        }
                    }
                    break;
                // Nothing happens here. OnMessage moves to GameFinish on GameDartLeave.
                case DartStates.WaitingGameFinish:
                    break;
                // This undoes the darts setup: it resets the dart prefab, restores the player,
                // re-enables hits and returns the camera to the no-horse running view.
                case DartStates.GameFinish:
                    DartPosCtrl.GetInstance().ResetDartPrefab();
                    player.RecoverPlayerDart();
                    GameCtrl.GetInstance().SetCanHitPlayer(true);
                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1f);

                    // The message goes from the player to itself, so the player's own message
                    // handling leaves darts for running without a horse.
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(),
                        (int)FSMMessageType.MyCtrl_RunWithoutHorse);
                    break;
                default:
                    break;
            }
        }

        public override void Exit(MyCtrlPlayer player)
        {
        }

        /// <summary>
        /// Returns true for each handled telegram and false otherwise. Every handled case only
        /// changes the sub-state and a few setup values, and Execute does the rest on its next
        /// call.
        /// </summary>
        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.MyCtrl_IsBlackInitPlayer:
                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.IsBlackInitPlayer;
                    return true;
                // The rock button is cleared on entry to throwing, so rock input from before the
                // throw does not carry over.
                case FSMMessageType.MyCtrl_DartBeginShoot:
                    InputPool.ClearRockButton();
                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.Waiting2StartTouch;
                    return true;
                // The hit sound is delayed by 0.3 inside the 0.5 flight window, so it plays before
                // scoring at the end of the window.
                case FSMMessageType.MyCtrl_DartFlying:
                    if (!GameDataSave.HasPlayedDartTutorial)
                        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
                    AudioController.GetInstance().PlaySound(AudioName.game_dart_shoot);
                    player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.5f);
                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.DartFlying;
                    AudioController.GetInstance().PlaySoundDelay(AudioName.game_dart_hit, 0.3f);
                    return true;
                // A failed shot resets the current dart and returns to the per-throw setup without
                // any scoring or camera sequence.
                case FSMMessageType.MyCtrl_DartShootFailed:
                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.Waiting2StartTouch;
                    DartCtrl.ResetCurrentDart();
                    return true;
                // Handled in any sub-state. It jumps straight to the cleanup in GameFinish.
                case FSMMessageType.GameDartLeave:
                    player.m_dMyCtrlPlayerData.curDartStates = DartStates.GameFinish;
                    return true;
                default:
                    break;
            }
            return false;
        }

    }
}
