/*
 * Death state. Enter marks the player dead, clears input, drops the rider off the horse if riding,
 * cancels reloading, stops movement, and plays the death sound and animation. Once the fall has
 * played, Execute opens one window: retry/continue for a mission failure during a mission, or the
 * revive window otherwise. The state then stays until MyCtrl_RecoverSuccess clears the dead flag,
 * refreshes the blood display and returns to walking.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    //死了：倒下，在任务里时让玩家选重来或继续，不在任务里时让玩家选复活或回酒吧
    class ReadyToDieState : State<MyCtrlPlayer>
    {
        private static ReadyToDieState instance;

        private ReadyToDieState()
        { }

        public static ReadyToDieState Instance
        {
            get
            {
                if(instance == null)
                    instance = new ReadyToDieState();

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            MyCtrlPlayerData data = player.m_dMyCtrlPlayerData;
            GameCtrl gameCtrl = GameCtrl.GetInstance();
            // Set first: the riding, walking and shooting states' Execute methods return at once
            // while this flag is true.
            gameCtrl.SetIsPlayerDead(true);
            InputPool.ClearAll();

            // Mount status picks the holster mode and the camera transition, and only a rider
            // needs detaching.
            if (gameCtrl.GetIsOnHorse())
            {
                player.PullInGun(true);
                player.SetPlayerOffHorse();
                gameCtrl.SetIsOnHorse(false);
                gameCtrl.cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithHorse2Die, 1.0f);
            }
            else
            {
                player.PullInGun(false);
                gameCtrl.cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse2Die, 1.0f);
            }
            // Cleared so an interrupted reload does not resume after revival.
            data.IsReloading = false;
            player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
            AudioController.GetInstance().PlaySound(AudioName.player_dead, 1.0f);

            // A 1 s fallback when no animation controller is present. Otherwise the wait is the
            // length of whichever die animation PlayDieAnimation chose.
            float time = 1f;
            if (player.ctrlPlayer.animationCtrl != null && player.ctrlPlayer.animationCtrl.charactorHolder != null)
            {
                time = player.ctrlPlayer.animationCtrl.GetAnimationTime(player.ctrlPlayer.PlayDieAnimation());
            }
            data.m_tActionRegulator.ResetPeriodTime(time);
            // Step 0 waits for the fall. Step 1 means the window is up, so it is not opened again
            // on later frames.
            data.Step = 0;
        }

        public override void Execute(MyCtrlPlayer player)
        {
            MyCtrlPlayerData data = player.m_dMyCtrlPlayerData;
            if (data.Step == 0 && data.m_tActionRegulator.IsTimeEnd())
            {
                // Set before showing the UI so the window opens exactly once per death.
                data.Step = 1;
                if (MissionCtrl.IsInMission())
                {
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_MissionRelate_Show,
                        new UIMissionRelatePara(MissionRelateWindows.MissionFailed_RetryContinue, UIWindows.PlayingUI,
                        MissionUnlockType.Main, 0));
                }
                else
                {
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_DiedRecover_Show, UIWindows.PlayingUI);
                }
            }
        }

        public override void Exit(MyCtrlPlayer player)
        { }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch(telegram.msg)
            {
                // A repeated death message is swallowed while already dying, so Enter is not run
                // again.
                case FSMMessageType.MyCtrl_ReadyToDie:
                {
                    return true;
                }

                case FSMMessageType.MyCtrl_RecoverSuccess:
                {
                    // The dead flag is cleared before returning to walking so the walking state's
                    // Execute is not blocked.
                    GameCtrl.GetInstance().SetIsPlayerDead(false);
                    UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateBlood();
                    player.ctrlPlayer.PlayIdle();
                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1.0f);
                    player.GetFSM().ChangeState(RunWithoutHorseState.Instance);

                    return true;
                }
            }

            return false;
        }
    }
}
