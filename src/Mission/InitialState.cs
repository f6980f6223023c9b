using UnityEngine;

namespace MissionStates
{
    class InitialState : State<MissionEntity>
    {
        private static InitialState instance;
        private InitialState() { }
        public static InitialState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InitialState();
                }
                return InitialState.instance;
            }
        }

        public override void Enter(MissionEntity entity)
        {
#if DEBUG_MODE
            Debug.Log("InitialState Enter");
#endif
        }

        public override void Execute(MissionEntity entity)
        {

        }

        public override void Exit(MissionEntity entity)
        {
#if DEBUG_MODE
            Debug.Log("InitialState Exit");
#endif
        }

        public override bool OnMessage(MissionEntity player, Telegram telegram)
        {
            return false;
        }

    }
}
