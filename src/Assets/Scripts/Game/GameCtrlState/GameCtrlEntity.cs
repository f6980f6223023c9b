/*
 * Runs game control as a state machine. GameCtrlEntityData holds the machine, four time
 * regulators, a destination and one sub-state value per game mode. GameCtrlEntity builds that
 * data, starts the machine, and forwards per-frame updates and telegrams to it.
 */
using UnityEngine;

/// <summary>
/// Holds the state machine and data kept across state changes. The constructor creates the four
/// regulators, while the machine itself is assigned later by GameCtrlEntity's constructor.
/// </summary>
public class GameCtrlEntityData
{
    public StateMachine<GameCtrlEntity> m_pStateMachine;
    public FlexibleTimeRegulator m_tTimeRegulator;
    public FlexibleTimeRegulator m_tTimeRegulator2;
    public FlexibleRealTimeRegulator m_tRealTimeRegulator;
    public FlexibleTimeRegulatorFirstTime m_tTimeFirstRegulator;
    public Vector3 Destination;
    public bool SaveFlurryBulletFirstShoot;
    public GameCtrlStates.ReplayMissionStates m_sCurReplayState;
    public GameCtrlStates.SPstates m_sCurSpState;
    public GameCtrlStates.QDstates m_sCurQdState;
    public GameCtrlStates.HRstates m_sCurHrState;
    public GameCtrlStates.Dartstates m_sCurDartState;
    public GameCtrlStates.TwentyOnestates m_sCurToState;
    public GameCtrlStates.TutorialStates m_sCurTutorialState;
    public GameCtrlStates.GameFinishStates m_sCurFinishState;
    public bool tutorialHasPressHorseSprint;
    public bool tutorialHasShowHorseSprint;

    public GameCtrlEntityData()
    {
        m_tTimeRegulator = new FlexibleTimeRegulator();
        m_tTimeRegulator2 = new FlexibleTimeRegulator();
        m_tRealTimeRegulator = new FlexibleRealTimeRegulator();
        m_tTimeFirstRegulator = new FlexibleTimeRegulatorFirstTime();
    }
}

public class GameCtrlEntity: BaseEntity
{
    public GameCtrlEntityData m_dGCEdata;

    public GameCtrl gameCtrl;

    public GameCtrlEntity(GameCtrl _gameCtrl)
    {
        m_dGCEdata = new GameCtrlEntityData();

        gameCtrl = _gameCtrl;

        // The machine is created with this entity as its owner. The global state is set before the
        // current state, so both are in place before the first MyUpdate or HandleMessage reaches
        // the machine.
        m_dGCEdata.m_pStateMachine = new StateMachine<GameCtrlEntity>(this);

        m_dGCEdata.m_pStateMachine.SetGlobalState(GameCtrlStates.GlobalPlayerState.Instance);

        m_dGCEdata.m_pStateMachine.SetCurrentState(GameCtrlStates.InitialState.Instance);
    }

    public void MyUpdate()
    {
        if (m_dGCEdata.m_pStateMachine != null)
            m_dGCEdata.m_pStateMachine.Update();
    }

    public override bool HandleMessage(Telegram msg)
    {
        return m_dGCEdata.m_pStateMachine.HandleMessage(msg);
    }

    public StateMachine<GameCtrlEntity> GetFSM()
    {
        return m_dGCEdata.m_pStateMachine;
    }
}
