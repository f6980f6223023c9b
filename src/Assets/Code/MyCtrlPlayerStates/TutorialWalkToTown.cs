/*
 * State for the end of the tutorial. It walks the character from one scene marker to another and
 * leaves it standing there. The walk and stop helpers are public static, so GameFinishWalkOutTown
 * reuses them. This state also waits for MyCtrl_TutorialFinished and answers by sending the player
 * MyCtrl_RunWithoutHorse to give control back.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    /// <summary>
    /// 教程最后：黑屏后主角从镇外走进新手村，等教程说完话(MyCtrl_TutorialFinished)再恢复控制
    /// </summary>
    class TutorialWalkToTown : State<MyCtrlPlayer>
    {
        static TutorialWalkToTown instance;

        private TutorialWalkToTown()
        { }

        public static TutorialWalkToTown Instance
        {
            get
            {
                if(instance == null)
                    instance = new TutorialWalkToTown();

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            WalkBetween(player, ScenePosType.NV_TutorialPlayerWalkFrom, ScenePosType.NV_TutorialPlayerWalkTo);
        }

        public override void Execute(MyCtrlPlayer player)
        {
            StopWhenArrived(player);
        }

        public override void Exit(MyCtrlPlayer player)
        { }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch(telegram.msg)
            {
                case FSMMessageType.MyCtrl_TutorialFinished:
                {
                    // Sent to the player itself; the state change happens through that message
                    // rather than here.
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(), FSMMessageType.MyCtrl_RunWithoutHorse);

                    return true;
                }
            }

            return false;
        }

        //下马，放到from的位置，走向to
        public static void WalkBetween(MyCtrlPlayer player, ScenePosType from, ScenePosType to)
        {
            // Only the rider is detached here; the on-horse flag is left unchanged.
            if(GameCtrl.GetInstance().GetIsOnHorse())
            {
                player.SetPlayerOffHorse();
            }

            Player me = player.ctrlPlayer;
            Transform fromPos = ScenePosCtrl.GetInstance().GetScenePos(from);
            Transform toPos = ScenePosCtrl.GetInstance().GetScenePos(to);
            // If the from marker is missing, the character starts where it stands. If the to
            // marker is missing, it stands idle instead of walking.
            if(fromPos != null)
            {
                me.SetNavMesEnable(false);
                me.SetPosition(fromPos.position);
                me.SetRotation(fromPos.rotation.eulerAngles.y);
                me.SetNavMesEnable(true);
            }
            if(toPos != null)
            {
                // The navmesh agent takes over movement at the character's own maximum walking
                // speed.
                me.SetCurrentMoveStates(CommonMoveStates.MoveType.NavAgentMove, me.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed);
                me.SetNavMesDestination(toPos.position);
            }
            else
            {
                me.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
            }
        }

        //走到了就站着
        public static void StopWhenArrived(MyCtrlPlayer player)
        {
            Player me = player.ctrlPlayer;
            // Called every update, so after arrival the idle state and animation are applied again
            // each frame.
            if(me.IsArriveXZ())
            {
                me.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                me.animationCtrl.PlayAnimation(1f, 0.2f, AnimationType.Idle_01, true);
            }
        }
    }
}
