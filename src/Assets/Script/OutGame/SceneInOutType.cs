//场景进出位置的类型
public enum SceneInOutType
{
    /// <summary>
    /// Values are numbered from 0 in this order, so reordering changes their int values.
    /// </summary>
    PlayerBurn,
    ToNoviceVillage,
    ToBar,
    ToCanyon,
    ToCell,
    ToCemetery,
    ToForest,
    ToForest1,
    ToForest2,
    ToMine,
}
