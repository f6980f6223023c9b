//大地图的操作状态
public enum MapMoveState
{
    /// <summary>
    /// Value 0, the default: neither scaling nor moving.
    /// </summary>
    Null,
    Scaling,
    Moving,
}
