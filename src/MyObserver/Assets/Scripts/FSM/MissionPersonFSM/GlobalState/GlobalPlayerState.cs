/*
 * Global state for mission persons that turns role and lifecycle telegrams into changes of the
 * person's main state. Enter, Execute and Exit do nothing. OnMessage maps each listed message type
 * to a singleton state and switches to it through GetFSM().ChangeState. Most branches report the
 * telegram as handled. Die and Mission_NpcHorse change state but then break to the final return
 * false, as unlisted types also do.
 */
using UnityEngine;

namespace MissionPersonStates
{
    public class GlobalPlayerState : State<MissionPerson>
    {
        /// <summary>
        /// Holds no per-person data, so the one lazily created instance can serve every mission
        /// person.
        /// </summary>
        static GlobalPlayerState instance;

        private GlobalPlayerState() { }

        public static GlobalPlayerState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GlobalPlayerState();
                }
                return instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
        }

        public override void Execute(MissionPerson player)
        {
        }

        public override void Exit(MissionPerson player)
        {
        }

        // All of the states should have this method to deal with the telegram
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            // Only the message type picks the target state, and the telegram's extra info is never
            // read.
            switch (telegram.msg)
            {
                case FSMMessageType.Die:
                    {
                        // The person switches to the Die state, yet this case breaks and returns
                        // false instead of true.
                        player.GetFSM().ChangeState(Die.Instance);
                        break;
                    }
                case FSMMessageType.Idle:
                    {
                        player.GetFSM().ChangeState(Idle.Instance);
                        return true;
                    }
                // This starts the scripted horse handover that the MissionTransforHorses state
                // drives.
                case FSMMessageType.Mission_TransferHorse:
                    {
                        player.GetFSM().ChangeState(MissionTransforHorses.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_NpcSheriff:
                    {
                        player.GetFSM().ChangeState(NpcSheriff.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_NpcGroom:
                    {
                        player.GetFSM().ChangeState(NpcGroom.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_NpcBlacksmith:
                    {
                        player.GetFSM().ChangeState(NpcBlacksmith.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_NpcShopowner:
                    {
                        player.GetFSM().ChangeState(NpcShopowner.Instance);
                        return true;
                    }
                // The dancer and waiter roles map to Dancer and Waiter rather than to Npc-prefixed
                // states.
                case FSMMessageType.Mission_NpcDancer:
                    {
                        player.GetFSM().ChangeState(Dancer.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_NpcWaiter:
                    {
                        player.GetFSM().ChangeState(Waiter.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_NpcBountyHunter:
                    {
                        player.GetFSM().ChangeState(NpcBountyHunter.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_NpcHorse:
                    {
                        // As with Die, the state changes here but the result reported is false.
                        player.GetFSM().ChangeState(NpcHorse.Instance);
                        break;
                    }
            }
            // Reached by any message type not listed above, and by the two cases that break.
            return false;
        }
    }
}
