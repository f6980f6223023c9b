using UnityEngine;

//普通居民的状态：闲逛、受惊跑开、死亡
namespace NonPermanentNpcStates
{
    //死亡的子状态，Dead表示没有在死亡过程中
    public enum DieStates
    {
        Dead,
        Init,
        PlayingDieAnimation,
        WaitingToDestroy,
        HasDisappeared,
    }

    public class GlobalPlayerState : State<NonPermanentNpc>
    {
        static GlobalPlayerState instance;

        private GlobalPlayerState() { }

        public static GlobalPlayerState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GlobalPlayerState();
                }
                return instance;
            }
        }

        public override bool OnMessage(NonPermanentNpc player, Telegram telegram)
        {
            if (player.GetFSM().GetCurrentState() == Die.Instance)
            {
                return true;
            }
            switch (telegram.msg)
            {
                case FSMMessageType.ModelGenerate:
                case FSMMessageType.WalkRondom:
                case FSMMessageType.Idle:
                    player.GetFSM().ChangeState(WalkRandom.Instance);
                    return true;
                case FSMMessageType.PlayerAttackNpc:
                    player.dangerPos = telegram.extraInfo is Vector3 ? (Vector3)telegram.extraInfo : EnemyAI.GetMyPlayerPosition();
                    player.GetFSM().ChangeState(Flee.Instance);
                    return true;
                case FSMMessageType.BeHit:
                    if (EnemyAI.IsDead(player))
                    {
                        player.GetFSM().ChangeState(Die.Instance);
                        return true;
                    }
                    player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.beHit, true);
                    player.AudioBeHit();
                    player.dangerPos = EnemyAI.GetMyPlayerPosition();
                    player.GetFSM().ChangeState(Flee.Instance);
                    return true;
                case FSMMessageType.Die:
                    player.GetFSM().ChangeState(Die.Instance);
                    return true;
            }
            return false;
        }
    }

    //刚生成，等待消息
    public class Init : State<NonPermanentNpc>
    {
        static Init instance;

        private Init() { }

        public static Init Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Init();
                }
                return instance;
            }
        }
    }

    //在出生点附近闲逛
    public class WalkRandom : State<NonPermanentNpc>
    {
        static WalkRandom instance;

        private WalkRandom() { }

        public static WalkRandom Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WalkRandom();
                }
                return instance;
            }
        }

        public override void Enter(NonPermanentNpc player)
        {
            player.destination = player.m_dPlayer.GetPosition();
            EnemyAI.BeginWander(player, Random.Range(2f, 6f));
        }

        public override void Execute(NonPermanentNpc player)
        {
            EnemyAI.UpdateWander(player, player.destination, 4f, 10f);
        }
    }

    //受惊：喊一声，从危险的地方跑开，跑到了再闲逛
    public class Flee : State<NonPermanentNpc>
    {
        static Flee instance;

        private Flee() { }

        public static Flee Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Flee();
                }
                return instance;
            }
        }

        public const float FleeDistance = 10f;

        public override void Enter(NonPermanentNpc player)
        {
            AudioController.GetInstance().PlaySound(player.m_dPlayerBaseData.m_dProperty.modelType == ModelBonesType.Lady ?
                AudioName.npc_woman_talk : AudioName.npc_man_talk, 1.0f);
            EnemyAI.RunAway(player, player.dangerPos, FleeDistance);
            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(8f);
        }

        public override void Execute(NonPermanentNpc player)
        {
            if (player.m_dPlayer.IsArriveXZ() || player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
            {
                player.GetFSM().ChangeState(WalkRandom.Instance);
            }
        }
    }

    //死亡：播死亡动作，掉落物品，回收
    public class Die : State<NonPermanentNpc>
    {
        static Die instance;

        private Die() { }

        public static Die Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Die();
                }
                return instance;
            }
        }

        public override void Enter(NonPermanentNpc player)
        {
            player.m_sCurrentDieStates = DieStates.Init;
        }

        public override void Execute(NonPermanentNpc player)
        {
            switch (player.m_sCurrentDieStates)
            {
                case DieStates.Init:
                    player.m_dPlayer.animationCtrl.StopAnimationLayer1();
                    float dieTime = EnemyAI.BeginDie(player);
                    player.AudioDie();
                    player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.95f * dieTime);
                    player.m_sCurrentDieStates = DieStates.PlayingDieAnimation;
                    break;
                case DieStates.PlayingDieAnimation:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(0.3f);
                        player.m_sCurrentDieStates = DieStates.WaitingToDestroy;
                    }
                    break;
                case DieStates.WaitingToDestroy:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_sCurrentDieStates = DieStates.HasDisappeared;
                        EnemyAI.FinishDie(player);
                    }
                    break;
                case DieStates.HasDisappeared:
                    break;
            }
        }
    }
}
