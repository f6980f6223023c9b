/*
 * Horse handover state for the ride-back mission. Enter clears input, stops the horse and, if
 * riding, starts the dismount animation. Once the animation ends, Execute completes the dismount,
 * turns the player toward the horse and tells the mission. The period is zero when already on
 * foot. The state then waits for Mission_BringHorseFinished, hides the player's horse and returns
 * to walking.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    //骑马回去的任务交马：下马把马交给马夫，马夫牵走后接着走路
    class MissionTransforHorses : State<MyCtrlPlayer>
    {
        private static MissionTransforHorses instance;

        private MissionTransforHorses()
        { }

        public static MissionTransforHorses Instance
        {
            get
            {
                if(instance == null)
                    instance = new MissionTransforHorses();

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            MyCtrlPlayerData data = player.m_dMyCtrlPlayerData;
            // All pending input is dropped so no button queued before the handover starts another
            // action.
            InputPool.ClearAll();
            player.myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
            float time = 0f;
            if (GameCtrl.GetInstance().GetIsOnHorse())
            {
                player.PullInGun(true);
                time = player.PlayRiderAndHorseAnimation(AnimationType.horseTakeOff_left, AnimationType.horseTakeOff_left_horse);
                AudioController.GetInstance().PlaySound(AudioName.horse_down, 1.0f);
            }
            // The period stays 0 when the player is already on foot, because no dismount animation
            // was started.
            data.m_tActionRegulator.ResetPeriodTime(time);
            // Step 0 waits for the dismount. Step 1 means the mission has been told, after which
            // Execute does nothing more.
            data.Step = 0;
        }

        public override void Execute(MyCtrlPlayer player)
        {
            MyCtrlPlayerData data = player.m_dMyCtrlPlayerData;
            if (data.Step == 0 && data.m_tActionRegulator.IsTimeEnd())
            {
                data.Step = 1;
                // The check is repeated because Enter only started the animation; the detach and
                // flag change happen here.
                if (GameCtrl.GetInstance().GetIsOnHorse())
                {
                    player.SetPlayerOffHorse();
                    GameCtrl.GetInstance().SetIsOnHorse(false);
                    player.ctrlPlayer.MountGunToFoot();
                    player.ctrlPlayer.PlayIdle();
                    player.myHorse.PlayIdle();
                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1.0f);
                }
                // Faces the player from its own position toward the horse's.
                player.ctrlPlayer.RotateToDir(player.myHorse.GetPosition() - player.ctrlPlayer.GetPosition());
                MessageDispatcher.Instance.DispatchMsg(player.ID(), GameCtrl.GetInstance().m_MissionEntity.ID(),
                    FSMMessageType.Mission_GetOffFinish);
            }
        }

        public override void Exit(MyCtrlPlayer player)
        { }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch(telegram.msg)
            {
                case FSMMessageType.Mission_BringHorseFinished:
                {
                    //马夫牵走的是任务的马，自己的马回去了
                    player.myHorse.SetActive(false);
                    // True marks the telegram as handled; every other message falls through to
                    // false.
                    player.GetFSM().ChangeState(RunWithoutHorseState.Instance);

                    return true;
                }
            }

            return false;
        }
    }
}
