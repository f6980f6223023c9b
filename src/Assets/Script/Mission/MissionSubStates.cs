// 任务状态机各状态内部的子状态（存放在 MissionEntityData 里，由对应的 State<MissionEntity> 切换）
namespace MissionStates
{
    /// <summary>
    /// Init is the first member of every enum here, so a sub-state field left at its default value
    /// reads as Init.
    /// </summary>
    public enum RunToDestinationStates
    {
        Init,
        RunToDes,
        Finished,
    }

    public enum RunToSceneStates
    {
        Init,
        RunToScene,
        Finished,
    }

    public enum FindHorseStates
    {
        Init,
        FindingAnimal,
        ReadyToGetOn,
        GettingOnHorse,
        Finished,
    }

    /// <summary>
    /// BringHorseBackStates repeats the horse steps of FindHorseStates, from FindingAnimal through
    /// GettingOnHorse, before its own riding and hand-over members.
    /// </summary>
    public enum BringHorseBackStates
    {
        Init,
        FindingAnimal,
        ReadyToGetOn,
        GettingOnHorse,
        RunToTargetScene,
        RunToTargetDest,
        ReadyToGetOffHorse,
        GettingOffHorse,
        PlayingBlackEffect,
        IsTouchingHorse,
        PlayingBlackEffect2Finsih,
        TransferHorseFinsh,
    }

    public enum BringBootyBackStates
    {
        Init,
        RunToTargetDest,
        TransferBootyFinsh,
    }

    public enum KillEnemyStates
    {
        Init,
        Killing,
    }

    public enum KillAllPeopleStates
    {
        Init,
        Killing,
    }

    public enum SmallGameStates
    {
        Init,
        Playing,
    }

    /// <summary>
    /// SaveNpcStates and FindGoodsStates have the same shape: Init, KillingEnemy, a finding step,
    /// then Finish.
    /// </summary>
    public enum SaveNpcStates
    {
        Init,
        KillingEnemy,
        FindngNpc,
        Finish,
    }

    public enum FindGoodsStates
    {
        Init,
        KillingEnemy,
        FindngGoods,
        Finish,
    }

    /// <summary>
    /// BringNpcBackStates puts JudgeRunToDesOrScene between KillingEnemy and the two travel
    /// members, RunToTargetDest and RunToTargetScene.
    /// </summary>
    public enum BringNpcBackStates
    {
        Init,
        KillingEnemy,
        JudgeRunToDesOrScene,
        RunToTargetDest,
        RunToTargetScene,
        WaitingNpc2MissionPlayer,
        TransferNpcFinsh,
    }
}
