/*
 * Holds the state of one mission. Its core is a StateMachine over MissionEntity, with
 * GlobalPlayerState as the global state and InitialState as the start, plus the targets and enemy
 * list kept in MissionEntityData, which those states read and write. MyUpdate ticks the machine
 * each frame once the game controller has left its initial state, and HandleMessage forwards
 * telegrams to it. The target setters and getters only fill MissionEntityData, and the enemy
 * methods keep a duplicate-free list and count it by model type. GenerateNewHorse builds the horse
 * for a bring-horse-back hand-over, gives it to the mission player and restores the player's own
 * horse.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务实体：任务的状态机（MissionStates）和这一关的目标（目标场景、位置、人物、物品、敌人）
/// </summary>
public class MissionEntity : BaseEntity
{
    public MissionEntityData m_dMissiondata;

    //GameCtrl.Awake 里创建时 MissionCtrl 可能还没取到，用的时候再取
    private MissionCtrl m_pMissionCtrl;

    public MissionEntity(MissionCtrl missionCtrl)
    {
        // This may be null; GenerateNewHorse then falls back to MissionCtrl.GetInstance().
        m_pMissionCtrl = missionCtrl;

        m_dMissiondata = new MissionEntityData();
        m_dMissiondata.m_pStateMachine = new StateMachine<MissionEntity>(this);
        m_dMissiondata.m_pStateMachine.SetGlobalState(MissionStates.GlobalPlayerState.Instance);
        m_dMissiondata.m_pStateMachine.SetCurrentState(MissionStates.InitialState.Instance);
    }

    public void MyUpdate()
    {
        //场景载入中(GameStart之前)任务不走: 载入完才显示游戏界面, 任务的计时等在那之后才开始
        if (GameCtrl.GetInstance().gameCtrlEntity.GetFSM().GetCurrentState() == GameCtrlStates.InitialState.Instance)
            return;
        if (m_dMissiondata.m_pStateMachine != null)
            m_dMissiondata.m_pStateMachine.Update();
    }

    public override bool HandleMessage(Telegram msg)
    {
        return m_dMissiondata.m_pStateMachine.HandleMessage(msg);
    }

    public StateMachine<MissionEntity> GetFSM()
    {
        return m_dMissiondata.m_pStateMachine;
    }

    #region 目标
    public void SetTargetScene(GameScenes scene)
    {
        m_dMissiondata.m_dTargetScene = scene;
    }

    public void SetTargetPos(Vector3 pos)
    {
        m_dMissiondata.m_dTargetPos = pos;
    }

    public void SetTargetPlayer(Player player)
    {
        m_dMissiondata.m_dTargetPlayer = player;
    }

    public Player GetTargetPlayer()
    {
        return m_dMissiondata.m_dTargetPlayer;
    }

    //关卡里交任务、接人/马的人
    public void SetMissionPlayer(Player player)
    {
        m_dMissiondata.m_dMissionPlayer = player;
    }

    public void SetTargetGameObject(GameObject go)
    {
        m_dMissiondata.m_dTargetGameObject = go;
    }

    public GameObject GetTargetGameObject()
    {
        return m_dMissiondata.m_dTargetGameObject;
    }

    public void SetTargetID(int id)
    {
        m_dMissiondata.m_dTargetID = id;
    }

    public int GetTargetID()
    {
        return m_dMissiondata.m_dTargetID;
    }
    #endregion

    #region 这关的敌人
    public void AddEnemy(PlayerBase enemy)
    {
        // Null and already-listed enemies are ignored, so GetEnemyLeft counts each enemy once.
        if (enemy != null && !m_dMissiondata.enemyList.Contains(enemy))
            m_dMissiondata.enemyList.Add(enemy);
    }

    public void DeleteEnemy(PlayerBase enemy)
    {
        m_dMissiondata.enemyList.Remove(enemy);
    }

    public bool ContainEnemy(PlayerBase enemy)
    {
        return m_dMissiondata.enemyList.Contains(enemy);
    }

    public int GetEnemyLeft()
    {
        return m_dMissiondata.enemyList.Count;
    }

    //某一种敌人还剩多少
    public int GetEnemyLeft(ModelBonesType modelType)
    {
        int count = 0;
        for (int i = 0; i < m_dMissiondata.enemyList.Count; i++)
        {
            if (m_dMissiondata.enemyList[i].m_dPlayerBaseData.m_dProperty.modelType == modelType)
                count++;
        }
        return count;
    }

    public bool ContainZombies()
    {
        return GetEnemyLeft(ModelBonesType.Zombies) > 0;
    }

    public bool ContainOgre()
    {
        // Both ogre model types count, so a boss on its own still makes this true.
        return GetEnemyLeft(ModelBonesType.Ogre) > 0 || GetEnemyLeft(ModelBonesType.OgreBoss) > 0;
    }
    #endregion

    /// <summary>
    /// 骑马回去的任务交马时（黑屏中）：在自己的马的位置生成一匹任务里找到的马交给马夫牵走，
    /// 自己的马换回自己原来的样子和属性
    /// </summary>
    public void GenerateNewHorse(Player myHorse)
    {
        MissionCtrl missionCtrl = m_pMissionCtrl != null ? m_pMissionCtrl : MissionCtrl.GetInstance();
        GameCtrl gameCtrl = GameCtrl.GetInstance();

        MissionBaseOriData missionData = null;
        missionCtrl.GetCurMissionType(ref missionData);
        // The horse comes from the mission row at the same position as FindHorse in missionTypes,
        // or from the first row when FindHorse is not listed. That row's find-goods goods_ID is
        // the animal ID.
        int findHorseIndex = missionData.missionTypes.IndexOf(MissionType.FindHorse);
        if (findHorseIndex < 0)
        {
            findHorseIndex = 0;
        }
        AnimalOriData horseData = AnimalLoader.GetAnimalOriData(
            MissionFindGoodsLoader.GetMissionFindGoodsOriData(missionData.mission_IDs[findHorseIndex]).goods_ID);

        //任务的马
        GameObject modelGo = gameCtrl.m_pCharacterGenerate.GetHorseGO(CharacterGenerate.GetHorseConfig(horseData.animalType));
        // The model sits at zero local offset under a new object named Horse, and that object
        // becomes the root passed to AddAnimalComponent.
        GameObject parentGo = new GameObject();
        parentGo.name = "Horse";
        modelGo.transform.parent = parentGo.transform;
        modelGo.transform.localPosition = Vector3.zero;
        modelGo.transform.localRotation = Quaternion.identity;

        Player newHorse = missionCtrl.AddAnimalComponent(parentGo, modelGo, horseData, ScenePosType.Null);
        // Navigation is off while the new horse is moved onto the position and yaw of the player's
        // horse, then turned back on at that spot.
        newHorse.SetNavMesEnable(false);
        newHorse.SetPosition(myHorse.GetPosition());
        newHorse.SetRotation(myHorse.GetRotation().eulerAngles.y);
        newHorse.SetNavMesEnable(true);
        gameCtrl.m_pEnemyFactory.RegisterPlayerBase(newHorse.m_player);
        MessageDispatcher.Instance.DispatchMsg(-1, newHorse.m_player.ID(), FSMMessageType.Idle);

        //交给马夫
        if (m_dMissiondata.m_dMissionPlayer != null)
        {
            m_dMissiondata.m_dMissionPlayer.m_player.m_dMyHorseOrPlayer = newHorse;
        }

        //自己的马恢复
        MyPlayerRealtimeData myPlayerDynData = MyPlayerLoader.GetMyPlayerRealtimeData();
        HorseOriData myHorseOriData = HorseLoader.GetHorseOriDataID(myPlayerDynData.horse_ID);
        if (myHorse.Root != null)
        {
            gameCtrl.m_pCharacterGenerate.ChangeHorseMaterial(myHorse.Root.gameObject,
                CharacterGenerate.GetHorseConfig(myHorseOriData.src_index), null);
        }
        gameCtrl.SetHorseParam(myPlayerDynData.horse_ID);
    }
}
