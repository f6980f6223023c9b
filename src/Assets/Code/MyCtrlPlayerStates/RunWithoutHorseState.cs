/*
 * On-foot state. Enter clears the on-horse flag, gives the character joystick control and clears
 * the shoot button. Each update, unless the player is dead, checks in priority order: the horse
 * button mounts when riding is allowed, an ongoing reload uses up the frame, and a shoot press
 * draws a gun with bullets or, failing that, swings the knife. A weapon-change message refreshes
 * the bullet count.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    //走路：摇杆控制走跑，按马的按钮叫马骑上去，按开枪键拔枪或用刀
    class RunWithoutHorseState : State<MyCtrlPlayer>
    {
        private static RunWithoutHorseState instance;

        private RunWithoutHorseState()
        { }

        public static RunWithoutHorseState Instance
        {
            get
            {
                if(instance == null)
                    instance = new RunWithoutHorseState();

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            GameCtrl.GetInstance().SetIsOnHorse(false);
            player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
            InputPool.ClearShootButton();
        }

        public override void Execute(MyCtrlPlayer player)
        {
            if (GameCtrl.GetInstance().GetIsPlayerDead())
                return;

            if (InputPool.buttonOnHorse)
            {
                // The press is consumed even when CanRideHorse refuses, so a refused press is
                // dropped rather than retried.
                InputPool.buttonOnHorse = false;
                if (player.CanRideHorse())
                {
                    player.GetFSM().ChangeState(GetOnHorse.Instance);
                    return;
                }
            }

            // Reloading blocks shooting and knife attacks for this frame.
            if (player.UpdateReload())
                return;

            if (InputPool.buttonShootClicked || InputPool.buttonShootPressing)
            {
                //拔枪后这一下点击还要开枪
                if (MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun && player.ctrlPlayer.HasBulletsGunType())
                {
                    player.GetFSM().ChangeState(ShootWithoutHorseState.Instance);
                    return;
                }
                // Cleared before the knife check, so a click without a gun or a knife is simply
                // discarded.
                InputPool.buttonShootClicked = false;
                // The knife is the fallback only when no gun with bullets is in use.
                if (player.ctrlPlayer.knife != null)
                {
                    player.GetFSM().ChangeState(KnifeAttackState.Instance);
                }
            }
        }

        public override void Exit(MyCtrlPlayer player)
        { }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch(telegram.msg)
            {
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
