/*
 * Holds the per-NPC data that the EnemyNPCStates classes read and write: the attack, duel and
 * death sub-steps, the wander centre or destination, the mission target and the duel move
 * counters. The constructor starts its state machine with the given initial state, and
 * GlobalPlayerState as the global state.
 */
using UnityEngine;

//持枪(或持刀)的NPC：强盗、警察、新手教程里的敌人，可能骑着马；也是决斗的对手，和任务中跟着主角走的牛仔
public class EnemyNPC : NpcPlayerBase<EnemyNPC>
{
    //State
    public EnemyNPCStates.AttackStates m_sCurAttackStates = EnemyNPCStates.AttackStates.GoToTarget;
    public EnemyDieSteps m_sCurrentDieStates = EnemyDieSteps.Dead;
    public EnemyNPCStates.QuickDrawStates m_sCurQuickDrawState = EnemyNPCStates.QuickDrawStates.Idle;

    //游荡的中心；跟随主角时是任务的目的地
    public Vector3 destination;
    //要走到的任务人物
    public Player missionTarget;
    //决斗时还要左右移动几次，这次还要移动几步
    public int qdMoveNum;
    /// <summary>
    /// qdMoveNum is set when a duel move phase starts, and qdStepNum is set for each side-step run;
    /// both count down to zero.
    /// </summary>
    public int qdStepNum;

    //射程和近身攻击距离
    public const float ShootRange = 12f;
    /// <summary>
    /// Used through GetAttackRange: an NPC with a gun attacks from up to 12 units away, one with a
    /// knife from up to 1.5.
    /// </summary>
    public const float KnifeRange = 1.5f;

    //构造函数
    public EnemyNPC(PlayerBaseType type, Player player, State<EnemyNPC> initState) :
    base(type, player)
    {
        InitFSM(initState, EnemyNPCStates.GlobalPlayerState.Instance);
    }

    //手上有枪就开枪，没有就用刀
    public bool IsUsingGun()
    {
        // A gun in the right hand is the only thing that selects the gun branch of Attack;
        // otherwise the knife branch is used.
        return m_dPlayer.gunR != null;
    }

    //骑在马上
    public bool IsRiding()
    {
        // Riding NPCs are neither stopped nor sent running by Attack, and they do not wander.
        return m_dMyHorseOrPlayer != null;
    }

    //能攻击到主角的距离
    public float GetAttackRange()
    {
        return IsUsingGun() ? ShootRange : KnifeRange;
    }

    //马死了，落到地上步行
    public void GetOffDeadHorse()
    {
        Player me = m_dPlayer;
        Vector3 pos = me.GetPosition();
        // The rider's current spot is snapped onto the nav mesh first. Navigation is then switched
        // off while the position is set, and back on afterwards.
        MathfVec.SampleNavMesh(ref pos, GameCtrl.NavMeshAllMask);
        me.transform.parent = EnemyFactory.Instance.transform;
        me.SetNavMesEnable(false);
        me.SetPosition(pos);
        me.SetNavMesEnable(true);
        // Clearing the link makes IsRiding false, so Attack and WalkRandom move it on foot from
        // here on.
        SetMyHorseOrRider(null);
        me.animationCtrl.StopAnimationLayer1();
        me.PlayIdle();
    }
}
