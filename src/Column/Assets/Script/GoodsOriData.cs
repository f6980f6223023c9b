/// <summary>
/// One goods row; GoodsLoader parses dropGoodsType from type.
/// </summary>
public class GoodsOriData
{
    public int ID;
    public string name;
    public string type;
    public DropGoodsType dropGoodsType;
    public int sell_gold;
    public int sell_gem;
}
