//任务人物各状态的子状态(Die状态用的DieStates和马共用，写在HorseSubStates.cs)

//MissionPersonStates.Idle
public enum IdleStates
{
    /// <summary>
    /// Null is 0, so a field of this type that was never set reads as Null.
    /// </summary>
    Null,
    WaitingToPlayIdle,
    PlayingIdle,
}

//MissionPersonStates.EnterMissionArea：主角走进任务人物的区域
public enum EnterMissionAreaStates
{
    Null,
    PlayingTalkingAni,
    FinishTalkingAni,
    WaitingToTalk,
}

//MissionPersonStates.MissionTransforHorses：马夫把马牵走
public enum MissionTransforHorsesStates
{
    /// <summary>
    /// Init is 0, the value any unset field of this type holds, and the members after it run from 1
    /// to 8 in declared order.
    /// </summary>
    Init,
    RunToHorse,
    ArriveDes,
    TouchingHorse,
    Waitting,
    HorseReadyToGo,
    GroomReadtToGo,
    bringBackHorse,
    Finished,
}

//警长
public enum NpcSheriffStates
{
    /// <summary>
    /// Every enum from here to the end of the file starts with Init at 0, so a new field of any of
    /// these types holds Init.
    /// </summary>
    Init,
    Idle,
    WalkingDes,
    PickWarrant,
}

//马夫
public enum NpcGroomStates
{
    Init,
    Idle,
    WalkingDes,
    PickWarrant,
}

//铁匠
public enum NpcBlacksmithStates
{
    Init,
    Idle,
    WalkingDes,
    Working,
}

//店主
public enum NpcShopownerStates
{
    Init,
    Idle,
    ClearingTable,
}

//马厩里的马
public enum NpcHorseStates
{
    Init,
    Idle,
    WalkingDes,
    PlayingTouch,
}

//舞女
public enum DancerStates
{
    Init,
    Idle,
    WalkingDes,
    Dancing,
}

//侍者
public enum WaiterStates
{
    Init,
    Walking2Des,
    Waiting2Walk,
}

//赏金猎人
public enum NpcBountyHunterStates
{
    Init,
    Idle,
    StirCoffee,
    DrinkingCoffee,
}
