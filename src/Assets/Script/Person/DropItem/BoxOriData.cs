using UnityEngine;

public class BoxOriData
{
    public int ID;
    public string name;
    public string box_type;             // BoxType
    public BoxType boxType;
    public int cd_time;                 // hours before the shown items change
    public int price_gold;
    public int price_gem;
}
