/*
 * Mounted shooting state. Enter draws the gun in riding mode, sets the shooting flag and reports
 * an attack at the player's position to MissionCtrl. Exit reverses the draw and the flag, so every
 * way out holsters. Execute keeps the rider animation going, lets the horse button dismount, and
 * falls back to riding when UpdateShoot reports the gun is done. Horse hit and death messages are
 * handled as in riding.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    //骑马时拿着枪：马照样跑，按着开枪键开枪，一段时间不开枪收枪
    class ShootWithHorseState : State<MyCtrlPlayer>
    {
        private static ShootWithHorseState instance;

        private ShootWithHorseState()
        { }

        public static ShootWithHorseState Instance
        {
            get
            {
                if(instance == null)
                    instance = new ShootWithHorseState();

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            player.PullOutGun(true);
            GameCtrl.GetInstance().SetIsShooting(true);
            //开枪吓跑镇上的居民
            MissionCtrl.GetInstance().PlayerAttackedNpc(player.ctrlPlayer.GetPosition());
        }

        public override void Execute(MyCtrlPlayer player)
        {
            if (GameCtrl.GetInstance().GetIsPlayerDead())
                return;

            // Kept up here because the horse still moves under joystick control while shooting.
            player.UpdateRiderAnimation();

            if (InputPool.buttonOnHorse)
            {
                InputPool.buttonOnHorse = false;
                // Changing state runs Exit first, so the gun is holstered before the dismount
                // starts.
                player.GetFSM().ChangeState(GetOffHorse.Instance);
                return;
            }

            // A false result from UpdateShoot ends this state; true selects the mounted variant.
            if (!player.UpdateShoot(true))
            {
                player.GetFSM().ChangeState(RunWithHorseState.Instance);
            }
        }

        public override void Exit(MyCtrlPlayer player)
        {
            player.PullInGun(true);
            GameCtrl.GetInstance().SetIsShooting(false);
        }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch(telegram.msg)
            {
                case FSMMessageType.HorseBeHit:
                {
                    if (player.ctrlPlayer.animationCtrl != null && player.ctrlPlayer.animationCtrl.charactorHolder != null)
                        player.ctrlPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.horseBeHit, true);

                    return true;
                }

                case FSMMessageType.HorseDie:
                {
                    player.FallOffDeadHorse();

                    return true;
                }

                case FSMMessageType.MyCtrl_ChangedWeapon:
                {
                    // Leaving runs Exit, which holsters the old weapon; the riding state then
                    // decides again whether to draw the new one.
                    player.GetFSM().ChangeState(RunWithHorseState.Instance);
                    return true;
                }
            }

            return false;
        }
    }
}
