/*
 * Riding state. Enter sets the on-horse flag, gives the horse joystick control and clears the
 * shoot button. Each update, unless the player is dead, refreshes the rider and turning
 * animations, then checks in priority order: the horse button dismounts, an ongoing reload uses up
 * the frame, and a shoot press draws the gun when a gun with bullets is selected. Messages play a
 * hit reaction, throw the rider off a dead horse, or refresh bullets after a weapon change.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    //骑马：摇杆控制马走跑，按住冲刺键冲刺，按马的按钮下马，按开枪键拔枪
    class RunWithHorseState : State<MyCtrlPlayer>
    {
        private static RunWithHorseState instance;

        private RunWithHorseState()
        { }

        public static RunWithHorseState Instance
        {
            get
            {
                if(instance == null)
                    instance = new RunWithHorseState();

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            GameCtrl.GetInstance().SetIsOnHorse(true);
            player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
            InputPool.ClearShootButton();
        }

        public override void Execute(MyCtrlPlayer player)
        {
            if (GameCtrl.GetInstance().GetIsPlayerDead())
                return;

            player.UpdateRiderAnimation();
            // The turning animation gets true while the horse is standing still.
            player.PlayPlayHorseTurnAni(!player.myHorse.IsMoving());

            if (InputPool.buttonOnHorse)
            {
                // The button is consumed so one press leads to only one dismount.
                InputPool.buttonOnHorse = false;
                player.GetFSM().ChangeState(GetOffHorse.Instance);
                return;
            }

            // While a reload is running, shoot input is left waiting until it finishes.
            if (player.UpdateReload())
                return;

            if (InputPool.buttonShootClicked || InputPool.buttonShootPressing)
            {
                //拔枪后这一下点击还要开枪
                if (MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun && player.ctrlPlayer.HasBulletsGunType())
                {
                    player.GetFSM().ChangeState(ShootWithHorseState.Instance);
                    return;
                }
                // Without a usable gun the click is thrown away. A held button still shows through
                // buttonShootPressing and is checked again next frame.
                InputPool.buttonShootClicked = false;
            }
        }

        public override void Exit(MyCtrlPlayer player)
        { }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch(telegram.msg)
            {
                case FSMMessageType.HorseBeHit:
                {
                    // Skipped when there is no animation controller or holder to play the hit
                    // reaction on.
                    if (player.ctrlPlayer.animationCtrl != null && player.ctrlPlayer.animationCtrl.charactorHolder != null)
                        player.ctrlPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.horseBeHit, true);

                    return true;
                }

                case FSMMessageType.HorseDie:
                {
                    // Handled here so that losing the horse moves the player out of the riding
                    // state.
                    player.FallOffDeadHorse();

                    return true;
                }

                case FSMMessageType.MyCtrl_ChangedWeapon:
                {
                    player.ctrlPlayer.UpdateBullets();
                    return true;
                }
            }

            return false;
        }
    }
}
