//补给类型
public enum SupplyType
{
    /// <summary>
    /// Value 0, so a default SupplyType holds Bullet.
    /// </summary>
    Bullet,
    Blood
}
