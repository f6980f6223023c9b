/// <summary>
/// One enemy NPC row; after parsing, EnemyNpcLoader sets animalType from animal_type and each
/// isUsing flag from a non-negative gun, knife or horse ID.
/// </summary>
public class EnemyNpcOriData {
    public int ID;
    public string name;
    public string animal_type;
    public int max_blood;
    public int gun_ID;
    public int knife_ID;
    public int attack;
    public float range;
    public int bullet_num;
    public float hit_rate;
    public float shoot_time;
    public int horse_ID;
    public float walk_speed;
    public float run_speed;
    public int must_pick;
    public int item_drop;

    public AnimalType animalType;
    public bool isUsingGun = false;
    public bool isUsingKnife = false;
    public bool isUsingHorse = false;
}
