/*
 * Placeholder mission-person state: Enter, Execute and Exit do nothing, and OnMessage reports
 * every telegram as not handled, so the person stays inert until another state is set.
 */
using UnityEngine;

namespace MissionPersonStates
{
    class Init : State<MissionPerson>
    {
        /// <summary>
        /// A single shared instance, created on first access.
        /// </summary>
        static Init instance;

        private Init() { }

        public static Init Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Init();
                }
                return Init.instance;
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

        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            return false;
        }
    }
}
