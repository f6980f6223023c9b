/*
 * Dismount state. Enter holsters the gun, halts the horse, starts the paired rider and horse
 * dismount animations with sound and a camera move, and tells the mission entity. Execute waits on
 * the action regulator, which was reset to the animation length. Once it runs out, Execute
 * detaches the rider and hands control to RunWithoutHorseState.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    //下马：从马的左边下来，马停在原地
    class GetOffHorse : State<MyCtrlPlayer>
    {
        private static GetOffHorse instance;

        private GetOffHorse()
        { }

        public static GetOffHorse Instance
        {
            get
            {
                if(instance == null)
                    instance = new GetOffHorse();

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            player.PullInGun(true);
            player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
            // The returned length sets both the regulator period and the camera transition time,
            // so both end when the animation does.
            float time = player.PlayRiderAndHorseAnimation(AnimationType.horseTakeOff_left, AnimationType.horseTakeOff_left_horse);
            AudioController.GetInstance().PlaySound(AudioName.horse_down, 1.0f);
            player.m_dMyCtrlPlayerData.m_tActionRegulator.ResetPeriodTime(time);
            GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithHorse2Off, time);

            //告诉任务主角下马了(骑马回去的任务不能下马)
            MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.GetOffHorse);
        }

        public override void Execute(MyCtrlPlayer player)
        {
            // Polled every frame; nothing below runs until the whole dismount animation has
            // played.
            if (player.m_dMyCtrlPlayerData.m_tActionRegulator.IsTimeEnd())
            {
                // The rider is detached and the gun moved back to the foot position before the
                // state change, whose Enter sets the on-horse flag again and restores joystick
                // walking.
                player.SetPlayerOffHorse();
                GameCtrl.GetInstance().SetIsOnHorse(false);
                player.ctrlPlayer.MountGunToFoot();
                player.ctrlPlayer.PlayIdle();
                player.myHorse.PlayIdle();
                GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1.0f);
                player.GetFSM().ChangeState(RunWithoutHorseState.Instance);
            }
        }

        public override void Exit(MyCtrlPlayer player)
        { }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            return false;
        }
    }
}
