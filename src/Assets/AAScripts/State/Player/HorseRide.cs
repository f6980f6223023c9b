/*
 * Runs the player's side of the horse-ride mini-game as a sub-state machine kept in
 * player.m_dMyCtrlPlayerData.curHRStates. Enter resets it, messages move it between waiting,
 * riding, arrival and finish, and Execute does the per-call work. While riding, each call either
 * lets the camera follow the player or turns the horse toward the camera. Finishing restores the
 * player, hits and camera, then messages the player itself to run with the horse. Exit hides the
 * bridge renderer that the go message showed.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using MyCtrlPlayerStates;

namespace MyCtrlPlayerStates
{
    /// <summary>
    /// Holds no per-player data. All state lives in the player's data object, so the single
    /// instance serves any player.
    /// </summary>
    sealed internal class HorseRide : State<MyCtrlPlayer>
    {
        private HorseRide() { }

        private static HorseRide instance;
        public static HorseRide Instance
        {
            get
            {
                if (instance == null)
                    instance = new HorseRide();
                return instance;
            }
        }


        /// <summary>
        /// Resetting to Null makes the next Execute turn off hits on the player for the ride.
        /// </summary>
        public override void Enter(MyCtrlPlayer player)
        {
            player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.Null;
        }

        public override void Execute(MyCtrlPlayer player)
        {
            switch (player.m_dMyCtrlPlayerData.curHRStates)
            {
                case HorseRideStates.Null:
                    GameCtrl.GetInstance().SetCanHitPlayer(false);
                    player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.WaitingBlackEffect;
                    break;
                // Idle until OnMessage receives MyCtrl_IsBlackInitPlayer.
                case HorseRideStates.WaitingBlackEffect:
                    {

                    }
                    break;
                // The normal playing UI is hidden before the ride UI is shown with the Riding
                // window. The player is then placed at the position provided by HorseRidePosCtrl,
                // and the camera is switched to the ride view.
                case HorseRideStates.IsBlackInitPlayer:
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Hide);
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_HorseRide_Show,
                        new UIHrPara(HorseRideWindows.Riding, UIWindows.PlayingUI));

                    player.InitPlayerHorseRide(HorseRidePosCtrl.GetInstance().PlayerPos);
                    player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.WaitingToStart;

                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.MiniGame_HorseRide, 1f);
                    break;
                // Idle until MyCtrl_HorseRideGo starts the ride.
                case HorseRideStates.WaitingToStart:
                    {

                    }
                    break;
                // Repeats on every call while riding. Camera look-follow is turned on only while
                // the horse moves. When the horse stands still, follow is turned off and the horse
                // turns toward the camera's direction.
                case HorseRideStates.GoGoGo:
                    player.PlayPlayHorseTurnAni(false);
                    if (player.myHorse.IsMoving())
                    {
                        GameCtrl.GetInstance().cameraCtrl.cameraTBOrbit.EnableFollowPlayerLook = true;
                    }
                    else
                    {
                        GameCtrl.GetInstance().cameraCtrl.cameraTBOrbit.EnableFollowPlayerLook = false;
                        player.myHorse.RotateToCameraDir();
                    }
                    break;
                // Idle after MyCtrl_ArriveDes has stopped the horse. Ends on GameHorseRideLeave.
                case HorseRideStates.ArriveDes:
                    {

                    }
                    break;
                // Puts the horse back under rock control, restores the player, re-enables hits and
                // moves the camera to the with-horse running view.
                case HorseRideStates.Finished:
                    player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl);
                    player.RecoverPlayerHorseRide();
                    GameCtrl.GetInstance().SetCanHitPlayer(true);
                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithHorse, 1f);
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(),
                        (int)FSMMessageType.MyCtrl_RunWithHorse);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hides the bridge renderer that MyCtrl_HorseRideGo activated, so it does not stay visible
        /// after the ride.
        /// </summary>
        public override void Exit(MyCtrlPlayer player)
        {
            player.myHorse.bridgeRenderer.gameObject.SetActiveRecursively(false);
        }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.MyCtrl_IsBlackInitPlayer:
                    player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.IsBlackInitPlayer;
                    return true;
                // Starting the ride shows the bridge renderer, sets its transform with null
                // arguments and hands the horse to rock control.
                case FSMMessageType.MyCtrl_HorseRideGo:
                    player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.GoGoGo;
                    player.myHorse.bridgeRenderer.gameObject.SetActiveRecursively(true);
                    player.myHorse.bridgeRenderer.SetTransform(null, null);
                    player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl);
                    break;
                // Arrival idles the horse, so GoGoGo steering stops taking effect.
                case FSMMessageType.MyCtrl_ArriveDes:
                    player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.ArriveDes;
                    player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                    break;
                case FSMMessageType.GameHorseRideLeave:
                    player.m_dMyCtrlPlayerData.curHRStates = HorseRideStates.Finished;
                    break;
                default:
                    break;
            }
            return false;
        }

    }
}
