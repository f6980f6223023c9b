using UnityEngine;

namespace MissionStates
{
    public class GlobalPlayerState : State<MissionEntity>
    {
        private static GlobalPlayerState instance;
        private GlobalPlayerState() { }
        public static GlobalPlayerState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GlobalPlayerState();
                }
                return GlobalPlayerState.instance;
            }
        }

        public override void Enter(MissionEntity entity)
        {
#if DEBUG_MODE
            Debug.Log("GlobalPlayerState Enter");
#endif
        }

        public override void Execute(MissionEntity entity)
        {

        }

        public override void Exit(MissionEntity entity)
        {
#if DEBUG_MODE
            Debug.Log("GlobalPlayerState Exit");
#endif
        }

        public override bool OnMessage(MissionEntity entity, Telegram telegram)
        {
            FSMMessageType e = telegram.msg;
            switch (e)
            {
                case FSMMessageType.Mission_RunToScene:
                    {

                        entity.GetFSM().ChangeState(RunToSceneState.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_RunToDes:
                    {

                        entity.GetFSM().ChangeState(RunToDestinationState.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_KillEnemy:
                    {

                        entity.GetFSM().ChangeState(KillEnemyState.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_PlaySmallGame:
                    {
                        entity.GetFSM().ChangeState(PlaySmallGameState.Instance);
                        break;
                    }
                case FSMMessageType.Mission_Idle:
                    {
                        entity.GetFSM().ChangeState(Idle.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_FindHorse:
                    {
                        entity.GetFSM().ChangeState(FindHorseState.Instance);
                        return true;
                    }
                case FSMMessageType.Mission_BringBootyBack:
                    {
                        entity.GetFSM().ChangeState(BringBootyBack.Instance);
                        break;
                    }
                case FSMMessageType.Mission_SaveNpc:
                    {
                        entity.GetFSM().ChangeState(SaveNpc.Instance);
                        break;
                    }
                case FSMMessageType.Mission_BringNpcBack:
                    {
                        entity.GetFSM().ChangeState(BringNpcBack.Instance);
                        break;
                    }
                case FSMMessageType.Mission_FindGoods:
                    {
                        entity.GetFSM().ChangeState(FindGoods.Instance);
                        break;
                    }
                case FSMMessageType.Mission_KillAllPeople:
                    {
                        entity.GetFSM().ChangeState(KillAllPeopleState.Instance);
                        break;
                    }
                case FSMMessageType.Mission_BringHorseBack:
                    {
                        entity.GetFSM().ChangeState(BringHorseBack.Instance);
                        break;
                    }


            }
            return false;
        }
    }
}
