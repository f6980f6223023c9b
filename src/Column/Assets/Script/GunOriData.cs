/// <summary>
/// Static attributes of one gun: type and level, attack, ranges, shooting and reload times, bullet
/// data and prices in gold and gems.
/// </summary>
public class GunOriData {
    public int ID;
    public string name;
    public int gun_type;
    public int gun_src_index;
    public int gun_kind_ID;
    public int gun_level;
    public int gun_atk;
    public float gun_range;
    public float atk_range;
    public float shoot_time;
    public float reload_time;
    public int bullet_ID;
    public int bullet_num;
    public int price_gold;
    public int price_gem;

}
