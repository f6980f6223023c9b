/*
 * Puts the player back in control after waking up in the bar. On entry it takes the player off the
 * horse if mounted, moves them to the bar wake-up point, plays the wake-up animation, makes them
 * unhittable and arms the player data's time regulator. Each Execute then waits until both the
 * timer and the animation are done. After that it disables the regulator, makes the player
 * hittable again and sends a MyCtrl_RunWithoutHorse message from the player to itself.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    /// <summary>
    /// 死后在酒馆里醒来：放到醒来的位置，播放起身动画，然后恢复控制
    /// </summary>
    class WakeUp : State<MyCtrlPlayer>
    {
        /// <summary>
        /// Created lazily by Instance; the private constructor keeps this the only instance.
        /// </summary>
        static WakeUp instance;

        //起身最少用的时间
        private const float WakeUpTime = 2.0f;

        private WakeUp()
        { }

        public static WakeUp Instance
        {
            get
            {
                if(instance == null)
                    instance = new WakeUp();

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            if(GameCtrl.GetInstance().GetIsOnHorse())
            {
                player.SetPlayerOffHorse();
            }

            Player me = player.ctrlPlayer;
            Transform wakeUpPos = ScenePosCtrl.GetInstance().GetScenePos(ScenePosType.Bar_PlayerWakeUp);
            if(wakeUpPos != null)
            {
                // Navigation is off while the position and yaw are set and back on afterwards. If
                // the scene has no wake-up point, the player stays where they are, but the rest of
                // the wake-up still runs.
                me.SetNavMesEnable(false);
                me.SetPosition(wakeUpPos.position);
                // Only the point's yaw is used.
                me.SetRotation(wakeUpPos.rotation.eulerAngles.y);
                me.SetNavMesEnable(true);
            }
            me.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
            me.animationCtrl.PlayAnimation(1f, 0f, AnimationType.wakeUp, true);
            GameCtrl.GetInstance().SetCanHitPlayer(false);
            // Makes Execute wait at least WakeUpTime (2 seconds), even if the animation ends
            // sooner.
            player.m_dMyCtrlPlayerData.m_tTimeRegulator.ResetPeriodTime(WakeUpTime);
        }

        public override void Execute(MyCtrlPlayer player)
        {
            // Both checks must pass before the player gets control back: the 2-second minimum is
            // over and the wake-up animation is at least 95% done. Otherwise the state waits for
            // the next Execute.
            if(!player.m_dMyCtrlPlayerData.m_tTimeRegulator.IsTimeEnd())
                return;
            if(!player.ctrlPlayer.animationCtrl.IsAnimationFinish(AnimationType.wakeUp, 0.95f))
                return;

            player.m_dMyCtrlPlayerData.m_tTimeRegulator.DisableRegulator();
            GameCtrl.GetInstance().SetCanHitPlayer(true);
            // The player is made hittable again before the message goes to the player's own ID.
            MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);
        }

        public override void Exit(MyCtrlPlayer player)
        { }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            // Every telegram is left unhandled.
            return false;
        }
    }
}
