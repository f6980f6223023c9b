//子弹类型
public enum BulletType
{
    Pistol,
    Shotgun,
    Rilfe,
    /// <summary>
    /// Null is declared last, so its value is 3, not zero.
    /// </summary>
    Null
}
