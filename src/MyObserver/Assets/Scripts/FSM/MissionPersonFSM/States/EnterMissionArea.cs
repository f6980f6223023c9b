/*
 * Greeting state a mission person is put in when the EnterMissionArea message arrives. Each tick
 * the person turns to face the controlled player. On the first tick it plays a male or female talk
 * sound chosen by model type and starts the talk animation. The shared time regulator is set to
 * 90% of that animation's length, and once it ends the sub-state stays in FinishTalkingAni. An
 * ExitMissionArea telegram sends the person back to Idle.
 */
using UnityEngine;

namespace MissionPersonStates
{
    class EnterMissionArea : State<MissionPerson>
    {
        static EnterMissionArea instance;

        private EnterMissionArea() { }

        public static EnterMissionArea Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EnterMissionArea();
                }
                return EnterMissionArea.instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sCurrentEnterMissionAreaState = EnterMissionAreaStates.Null;
        }

        public override void Execute(MissionPerson player)
        {
            // Facing is updated before the switch on every tick, so the person keeps tracking the
            // player in every sub-state.
            Vector3 pPlayerPos = GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
            player.m_dPlayer.RotateToDir(pPlayerPos - player.m_dPlayer.GetPosition());

            switch (player.m_sCurrentEnterMissionAreaState)
            {
                case EnterMissionAreaStates.Null:
                    // Model types other than Cowboy, NPC and Lady start the animation without a
                    // sound.
                    switch (player.m_dPlayerBaseData.m_dProperty.modelType)
                    {
                        case ModelBonesType.Cowboy:
                        case ModelBonesType.NPC:
                            AudioController.GetInstance().PlaySound(AudioName.npc_man_talk, 1.0f);
                            break;

                        case ModelBonesType.Lady:
                            AudioController.GetInstance().PlaySound(AudioName.npc_woman_talk, 1.0f);
                            break;
                    }

                    // PlayTalkAni returns the clip length; for example a 3 s clip gives a 2.7 s
                    // wait.
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.9f * player.m_dPlayer.PlayTalkAni());
                    player.m_sCurrentEnterMissionAreaState = EnterMissionAreaStates.PlayingTalkingAni;
                    break;
                case EnterMissionAreaStates.PlayingTalkingAni:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_sCurrentEnterMissionAreaState = EnterMissionAreaStates.FinishTalkingAni;
                    }
                    break;
                // These two sub-states do no work of their own, so only the facing update keeps
                // running.
                case EnterMissionAreaStates.FinishTalkingAni:
                    break;
                case EnterMissionAreaStates.WaitingToTalk:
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
                case FSMMessageType.ExitMissionArea:
                    {
                        // Leaving the area returns the person to the idle cycle.
                        player.GetFSM().ChangeState(Idle.Instance);
                        return true;
                    }
            }
            return false;
        }
    }
}
