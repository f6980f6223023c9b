/*
 * Acts as a message router for the controlled player's state machine. Its Enter, Execute and Exit
 * do nothing, and OnMessage maps each known message type to ChangeState with the matching
 * singleton state on player.GetFSM(). Reload requests instead set a flag, and only when the clip
 * is not full. Null messages are consumed. Unknown types return false, as do the three scripted
 * walk and wake-up transitions.
 */
namespace MyCtrlPlayerStates
{
    public class GlobalPlayerState : State<MyCtrlPlayer>
    {
        /// <summary>
        /// Single shared instance, created on first access through Instance.
        /// </summary>
        private static GlobalPlayerState instance;
        
        private GlobalPlayerState()
        { }

        public static GlobalPlayerState Instance
        {
            get
            {
                if(instance == null)
                    instance = new GlobalPlayerState();
                
                return instance;
            }
        }
        
        public override void Enter(MyCtrlPlayer player)
        { }

        public override void Execute(MyCtrlPlayer player)
        { }

        public override void Exit(MyCtrlPlayer player)
        { }

        /// <summary>
        /// A true result means the telegram was handled here. Each ChangeState call swaps the
        /// player's current state directly.
        /// </summary>
        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch(telegram.msg)
            {
                case FSMMessageType.MyCtrl_RunWithoutHorse:
                {
                    player.GetFSM().ChangeState(RunWithoutHorseState.Instance);
                    
                    return true;
                }
                
                case FSMMessageType.MyCtrl_KnifeAttack:
                {
                    player.GetFSM().ChangeState(KnifeAttackState.Instance);
                    
                    return true;
                }
                
                case FSMMessageType.MyCtrl_RunWithHorse:
                {
                    player.GetFSM().ChangeState(RunWithHorseState.Instance);
                    
                    return true;
                }
                
                case FSMMessageType.MyCtrl_ShootWithoutHorse:
                {
                    player.GetFSM().ChangeState(ShootWithoutHorseState.Instance);
                    
                    return true;
                }

                case FSMMessageType.MyCtrl_ShootWithHorse:
                {
                    player.GetFSM().ChangeState(ShootWithHorseState.Instance);
                    
                    return true;
                }

                case FSMMessageType.MyCtrl_ReloadBullets:
                {
                    // No state change here: the flag set on m_dMyCtrlPlayerData is left for other
                    // code to act on. A full clip ignores the request but still reports it as
                    // handled.
                    if(!player.ctrlPlayer.IsBulletsClipFull())
                        player.m_dMyCtrlPlayerData.ReadyToReloadBullets = true;
                    
                    return true;
                }

                case FSMMessageType.MyCtrl_ReadyToDie:
                {
                    player.GetFSM().ChangeState(ReadyToDieState.Instance);
                    
                    return true;
                }

                // Each accepted mini-game switches the player into that game's state.
                case FSMMessageType.MyCtrl_AcceptShootGame:
                {
                    player.GetFSM().ChangeState(ShootingPractice.Instance);

                    return true;
                }

                case FSMMessageType.MyCtrl_AcceptDrawGame:
                {
                    player.GetFSM().ChangeState(QuickDraw.Instance);

                    return true;
                }

                case FSMMessageType.MyCtrl_AcceptRideGame:
                {
                    player.GetFSM().ChangeState(HorseRide.Instance);

                    return true;
                }

                case FSMMessageType.MyCtrl_AcceptDartGame:
                {
                    player.GetFSM().ChangeState(Dart.Instance);

                    return true;
                }

                case FSMMessageType.MyCtrl_AcceptTwentyOneGame:
                {
                    player.GetFSM().ChangeState(TwentyOne.Instance);

                    return true;
                }
                
                case FSMMessageType.Mission_GetOnHorse:
                {
                    player.GetFSM().ChangeState(MissionGetOnHorse.Instance);
                    
                    return true;
                }
                
                case FSMMessageType.Mission_TransferHorse:
                {
                    player.GetFSM().ChangeState(MissionTransforHorses.Instance);
                    
                    return true;
                }
                
                // These three cases change state but return false. A caller that checks the result
                // sees them as unhandled, unlike the other transitions.
                case FSMMessageType.MyCtrl_WakeUp:
                {
                    player.GetFSM().ChangeState(WakeUp.Instance);
                    
                    return false;
                }
                
                case FSMMessageType.MyCtrl_TutorialWalkToTown:
                {
                    player.GetFSM().ChangeState(TutorialWalkToTown.Instance);
                    
                    return false;
                }
                
                case FSMMessageType.MyCtrl_GameFinishWalkOutTown:
                {
                    player.GetFSM().ChangeState(GameFinishWalkOutTown.Instance);
                    
                    return false;
                }
                
                case FSMMessageType.GetOnHorse:
                {
                    player.GetFSM().ChangeState(GetOnHorse.Instance);
                    
                    return true;
                }
                
                case FSMMessageType.GetOffHorse:
                {
                    player.GetFSM().ChangeState(GetOffHorse.Instance);
                    
                    return true;
                }
                
                // Null telegrams are consumed with no effect.
                case FSMMessageType.Null:
                {
                    return true;
                }
            }

            return false;
        }
    }
}
