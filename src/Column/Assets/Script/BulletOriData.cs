using System.Collections.Generic;

public class BulletOriData
{
    public int ID;
    public string name;
    public int bullet_type;             // (int)BulletType
    public int origin_own;              // bullets a new player has
    public int sell_num;                // bullets in one pack of the shop
    public int price_gold;              // price of one pack
    public string expand_goods;         // DropGoodsType paid to make the bag bigger
    public DropGoodsType expandGoodsType;
    public List<int> expand_nums = new List<int>();       // bag sizes, one per expansion
    public List<int> expand_need_nums = new List<int>();  // goods needed for each expansion
}
