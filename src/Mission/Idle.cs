using UnityEngine;

namespace MissionStates
{
    class Idle : State<MissionEntity>
    {
        private static Idle instance;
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

        public override void Enter(MissionEntity player)
        {
#if DEBUG_MODE
            Debug.Log("Idle Enter");
#endif
        }

        public override void Execute(MissionEntity player)
        {

        }

        public override void Exit(MissionEntity player)
        {
#if DEBUG_MODE
            Debug.Log("Idle Exit");
#endif
        }

        public override bool OnMessage(MissionEntity player, Telegram telegram)
        {
            return false;
        }
    }
}
