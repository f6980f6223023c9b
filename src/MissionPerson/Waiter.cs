using UnityEngine;

namespace MissionPersonStates
{
    class Waiter : State<MissionPerson>
    {

        private static Waiter instance;
        private Waiter() { }
        public static Waiter Instance
        {
            get 
            {
                if (instance == null)
                {
                    instance = new Waiter();

                }
                return Waiter.instance; 
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sWaiterState = WaiterStates.Init;
#if DEBUG_MODE
            Debug.Log("Waiter Enter");
#endif
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sWaiterState)
            {
                case WaiterStates.Init:
                    {
                        player.permanentNpcPosCtrl = PermanentNpcLineCtrl.GetInstance().GetPermanentNpcPosLine(0);
                        player.curIndex = 0;
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                        player.m_dPlayer.SetNavMesDestination(player.permanentNpcPosCtrl.GetPosition(player.curIndex));
                        player.m_sWaiterState = WaiterStates.Walking2Des;
                    }
                    break;

                case WaiterStates.Walking2Des:
                    {
                        if (player.m_dPlayer.IsArriveXZ())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.permanentNpcPosCtrl.GetWaitingTime(player.curIndex));
                            player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(UnityEngine.Random.Range(2f, 3f));
                            player.m_dPlayer.RotateToDes(player.permanentNpcPosCtrl.GetRotation(player.curIndex).eulerAngles.y);
                            player.m_sWaiterState = WaiterStates.Waiting2Walk;
                        }
                    }
                    break;

                case WaiterStates.Waiting2Walk:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_dPlayer.PlayLayerTopTransition();
                            player.curIndex++;
                            if (player.curIndex >= player.permanentNpcPosCtrl.posList.Count)
                            {
                                player.curIndex = 0;
                            }
                            player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, player.m_dPlayer.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                            player.m_dPlayer.SetNavMesDestination(player.permanentNpcPosCtrl.GetPosition(player.curIndex));
                            player.m_sWaiterState = WaiterStates.Walking2Des;
                        }
                        else if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                        {
                            player.m_dPlayerBaseData.m_tTimeRegulator2.DisableRegulator();
                            player.m_dPlayer.PlayIdleAdd();
                        }
                    }
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {
#if DEBUG_MODE
            Debug.Log("Waiter Exit");
#endif
        }

        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            return false;
        }

    }
}
