//手机性能等级
public enum SystemPerformance
{
    /// <summary>
    /// Values rise in declared order, from low at 0 to High at 3.
    /// </summary>
    low,
    low_middle,
    middle,
    High,
}
