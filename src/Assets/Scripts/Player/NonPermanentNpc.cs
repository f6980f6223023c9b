/*
 * A townsperson that roams around destination and flees from dangerPos; its constructor starts the
 * given state and attaches the shared global message handler.
 */
using UnityEngine;

//镇上和野外走动的普通居民：平时闲逛，主角开枪或打到他就跑开
public class NonPermanentNpc : NpcPlayerBase<NonPermanentNpc>
{
    //State
    public EnemyDieSteps m_sCurrentDieStates = EnemyDieSteps.Dead;

    //游荡的中心
    public Vector3 destination;
    //危险来的方向(主角开枪的地方)
    public Vector3 dangerPos;

    //构造函数
    public NonPermanentNpc(PlayerBaseType type, Player player, State<NonPermanentNpc> initState) :
    base(type, player)
    {
        InitFSM(initState, NonPermanentNpcStates.GlobalPlayerState.Instance);
    }
}
