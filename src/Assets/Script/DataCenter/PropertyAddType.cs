//衣服附加属性类型
public enum PropertyAddType
{
    /// <summary>
    /// Value 0, so a default PropertyAddType holds Null.
    /// </summary>
    Null,
    HpAdd,
    KnifeUp,
    HeadshotUp,
    GoldUp,
    MoveUp,
    HumanUp,
    NonhumanUp
}
