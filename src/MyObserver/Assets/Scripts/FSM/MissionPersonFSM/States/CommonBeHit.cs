/*
 * Hit reaction state that all PlayerBase owners share through one lazily created instance. Enter
 * starts the beHit animation and plays a female or male hit sound, chosen by the model's bone
 * type. Execute is called each update and sends the owner back to its prior state once that
 * animation has stopped. Exit does nothing, and OnMessage handles no telegrams and returns false.
 */
using UnityEngine;

namespace PersonBeHitStates
{
    //人物被击中的子状态：播放上半身受击动作，播完回到被击中前的状态
    class CommonBeHit : State<PlayerBase>
    {
        static CommonBeHit instance;

        private CommonBeHit() { }

        public static CommonBeHit Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CommonBeHit();
                }
                return CommonBeHit.instance;
            }
        }

        public override void Enter(PlayerBase player)
        {
            player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.beHit, true);
            if (player.m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.Lady)
            {
                AudioController.GetInstance().PlaySound(AudioName.npc_woman_hit, 1.0f);
            }
            else
            {
                AudioController.GetInstance().PlaySound(AudioName.npc_man_hit, 1.0f);
            }
        }

        public override void Execute(PlayerBase player)
        {
            // If the animation is already not playing on the first check, the state is left at
            // once.
            if (!player.m_dPlayer.animationCtrl.IsPlaying(AnimationType.beHit))
            {
                player.RecoverPreviousState();
            }
        }

        public override void Exit(PlayerBase player)
        {
        }

        public override bool OnMessage(PlayerBase player, Telegram telegram)
        {
            return false;
        }
    }
}
