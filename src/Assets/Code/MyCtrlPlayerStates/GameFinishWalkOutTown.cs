/*
 * Lazily created singleton state for the end of the game. On entry it dismounts the player if
 * riding, puts the character at one scene marker and sends it walking by navmesh to another. Each
 * update then stops it with an idle animation once it arrives. Both steps use TutorialWalkToTown's
 * static helpers, and every message is left unhandled.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    /// <summary>
    /// 通关：主角走出新手村(之后播放制作人员名单，结束后GameCtrl让玩家恢复控制)
    /// </summary>
    class GameFinishWalkOutTown : State<MyCtrlPlayer>
    {
        static GameFinishWalkOutTown instance;

        private GameFinishWalkOutTown()
        { }

        public static GameFinishWalkOutTown Instance
        {
            get
            {
                if(instance == null)
                    instance = new GameFinishWalkOutTown();

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            // Both markers may be missing; WalkBetween then leaves the character in place or idle.
            TutorialWalkToTown.WalkBetween(player, ScenePosType.NV_GameFinishWalkFrom, ScenePosType.NV_GameFinishWalkTo);
        }

        public override void Execute(MyCtrlPlayer player)
        {
            TutorialWalkToTown.StopWhenArrived(player);
        }

        public override void Exit(MyCtrlPlayer player)
        { }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            return false;
        }
    }
}
