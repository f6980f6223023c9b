using UnityEngine;

//动物的状态：闲逛；会攻击的动物发现主角就扑上去咬，不会攻击的被打到就跑开
namespace AnimalStates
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

    //攻击
    public enum AttackStates
    {
        GoToTarget,
        Attacking,
        WaitingNextAttack,
    }

    public class GlobalPlayerState : State<Animal>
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

        public override bool OnMessage(Animal player, Telegram telegram)
        {
            State<Animal> current = player.GetFSM().GetCurrentState();
            if (current == Die.Instance)
            {
                return true;
            }
            bool canAttack = player.m_dPlayerBaseData.m_dAIdata.canAttack;
            switch (telegram.msg)
            {
                case FSMMessageType.ModelGenerate:
                case FSMMessageType.EnemyAttack:
                    player.GetFSM().ChangeState(canAttack ? (State<Animal>)Attack.Instance : WalkRandom.Instance);
                    return true;
                case FSMMessageType.WalkRondom:
                case FSMMessageType.Idle:
                    player.GetFSM().ChangeState(WalkRandom.Instance);
                    return true;
                case FSMMessageType.BeHit:
                    if (EnemyAI.IsDead(player))
                    {
                        player.GetFSM().ChangeState(Die.Instance);
                    }
                    else if (canAttack)
                    {
                        if (current != Attack.Instance)
                        {
                            player.GetFSM().ChangeState(Attack.Instance);
                        }
                    }
                    else
                    {
                        player.dangerPos = EnemyAI.GetMyPlayerPosition();
                        player.GetFSM().ChangeState(Flee.Instance);
                    }
                    return true;
                case FSMMessageType.Die:
                    player.GetFSM().ChangeState(Die.Instance);
                    return true;
            }
            return false;
        }
    }

    //刚生成，等待消息
    public class Init : State<Animal>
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

    //在出生点附近闲逛，会攻击的动物发现主角就扑上去
    public class WalkRandom : State<Animal>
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

        public override void Enter(Animal player)
        {
            player.destination = player.m_dPlayer.GetPosition();
            EnemyAI.BeginWander(player, Random.Range(1f, 4f));
        }

        public override void Execute(Animal player)
        {
            if (player.m_dPlayerBaseData.m_dAIdata.canAttack && EnemyAI.IsMyPlayerAlive()
                && EnemyAI.DistanceSqToMyPlayer(player) < EnemyAI.AlertDistance * EnemyAI.AlertDistance)
            {
                player.GetFSM().ChangeState(Attack.Instance);
                return;
            }
            EnemyAI.UpdateWander(player, player.destination, 3f, 6f);
        }
    }

    //扑咬主角
    public class Attack : State<Animal>
    {
        static Attack instance;

        private Attack() { }

        public static Attack Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Attack();
                }
                return instance;
            }
        }

        public override void Enter(Animal player)
        {
            player.m_sCurAttackStates = AttackStates.GoToTarget;
            player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(0f);
        }

        public override void Execute(Animal player)
        {
            if (!EnemyAI.IsMyPlayerAlive())
            {
                if (player.m_dPlayer.IsMoving())
                {
                    EnemyAI.StopMoving(player);
                    player.m_dPlayer.PlayIdle();
                }
                player.m_sCurAttackStates = AttackStates.GoToTarget;
                return;
            }

            float attackTime = player.m_dPlayer.animationCtrl.GetAnimationTime(AnimationType.attack);
            float hitPoint = player.GetAttackHitPoint();
            switch (player.m_sCurAttackStates)
            {
                case AttackStates.GoToTarget:
                    if (player.m_dPlayerBaseData.m_tTimeRegulator2.IsTimeEnd())
                    {
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(0.5f);
                        if (player.IsInAttackRange(0f))
                        {
                            EnemyAI.StopMoving(player);
                            EnemyAI.FaceMyPlayer(player);
                            player.m_dPlayer.animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.attack, true);
                            player.AudioAttack();
                            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(attackTime * hitPoint);
                            player.m_sCurAttackStates = AttackStates.Attacking;
                        }
                        else
                        {
                            EnemyAI.RunToMyPlayer(player, player.GetAttackRange() * 0.5f);
                        }
                    }
                    break;
                case AttackStates.Attacking:
                    EnemyAI.FaceMyPlayer(player);
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        if (player.IsInAttackRange(0.5f))
                        {
                            EnemyAI.HitMyPlayer(player, player.m_dPlayerBaseData.m_dAIdata.attack);
                        }
                        player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(attackTime * (1f - hitPoint)
                            + player.m_dPlayerBaseData.m_dAIdata.attackWaitTime);
                        player.m_sCurAttackStates = AttackStates.WaitingNextAttack;
                    }
                    break;
                case AttackStates.WaitingNextAttack:
                    EnemyAI.FaceMyPlayer(player);
                    if (player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
                    {
                        player.m_dPlayerBaseData.m_tTimeRegulator2.ResetPeriodTime(0f);
                        player.m_sCurAttackStates = AttackStates.GoToTarget;
                    }
                    break;
            }
        }
    }

    //受惊跑开，跑到了再闲逛
    public class Flee : State<Animal>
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

        public const float FleeDistance = 15f;

        public override void Enter(Animal player)
        {
            EnemyAI.RunAway(player, player.dangerPos, FleeDistance);
            player.m_dPlayerBaseData.m_tTimeRegulator.ResetPeriodTime(8f);
        }

        public override void Execute(Animal player)
        {
            if (player.m_dPlayer.IsArriveXZ() || player.m_dPlayerBaseData.m_tTimeRegulator.IsTimeEnd())
            {
                player.GetFSM().ChangeState(WalkRandom.Instance);
            }
        }
    }

    //死亡：播死亡动作，掉落物品(皮毛)，回收
    public class Die : State<Animal>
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

        public override void Enter(Animal player)
        {
            player.m_sCurrentDieStates = DieStates.Init;
        }

        public override void Execute(Animal player)
        {
            switch (player.m_sCurrentDieStates)
            {
                case DieStates.Init:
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
