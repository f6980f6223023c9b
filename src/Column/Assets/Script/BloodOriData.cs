using System.Collections.Generic;

public class BloodOriData
{
    public int ID;                      // 0 small vial, 1 big vial
    public string name;
    public int recover_blood;
    public int price_gold;
    public int price_gem;
    public string expand_goods;         // DropGoodsType paid to make the bag bigger
    public DropGoodsType expandGoodsType;
    public List<int> expand_nums = new List<int>();       // bag sizes, one per expansion
    public List<int> expand_need_nums = new List<int>();  // goods needed for each expansion
}
