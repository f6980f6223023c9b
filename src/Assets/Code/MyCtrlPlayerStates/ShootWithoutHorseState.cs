/*
 * On-foot shooting state. Enter keeps joystick movement, draws the gun, sets the shooting flag and
 * reports an attack at the player's position to MissionCtrl. Exit holsters and clears the flag, so
 * each way out puts the gun away. Execute lets the horse button mount when allowed, and returns to
 * walking once UpdateShoot reports the gun is done.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    //走路时拿着枪：按着开枪键开枪，一段时间不开枪收枪
    class ShootWithoutHorseState : State<MyCtrlPlayer>
    {
        private static ShootWithoutHorseState instance;

        private ShootWithoutHorseState()
        { }

        public static ShootWithoutHorseState Instance
        {
            get
            {
                if(instance == null)
                    instance = new ShootWithoutHorseState();

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            // Joystick control stays on, so the player can move while holding the gun.
            player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.RockCtrl, null);
            player.PullOutGun(false);
            GameCtrl.GetInstance().SetIsShooting(true);
            //开枪吓跑镇上的居民
            MissionCtrl.GetInstance().PlayerAttackedNpc(player.ctrlPlayer.GetPosition());
        }

        public override void Execute(MyCtrlPlayer player)
        {
            if (GameCtrl.GetInstance().GetIsPlayerDead())
                return;

            if (InputPool.buttonOnHorse)
            {
                InputPool.buttonOnHorse = false;
                // If riding is not allowed, the press is consumed and shooting carries on this
                // frame.
                if (player.CanRideHorse())
                {
                    player.GetFSM().ChangeState(GetOnHorse.Instance);
                    return;
                }
            }

            // False ends the state; false as the argument selects the on-foot variant.
            if (!player.UpdateShoot(false))
            {
                player.GetFSM().ChangeState(RunWithoutHorseState.Instance);
            }
        }

        public override void Exit(MyCtrlPlayer player)
        {
            player.PullInGun(false);
            GameCtrl.GetInstance().SetIsShooting(false);
        }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch(telegram.msg)
            {
                case FSMMessageType.MyCtrl_ChangedWeapon:
                {
                    // Dropping back to walking runs Exit, which holsters the old weapon; a new
                    // draw must come from a fresh shoot press.
                    player.GetFSM().ChangeState(RunWithoutHorseState.Instance);
                    return true;
                }
            }

            return false;
        }
    }
}
