/*
 * Player state for the twenty-one card game, built the same way as the shooting practice state.
 * One shared instance keeps the sub-state, Enter resets it, Execute steps through it, and
 * OnMessage switches it when telegrams arrive. After the black-screen message, the player is
 * placed at the table and the camera turns to it. The state then idles until a leave or give-up
 * telegram ends it.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    //二十一点: 玩家站到牌桌前, 牌局由牌桌窗口进行, 离开时回到行走状态
    sealed internal class TwentyOne : State<MyCtrlPlayer>
    {
        private TwentyOne() { }

        private static TwentyOne instance;
        public static TwentyOne Instance
        {
            get
            {
                if (instance == null)
                    instance = new TwentyOne();
                return instance;
            }
        }

        //只有一个玩家控制的角色, 子状态记在这里
        private TwentyOneStates curTOStates = TwentyOneStates.Null;

        public override void Enter(MyCtrlPlayer player)
        {
            // This reset is required because the single instance still carries the sub-state of
            // the last game.
            curTOStates = TwentyOneStates.Null;
        }

        public override void Execute(MyCtrlPlayer player)
        {
            switch (curTOStates)
            {
                case TwentyOneStates.Null:
                    GameCtrl.GetInstance().SetCanHitPlayer(false);
                    curTOStates = TwentyOneStates.WaitingBlackEffect;
                    break;
                case TwentyOneStates.WaitingBlackEffect:
                    break;
                case TwentyOneStates.IsBlackInitPlayer:
                    {
                        // If the scene has no TwentyOnePosCtrl, the player is only stopped in
                        // place and is not moved to the table.
                        Transform tablePos = TwentyOnePosCtrl.GetInstance() != null ? TwentyOnePosCtrl.GetInstance().PlayerPos : null;
                        player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle);
                        if (tablePos != null)
                        {
                            player.ctrlPlayer.SetPosition(tablePos.position);
                            player.ctrlPlayer.SetRotation(tablePos.rotation.eulerAngles.y);
                        }
                        GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.MiniGame_TwentyOne, 1f);
                        curTOStates = TwentyOneStates.Playing;
                    }
                    break;
                // Playing does no work per frame; nothing in this state runs the card game, and
                // only OnMessage can end this phase.
                case TwentyOneStates.Playing:
                    break;
                case TwentyOneStates.Finished:
                    // Hits and the on-foot camera come back, and the player messages itself to
                    // return to running without a horse.
                    GameCtrl.GetInstance().SetCanHitPlayer(true);
                    GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1f);
                    MessageDispatcher.Instance.DispatchMsg(player.ID(), player.ID(),
                        (int)FSMMessageType.MyCtrl_RunWithoutHorse);
                    break;
            }
        }

        public override void Exit(MyCtrlPlayer player)
        {
        }

        public override bool OnMessage(MyCtrlPlayer player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.MyCtrl_IsBlackInitPlayer:
                    curTOStates = TwentyOneStates.IsBlackInitPlayer;
                    return true;
                // Leaving the table and giving up both end the state in the same way.
                case FSMMessageType.GameTwentyOneLeave:
                case FSMMessageType.GameTwentyOneGiveUp:
                    curTOStates = TwentyOneStates.Finished;
                    return true;
                default:
                    break;
            }
            return false;
        }
    }
}
