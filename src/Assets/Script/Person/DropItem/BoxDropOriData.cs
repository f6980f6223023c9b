using UnityEngine;

// the four items one rarity of one box may give; ID = (int)BoxType * 4 + (int)BoxDropLevel
public class BoxDropOriData
{
    public int ID;
    public string drop_type1;           // BoxDropType
    public BoxDropType boxDropType1;
    public int item1_id;
    public int item1_num;
    public string drop_type2;
    public BoxDropType boxDropType2;
    public int item2_id;
    public int item2_num;
    public string drop_type3;
    public BoxDropType boxDropType3;
    public int item3_id;
    public int item3_num;
    public string drop_type4;
    public BoxDropType boxDropType4;
    public int item4_id;
    public int item4_num;
}
