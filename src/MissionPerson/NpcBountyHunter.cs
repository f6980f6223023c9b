using UnityEngine;

namespace MissionPersonStates
{
    class NpcBountyHunter : State<MissionPerson>
    {
        private static NpcBountyHunter instance;
        private NpcBountyHunter() { }
        public static NpcBountyHunter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NpcBountyHunter();

                }
                return NpcBountyHunter.instance;
            }
        }

        public override void Enter(MissionPerson player)
        {
            player.m_sNpcBountyHunterState = NpcBountyHunterStates.Init;
#if DEBUG_MODE
            Debug.Log("NpcBountyHunter Enter");
#endif
        }

        public override void Execute(MissionPerson player)
        {
            switch (player.m_sNpcBountyHunterState)
            {
                case NpcBountyHunterStates.Init:
                    {
                        player.m_dPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
                        player.m_sNpcBountyHunterState = NpcBountyHunterStates.StirCoffee;
                        player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.sittingIdle02, 0f, true);
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(10f, 20f));
                        player.TemGameObject = Object.Instantiate(Resources.Load("Prefabs/Cup")) as GameObject;
                        player.TemGameObject.transform.parent = player.m_dPlayer.DrinkHands;
                        player.TemGameObject.transform.localPosition = Vector3.zero;
                        player.TemGameObject.transform.localRotation = Quaternion.identity;

                    }
                    break;

                case NpcBountyHunterStates.Idle:
                    break;

                case NpcBountyHunterStates.StirCoffee:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_sNpcBountyHunterState = NpcBountyHunterStates.DrinkingCoffee;
                            player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.3f, AnimationType.sittingIdle03, 0f, true);
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.sittingIdle03) * 0.9f);
                        }
                    }
                    break;

                case NpcBountyHunterStates.DrinkingCoffee:
                    {
                        if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                        {
                            player.m_sNpcBountyHunterState = NpcBountyHunterStates.StirCoffee;
                            player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.3f, AnimationType.sittingIdle02, 0f, true);
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(UnityEngine.Random.Range(10f, 20f));
                        }
                    }
                    break;
            }
        }

        public override void Exit(MissionPerson player)
        {
#if DEBUG_MODE
            Debug.Log("NpcBountyHunter Exit");
#endif
        }

        public override bool OnMessage(MissionPerson player, Telegram telegram)
        {
            return false;
        }

    }
}
