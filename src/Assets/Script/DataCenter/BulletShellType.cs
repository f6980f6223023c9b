//子弹壳类型
public enum BulletShellType
{
    /// <summary>
    /// Members take implicit values 0 and 1 in declaration order.
    /// </summary>
    BulletPistol,
    BullestShotgun
}
