//价格类型
public enum PriceType
{
    Gold,
    Gem,
    /// <summary>
    /// Null has value 2, after Gold 0 and Gem 1.
    /// </summary>
    Null
}
