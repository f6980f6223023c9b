/*
 * Player state for the shooting practice mini game, run as a sub-state machine inside one shared
 * instance. Enter resets the sub-state. Execute then turns off hits on the player and waits until
 * OnMessage receives MyCtrl_IsBlackInitPlayer. After that message, the next Execute moves the
 * player to the practice spot, switches the camera and starts taking shots. Each finished touch
 * fires one shot through Shoot. A GameShootPracticeLeave message leads to Finished, which restores
 * hits and the camera and sends the player a message to go back to running on foot.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    //射击练习: 玩家站在射击位, 点击屏幕向点击处开枪, 打中靶子交给 GameCtrl.ShootPracticeGunHit
    sealed internal class ShootingPractice : State<MyCtrlPlayer>
    {
        private ShootingPractice() { }

        private static ShootingPractice instance;
        /// <summary>
        /// The instance is created on first access, and the same object serves every entry into
        /// this state, so per-run data lives in fields that Enter resets.
        /// </summary>
        public static ShootingPractice Instance
        {
            get
            {
                if (instance == null)
                    instance = new ShootingPractice();
                return instance;
            }
        }

        //只有一个玩家控制的角色, 子状态记在这里
        private ShootPracticeStates curSPStates = ShootPracticeStates.Null;

        public override void Enter(MyCtrlPlayer player)
        {
            // This reset is needed because the instance is shared: without it, a second practice
            // would resume in whatever sub-state the last one ended in, such as Shooting or
            // Finished.
            curSPStates = ShootPracticeStates.Null;
        }

        public override void Execute(MyCtrlPlayer player)
        {
            switch (curSPStates)
            {
                case ShootPracticeStates.Null:
                    GameCtrl.GetInstance().SetCanHitPlayer(false);
                    // Execute never moves on from WaitingBlackEffect by itself; only the
                    // MyCtrl_IsBlackInitPlayer message in OnMessage advances the sub-state.
                    curSPStates = ShootPracticeStates.WaitingBlackEffect;
                    break;
                case ShootPracticeStates.WaitingBlackEffect:
                    break;
                case ShootPracticeStates.IsBlackInitPlayer:
                    {
                        // Without a ShootPracticePosCtrl in the scene the player stays where they
                        // stand, but the camera and the sub-state still change.
                        Transform spPos = ShootPracticePosCtrl.GetInstance() != null ? ShootPracticePosCtrl.GetInstance().GetSpTransform() : null;
                        player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                        if (spPos != null)
                        {
                            player.ctrlPlayer.SetPosition(spPos.position);
                            player.ctrlPlayer.SetRotation(spPos.rotation.eulerAngles.y);
                        }
                        GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.MiniGame_ShootPractice, 1f);
                        InputPool.ClearDartScreen();
                        curSPStates = ShootPracticeStates.Shooting;
                    }
                    break;
                case ShootPracticeStates.Shooting:
                    // The flag is cleared as soon as it is read, so one release of the screen
                    // fires exactly one shot rather than one per frame while the flag stays set.
                    if (InputPool.IsTouchEnd)
                    {
                        InputPool.IsTouchEnd = false;
                        Shoot(player, InputPool.TouchScreenPos);
                    }
                    break;
                case ShootPracticeStates.Finished:
                    // Hits on the player and the on-foot camera come back, then the player sends a
                    // message to its own ID asking to return to running without a horse.
                    GameCtrl.GetInstance().SetCanHitPlayer(true);
                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1f);
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(),
                        (int)FSMMessageType.MyCtrl_RunWithoutHorse);
                    break;
            }
        }

        //向屏幕上点击的位置开枪
        void Shoot(MyCtrlPlayer player, Vector2 screenPos)
        {
            // The sound and gun effect play for every shot, even when no camera is found or the
            // ray hits nothing.
            AudioController.GetInstance().PlaySound(AudioName.shoot_pistol);
            player.PlayGunShootEffect(MyPlayerLoader.GetMyPlayerRealtimeData().pistol_ID);

            Camera camera = GameCtrl.GetInstance().cameraCtrl.MainCamera;
            if (camera == null)
            {
                return;
            }
            Ray ray = camera.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0));
            RaycastHit hit;
            // Raycast reports the nearest collider within 300 units, and a shot counts only if
            // that collider carries ShootTargetCollider, so any other collider in front of a
            // target blocks the shot.
            if (Physics.Raycast(ray, out hit, 300f))
            {
                ShootTargetCollider targetCollider = hit.collider.GetComponent<ShootTargetCollider>();
                if (targetCollider != null)
                {
                    GameCtrl.GetInstance().ShootPracticeGunHit(targetCollider);
                }
            }
        }

        public override void Exit(MyCtrlPlayer player)
        {
            InputPool.ClearDartScreen();
        }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                // Returning true marks the telegram as handled by this state; every other message
                // returns false.
                case FSMMessageType.MyCtrl_IsBlackInitPlayer:
                    curSPStates = ShootPracticeStates.IsBlackInitPlayer;
                    return true;
                case FSMMessageType.GameShootPracticeLeave:
                    curSPStates = ShootPracticeStates.Finished;
                    return true;
                default:
                    break;
            }
            return false;
        }
    }
}
