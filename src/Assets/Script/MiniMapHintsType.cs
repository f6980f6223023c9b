//小地图/大地图上的提示图标类型
public enum MiniMapHintsType
{
    ArrivePos,
    EnemyPos,
    DropItem,
    MissionMainPos,
    MissionBranchPos,
    /// <summary>
    /// These five share names with MiniGameType, except that RideHorse is HorseRide there.
    /// </summary>
    Dart,
    QuickDraw,
    RideHorse,
    ShootPractice,
    TwentyOne,
}
