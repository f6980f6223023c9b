/*
 * Placeholder player state that does nothing on Enter, Execute or Exit. It reports only Null
 * telegrams as handled; every other message returns false and is left for the caller to deal with.
 */
namespace MyCtrlPlayerStates
{
    class InitialState : State<MyCtrlPlayer>
    {
        /// <summary>
        /// Lazily created shared instance, reached only through Instance.
        /// </summary>
        static InitialState instance;
        
        private InitialState()
        { }

        public static InitialState Instance
        {
            get
            {
                if(instance == null)
                    instance = new InitialState();
                
                return instance;
            }
        }
        
        public override void Enter(MyCtrlPlayer player)
        { }

        public override void Execute(MyCtrlPlayer player)
        { }

        public override void Exit(MyCtrlPlayer player)
        { }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch(telegram.msg)
            {
                case FSMMessageType.Null:
                {
                    return true;
                }                
            }

            return false;
        }
    }
}
