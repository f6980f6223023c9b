/*
 * Default mission-person state that faces the controlled player every tick and cycles through idle
 * animations. The base idle plays for 4 s, then an extra idle runs for the length PlayIdleAdd
 * returns, and then the cycle starts again from Null. An EnterMissionArea telegram switches the
 * person to the greeting state.
 */
using UnityEngine;

namespace MissionPersonStates
{
    class Idle : State<MissionPerson>
    {
        static Idle instance;

        private Idle() { }

        public static Idle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Idle();
                }
                return Idle.instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sCurrentIdleState = IdleStates.Null;
        }

        public override void Execute(MissionPerson player)
        {
            Vector3 vPlayerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
            // Facing runs ahead of the sub-state switch, so it happens on every tick of the cycle.
            player.m_dPlayer.RotateToDir(vPlayerPos - player.m_dPlayer.GetPosition());

            switch (player.m_sCurrentIdleState)
            {
                case IdleStates.Null:
                    player.m_dPlayer.PlayIdle();//播放基础动作
                    // The base idle is held for 4 s before the extra clip.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(4f);
                    player.m_sCurrentIdleState = IdleStates.WaitingToPlayIdle;
                    break;
                case IdleStates.WaitingToPlayIdle:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayerBaseData.m_tTimeRegulator.DisableRegulator();
                        // The wait is the extra clip's returned length, so the cycle goes on just
                        // as the clip ends.
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.PlayIdleAdd());
                        player.m_sCurrentIdleState = IdleStates.PlayingIdle;
                    }
                    break;
                case IdleStates.PlayingIdle:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        // Back to Null, so the next tick plays the base idle and starts the 4 s
                        // wait again.
                        player.m_sCurrentIdleState = IdleStates.Null;
                    }
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {

        }

        // All of the states should have this method to deal with the telegram
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.EnterMissionArea:
                    {
                        player.GetFSM().ChangeState(EnterMissionArea.Instance);
                        return true;
                    }
            }
            // Any other message type is reported as not handled.
            return false;
        }
    }
}
