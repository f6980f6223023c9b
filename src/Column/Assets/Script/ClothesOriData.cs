public class ClothesOriData
{
    public int ID;                      // 0-7 heads, 8-15 bodies, 16-23 pants (MyString.CowboyClothesName)
    public string name;
    public int src_index;               // index in MyString.ClothesUIName
    public int suit_ID;                 // head, body and pants of one suit share it
    public int hp;                      // defence
    public string spec_add_type;        // PropertyAddType of the whole suit
    public PropertyAddType specAddtype;
    public int spec_num;
    public int price_gold;
    public int price_gem;
}
