/// <summary>
/// Static knife row as parsed from text, with gold and gem prices.
/// </summary>
public class KnifeOriData
{
    public int ID;
    public string name;
    public int knife_src_index;     // index in MyString.KnifeName
    public int price_gold;
    public int price_gem;
}
