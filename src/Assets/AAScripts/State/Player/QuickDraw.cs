/*
 * Runs the player's side of the quick-draw duel as a sub-state machine kept in
 * player.m_dMyCtrlPlayerData.curQDStates. Messages from the game start each phase: entry walk,
 * reset to the draw spot, side-stepping, permission to fire, the opponent firing and leaving.
 * Execute then polls animation and arrival checks to move through each phase. A shot from the
 * player tells the game controller and slows time to half. That speed is put back when the shot
 * animation finishes, and again in Exit. The shared m_tTimeRegulator times the short hold before a
 * side-step.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using MyCtrlPlayerStates;


namespace MyCtrlPlayerStates
{
    /// <summary>
    /// Holds no per-player fields. Each step works on the player's data, so one lazily created
    /// instance serves every player.
    /// </summary>
    sealed internal class QuickDraw : State<MyCtrlPlayer>
    {
        private QuickDraw() { }

        private static QuickDraw instance;
        public static QuickDraw Instance
        {
            get
            {
                if (instance == null)
                    instance = new QuickDraw();
                return instance;
            }
        }

        /// <summary>
        /// Resetting to Null makes the next Execute turn off hits for the duel.
        /// </summary>
        public override void Enter(MyCtrlPlayer player)
        {
            player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.Null;
        }

        public override void Execute(MyCtrlPlayer player)
        {
            switch (player.m_dMyCtrlPlayerData.curQDStates)
            {
                case QuickDrawStates.Null:
                    GameCtrl.GetInstance().SetCanHitPlayer(false);
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.WaitingBlackEffect;
                    break;
                case QuickDrawStates.WaitingBlackEffect:
                    {

                    }
                    break;
                // The regulator is disabled first, so no timer left from earlier play can affect
                // the duel. The playing UI is then swapped for the quick-draw Shooting window and
                // the player is set up for the duel.
                case QuickDrawStates.IsBlackInitPlayer:
                    player.m_dMyCtrlPlayerData.m_tTimeRegulator.DisableRegulator();

                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_PlayingUI_Hide);
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_QuickDraw_Show,
                        new UIQrPara(QuickDrawWindows.Shooting,UIWindows.PlayingUI));

                    player.InitPlayerQuickDraw();
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.WaitingPlayEnterAni;
                    break;
                // Idle while waiting for GameQuickDrawPlayEnterAni. After the entry walk it also
                // waits here for GameQuickDrawFinishEnterAni.
                case QuickDrawStates.WaitingPlayEnterAni:
                    {

                    }
                    break;
                // The nav agent walk to PlayerDrawPos was started by the PlayEnterAni message. On
                // arrival in the XZ plane the player idles in the duel pose and returns to
                // waiting.
                case QuickDrawStates.PlayEnterAni:
                    if (player.ctrlPlayer.IsArriveXZ())
                    {
                        player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                        player.ctrlPlayer.animationCtrl.PlayAnimation(1f, .2f, AnimationType.duelIdle01, 0);
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.WaitingPlayEnterAni;
                    }
                    break;
                // Snaps the player exactly onto PlayerDrawPos, using only its yaw, whatever the
                // walk left behind. The draw camera then follows the player and the gun goes back
                // on the foot.
                case QuickDrawStates.ResetState:
                    player.ctrlPlayer.SetPosition(QuickDrawPosCtrl.GetInstance().PlayerDrawPos.position);
                    player.ctrlPlayer.SetRotation(QuickDrawPosCtrl.GetInstance().PlayerDrawPos.rotation.eulerAngles.y);
                    QuickDrawPosCtrl.GetInstance().SetDrawCamFollow(player.ctrlPlayer.transform);
                    player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                    player.ctrlPlayer.PlayQdIdle();
                    player.ctrlPlayer.QdPutGunOnFoot();
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.IdleWaiting;
                    break;
                // Idle until GameQuickDrawMove, GameQuickDrawCanFire or another game message
                // arrives.
                case QuickDrawStates.IdleWaiting:
                    {

                    }
                    break;
                // A rock touch starts a 0.15 hold timer. A brief tap that ends before the timer
                // does not start a step.
                case QuickDrawStates.MoveStart:
                    if (InputPool.IsTouchingRock)
                    {
                        player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(0.15f);
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.MoveDecide;
                    }
                    break;
                // A step needs the timer to have run out and the touch to still be held. Negative
                // x steps left and positive x steps right, each if CanMove allows it from the
                // current position. At x = 0, or when CanMove refuses, the state stays here and
                // checks again on the next call.
                case QuickDrawStates.MoveDecide:
                    if (player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd() && InputPool.IsTouchingRock)
                    {
                        if (InputPool.RockTouchingPos.x < 0 &&
                            QuickDrawPosCtrl.GetInstance().CanMove(player.ctrlPlayer.GetPosition(), QuickDrawPosCtrl.MoveType.MyMoveLeft))
                        {
                            // The left step uses +QuickDrawMoveAngleL and the right step uses
                            // -QuickDrawMoveAngleR, so the two go opposite ways along the circle
                            // from GetCircleMovePos.
                            Vector3 target = QuickDrawPosCtrl.GetInstance().GetCircleMovePos(player.ctrlPlayer.GetPosition(), ParamData.QuickDrawMoveAngleL);
                            player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.ArriveNoAnimation,
                                new ArriveParam(target, Deceleration.normal, SpeedType.UserDefined, ParamData.QuickDrawMoveSpeedL));
                            player.ctrlPlayer.PlayQdMoveLeftAni(1.5f);
                            player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.MoveLeft;
                        }
                        else if (InputPool.RockTouchingPos.x > 0 &&
                        QuickDrawPosCtrl.GetInstance().CanMove(player.ctrlPlayer.GetPosition(), QuickDrawPosCtrl.MoveType.MyMoveRight))
                        {
                            Vector3 target = QuickDrawPosCtrl.GetInstance().GetCircleMovePos(player.ctrlPlayer.GetPosition(), -ParamData.QuickDrawMoveAngleR);
                            player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.ArriveNoAnimation,
                              new ArriveParam(target, Deceleration.normal, SpeedType.UserDefined, ParamData.QuickDrawMoveSpeedR));
                            player.ctrlPlayer.PlayQdMoveRightAni(1.5f);
                            player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.MoveRight;
                        }
                    }
                    break;
                // The player's facing is set toward DrawCenterPos on every call, so the player
                // keeps facing the centre while circling. When the left-step animation ends, the
                // duel idle loops again and another step can be read.
                case QuickDrawStates.MoveLeft:
                    player.ctrlPlayer.SetRotation(QuickDrawPosCtrl.GetInstance().DrawCenterPos.position - player.ctrlPlayer.GetPosition());
                    if (player.ctrlPlayer.IsQdMoveLeftFinished())
                    {
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.MoveStart;
                        player.ctrlPlayer.animationCtrl.PlayAnimation(1f, 0f, AnimationType.duelIdle01, true);
                    }
                    break;
                case QuickDrawStates.MoveRight:
                    player.ctrlPlayer.SetRotation(QuickDrawPosCtrl.GetInstance().DrawCenterPos.position - player.ctrlPlayer.GetPosition());
                    if (player.ctrlPlayer.IsQdMoveRightFinished())
                    {
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.MoveStart;
                        player.ctrlPlayer.animationCtrl.PlayAnimation(1f, 0f, AnimationType.duelIdle01, true);
                    }
                    break;
                // GameQuickDrawCanFire cleared HasTouchedScreen on entry, so only a touch made
                // after that message fires the gun.
                case QuickDrawStates.CanShoot:
                    if (InputPool.HasTouchedScreen)
                    {
                        player.ctrlPlayer.PlayQdShootAni();
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.Shoot_BeforePullOutGun;
                    }
                    break;
                // When the draw animation reaches its pull-out point, the draw sound plays and the
                // gun moves from the foot to the hand.
                case QuickDrawStates.Shoot_BeforePullOutGun:
                    if (player.ctrlPlayer.IsQdPullOutGunReach())
                    {
                        AudioController.GetInstance().PlaySound(AudioName.player_draw_pistol);
                        player.ctrlPlayer.QdPutGunOnHand();
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.Shoot_BeforeReachShoot;

                    }
                    break;
                // At the shooting frame the effect for the player's current pistol plays. A hit
                // needs canShootAI. It tells the game controller the player fired and halves the
                // time scale. Otherwise a miss is shown.
                case QuickDrawStates.Shoot_BeforeReachShoot:
                    if (player.ctrlPlayer.IsQdShootReach())
                    {
                        player.PlayGunShootEffect(MyPlayerLoader.GetMyPlayerRealtimeData().pistol_ID);

                        if (QuickDrawPosCtrl.GetInstance().canShootAI)
                        {
                            MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().gameCtrlEntity.ID(),
                                (int)FSMMessageType.GameQuickDrawMyFire);

                            GameCtrl.SetTimeScale(0.5f);

                        }
                        else
                        {
                            UI_Manage.GetInstance().uiQuickDrawCreator.ShowMissShoot();
                        }
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.Shoot_BeforePullInGun;

                    }
                    break;
                // When the gun is pulled back in, the holster sound plays and the gun returns to
                // the foot.
                case QuickDrawStates.Shoot_BeforePullInGun:
                    if (player.ctrlPlayer.IsQdPullInReach())
                    {
                        AudioController.GetInstance().PlaySound(AudioName.player_hold_pistol);
                        player.ctrlPlayer.QdPutGunOnFoot();
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.AfterShoot;
                    }
                    break;
                // Time scale goes back to 1 when the shot animation ends, before the win animation
                // starts.
                case QuickDrawStates.AfterShoot:
                    if (player.ctrlPlayer.IsQdShootFinish())
                    {
                        GameCtrl.SetTimeScale(1);
                        player.ctrlPlayer.PlayQdWin();
                        player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.PlayWinAni;
                    }
                    break;
                // Both end-of-duel animation states wait for GameQuickDrawLeave.
                case QuickDrawStates.PlayWinAni:
                    break;
                case QuickDrawStates.PlayFailedAni:
                    break;
                // Restores the player and re-enables hits. The player then messages itself to run
                // without a horse.
                case QuickDrawStates.Finished:
                    player.RecoverPlayerQuickDraw();
                    GameCtrl.GetInstance().SetCanHitPlayer(true);

                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(),
                        (int)FSMMessageType.MyCtrl_RunWithoutHorse);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns time to normal speed, so leaving during the half-speed shot does not carry the
        /// slowdown into later play.
        /// </summary>
        public override void Exit(MyCtrlPlayer player)
        {
            GameCtrl.SetTimeScale(1);
        }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.MyCtrl_IsBlackInitPlayer:
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.IsBlackInitPlayer;
                    return true;
                // Stops any movement, keeps the duel idle without restarting it when it already
                // plays on layer 1, clears earlier screen touches, and opens the firing window.
                case FSMMessageType.GameQuickDrawCanFire:
                    player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                    if (player.ctrlPlayer.animationCtrl.GetCurrentAnimationTypeLayer1() != AnimationType.duelIdle01)
                        player.ctrlPlayer.animationCtrl.PlayAnimation(1f, .2f, AnimationType.duelIdle01, true);
                    InputPool.HasTouchedScreen = false;
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.CanShoot;
                    return true;
                // The player plays the loss animation and death sound. Blood appears near the
                // upper arm, offset by -0.5 to +0.2 vertically and ±0.1 on x and z. For example, a
                // roll of -0.5 on y puts it half a unit below the arm.
                case FSMMessageType.GameQuickDrawAIFire:
                    player.ctrlPlayer.PlayQdFailed();
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.PlayFailedAni;
                    AudioController.GetInstance().PlaySound(AudioName.player_dead);
                    Vector3 pos = player.ctrlPlayer.UpperArm.position;
                    pos.y += Random.Range(-0.5f, 0.2f);
                    pos.x += Random.Range(-0.1f, 0.1f);
                    pos.z += Random.Range(-0.1f, 0.1f);
                    GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.GunHitBlood,
                        new EffectParam(pos, Vector3.zero, 1f, null, ScenePosType.Null, true));
                    return true;
                // Both messages lead to the same snap onto the draw position, which is reused
                // after the entry walk and for later resets.
                case FSMMessageType.GameQuickDrawResetState:
                case FSMMessageType.GameQuickDrawFinishEnterAni:
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.ResetState;
                    return true;
                case FSMMessageType.GameQuickDrawLeave:
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.Finished;
                    return true;
                case FSMMessageType.GameQuickDrawMove:
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.MoveStart;
                    break;
                // Layer-1 animation is stopped before the walk starts. The player then walks by
                // nav agent at its maximum walk speed to PlayerDrawPos, and PlayEnterAni polls for
                // arrival.
                case FSMMessageType.GameQuickDrawPlayEnterAni:
                    player.ctrlPlayer.animationCtrl.StopAnimationLayer1();
                    player.m_dMyCtrlPlayerData.curQDStates = QuickDrawStates.PlayEnterAni;
                    player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove,
                        player.ctrlPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                    player.ctrlPlayer.SetNavMesDestination(QuickDrawPosCtrl.GetInstance().PlayerDrawPos.position);
                    return true;
                default:
                    return false;
            }
            return false;
        }

    }
}
