/*
 * Singleton horse state for the time the horse is being ridden, and OnMessage does the real work.
 * Enter resets the horse's riding sub-state to Init, and Execute switches on that sub-state but
 * takes no action in any branch. A BeHit telegram carries the struck body part in extraInfo. A
 * neck hit always plays the horse's be-hit animation and tells the paired rider, and any other
 * part does so about half the time. RiderDie clears the horse's pairing.
 */
using UnityEngine;

namespace HorseStates
{
    class BeingRiding : State<Horse>
    {
        /// <summary>
        /// Created on the first read of Instance and then returned to every caller, so per-horse
        /// data lives on the Horse, not here.
        /// </summary>
        static BeingRiding instance;

        private BeingRiding() { }

        public static BeingRiding Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BeingRiding();
                }
                return BeingRiding.instance;
            }
        }

        public override void Enter(Horse player)
        {
            // The sub-state is stored on the horse itself, so entering again always restarts from
            // Init.
            player.m_sCurBeingRidingStates = BeingRidingStates.Init;
        }

        public override void Execute(Horse player)
        {
            switch (player.m_sCurBeingRidingStates)
            {
                case BeingRidingStates.Init:
                    break;
                case BeingRidingStates.BeHiting:
                    break;
                case BeingRidingStates.Riding:
                    break;
            }
        }

        public override void Exit(Horse player)
        {
        }

        // All of the states should have this method to deal with the telegram
        public override bool OnMessage(Horse player, Telegram telegram)
        {
            switch (telegram.msg)
            {
                case FSMMessageType.BeHit:
                    // extraInfo is unboxed as int and then cast to the body-part enum, so a boxed
                    // value that is not int-based throws here.
                    ColliderBodyParts type = (ColliderBodyParts)(int)telegram.extraInfo;
                    bool ret = false;
                    if (type == ColliderBodyParts.Neck)
                    {
                        ret = true;
                    }
                    else if (Random.Range(0f, 1f) < 0.5f)
                    {
                        ret = true;
                    }
                    if (ret)
                    {
                        player.m_dPlayer.animationCtrl.PlayAnimation(1f, AnimationType.horseBeHit_horse, true);

                        // With no paired rider the animation still plays, but no message is sent.
                        if (player.m_dMyHorseOrPlayer != null)//给玩家发送消息
                        {
                            MessageDispatcher.Instance.DispatchMsg(-1, player.m_dMyHorseOrPlayer.m_player.ID(), FSMMessageType.HorseBeHit);
                        }

                    }
                    // BeHit is reported as handled even when no reaction was chosen.
                    return true;
                case FSMMessageType.RiderDie:
                    {
                        // This unpairs the horse, then breaks to the final return false, so the
                        // caller sees RiderDie as not handled.
                        player.SetMyHorseOrRider(null);

                        break;
                    }
            }
            return false;
        }
    }
}
