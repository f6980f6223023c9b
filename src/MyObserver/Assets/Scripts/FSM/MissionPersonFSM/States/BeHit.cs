/*
 * Mission-person state that hands hit reactions to a sub-state machine stored on the person's base
 * data. Enter builds that machine on first use, sets CommonBeHit as its current state and calls
 * that state's Enter. Execute updates the sub-machine each tick, and Exit forwards to the current
 * sub-state's Exit. OnMessage returns whatever the current sub-state returns.
 */
using UnityEngine;

namespace MissionPersonStates
{
    class BeHit : State<MissionPerson>
    {
        static BeHit instance;

        private BeHit() { }

        public static BeHit Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BeHit();
                }
                return BeHit.instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            if (player.m_dPlayerBaseData.m_dSubMathchine == null)
            {
                // Built once per person and kept in the base data, so later hits reuse the same
                // sub-machine.
                player.m_dPlayerBaseData.m_dSubMathchine = new StateMachine<PlayerBase>(player as PlayerBase);
            }
            // Every entry restarts the reaction at CommonBeHit, whatever sub-state the last hit
            // ended in.
            player.m_dPlayerBaseData.m_dSubMathchine.SetCurrentState(PersonBeHitStates.CommonBeHit.Instance);
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Enter(player);
        }

        public override void Execute(MissionPerson player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.Update();
        }

        public override void Exit(MissionPerson player)
        {
            player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().Exit(player);

        }

        // All of the states should have this method to deal with the telegram
        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            // Telegrams received while hit go only to the sub-state, which decides whether they
            // count as handled.
            return player.m_dPlayerBaseData.m_dSubMathchine.GetCurrentState().OnMessage(player, telegram);
        }
    }
}
