/*
 * Holds one mission's runtime data. This covers its state machine, two timers and one
 * current-state object per mission kind. It also has progress flags, the list of the level's
 * people, and the current target scene, position, player, object and ID. The constructor creates
 * the timers and the people list; the state machine, state objects and target references start
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务关卡的几个状态
/// 赛马完成  找到失踪马匹  完成战斗  解救所有村民
/// </summary>
public class MissionEntityData
{
    public StateMachine<MissionEntity> m_pStateMachine;
    public FlexibleTimeRegulator m_tTimeRegulator;
    /// <summary>
    /// The first-time timer sits next to the regular one, so the two can be ticked independently.
    /// </summary>
    public FlexibleTimeRegulatorFirstTime m_tFirstTimeRegulator;//给新手准备的，这个timer只运行第一次，这样新手进来就能看到第一个话
    public MissionStates.RunToDestinationStates m_sCurRunToDestState;
    public MissionStates.RunToSceneStates m_sCurRunToSceneState;
    public MissionStates.FindHorseStates m_sCurFindHorseState;
    public MissionStates.BringHorseBackStates m_sCurBringHorseBack;
    public MissionStates.BringBootyBackStates m_sCurBringBootyBack;
    public MissionStates.KillEnemyStates m_sCurKillEnemyState;
    public MissionStates.SmallGameStates m_sCurSmallGameState;
    public MissionStates.SaveNpcStates m_sCurSaveNpcStates;
    public MissionStates.BringNpcBackStates m_sCurBringNpcBack;
    public MissionStates.FindGoodsStates m_sCurFindGoodsStates;
    public MissionStates.KillAllPeopleStates m_sCurKillAllPeopleState;
    public bool m_bTag;      //是否已经动画的跳过过了（对话，也是用它）
    public bool FinishedTouchHorse;
    public bool FinishedGetOffHorse;
    /// <summary>
    /// Created in the constructor, so it is empty rather than null for a new mission.
    /// </summary>
    public List<PlayerBase> enemyList;  //保存这关的所有的人


    public GameScenes m_dTargetScene = new GameScenes();//目标场景
    public Vector3 m_dTargetPos;//目标位置
    public Player m_dTargetPlayer;//目标人物
    public Player m_dMissionPlayer; //关卡需要找的，比如迷路的小女孩 ,当前状态只有村民一个是这样
    /// <summary>
    /// Drop IDs start as an empty list.
    /// </summary>
    public List<int> m_dDropThingsList = new List<int>();
    public GameObject m_dTargetGameObject;
    public int m_dTargetID;

    public MissionEntityData()
    {
        m_tTimeRegulator = new FlexibleTimeRegulator();
        m_tFirstTimeRegulator = new FlexibleTimeRegulatorFirstTime();
        enemyList = new List<PlayerBase>();
    }
}
