//武器类型
public enum WeaponType
{
    /// <summary>
    /// Value 0; Gun_Long is 1 and Knife is 2.
    /// </summary>
    Gun_Short,
    Gun_Long,
    Knife
}
