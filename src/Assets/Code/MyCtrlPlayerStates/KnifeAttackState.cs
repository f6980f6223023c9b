/*
 * Melee state. Enter stops the walker, shows the knife in the right hand and starts one swing,
 * arming two regulators from the swing length: one for the whole swing, one for the moment of
 * impact. Execute deals damage once when the impact timer ends. When the swing ends, it either
 * starts another swing if shoot was clicked or held, or returns to walking. Exit hides the knife
 * and plays idle.
 */
using UnityEngine;

namespace MyCtrlPlayerStates
{
    //用刀砍：站住砍一刀，砍到的时刻伤害前面的敌人，再按开枪键接着砍
    class KnifeAttackState : State<MyCtrlPlayer>
    {
        private static KnifeAttackState instance;

        private KnifeAttackState()
        { }

        public static KnifeAttackState Instance
        {
            get
            {
                if(instance == null)
                    instance = new KnifeAttackState();

                return instance;
            }
        }

        public override void Enter(MyCtrlPlayer player)
        {
            MyCtrlPlayerData data = player.m_dMyCtrlPlayerData;
            player.ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
            player.ctrlPlayer.knife.SetActiveRecursively(true);
            player.ctrlPlayer.MountKnifeToRightHand();
            // Cleared here so that only a click made during this swing chains the next one.
            InputPool.buttonShootClicked = false;

            // Fallback swing length, used when there is no animation controller or character
            // holder to measure.
            float time = 0.8f;
            if (player.ctrlPlayer.animationCtrl != null && player.ctrlPlayer.animationCtrl.charactorHolder != null)
            {
                player.ctrlPlayer.animationCtrl.PlayAnimation(1f, 0f, AnimationType.knifeAttack, true);
                time = player.ctrlPlayer.animationCtrl.GetAnimationTime(AnimationType.knifeAttack);
            }
            // HasHit limits damage to one call per swing, and re-entering resets it. Example: a
            // 0.8 s swing puts the impact at 0.8 × KnifeHitTime1 seconds.
            data.HasHit = false;
            data.m_tActionRegulator.ResetPeriodTime(time);
            data.m_tTimeRegulator.ResetPeriodTime(time * AnimationCtrl.KnifeHitTime1);
        }

        public override void Execute(MyCtrlPlayer player)
        {
            MyCtrlPlayerData data = player.m_dMyCtrlPlayerData;
            if (!data.HasHit && data.m_tTimeRegulator.IsTimeEnd())
            {
                data.HasHit = true;
                player.KnifeAttack();
            }

            if (data.m_tActionRegulator.IsTimeEnd())
            {
                if (InputPool.buttonShootClicked || InputPool.buttonShootPressing)
                {
                    // Calling Enter directly restarts the swing without running Exit, so the knife
                    // stays out between chained swings.
                    Enter(player);
                }
                else
                {
                    player.GetFSM().ChangeState(RunWithoutHorseState.Instance);
                }
            }
        }

        public override void Exit(MyCtrlPlayer player)
        {
            // Guarded because Exit can run after the knife object is gone.
            if (player.ctrlPlayer.knife != null)
            {
                player.ctrlPlayer.knife.SetActiveRecursively(false);
            }
            player.ctrlPlayer.PlayIdle();
        }
    }
}
