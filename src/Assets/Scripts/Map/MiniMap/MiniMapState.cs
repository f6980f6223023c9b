//小地图的显示状态
public enum MiniMapState
{
    /// <summary>
    /// Two corner map modes, with or without hints, then full screen.
    /// </summary>
    MiniMapWithHints,
    MiniMapWithoutHints,
    FullScreenMap,
}
