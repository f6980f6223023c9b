/// <summary>
/// One ordinary ogre row with the same fields as the boss row; EnemyOgreLoader derives animalType
/// from animal_type after parsing.
/// </summary>
public class EnemyOgreOriData {
    public int ID;
    public string name;
    public string animal_type;          //种族
    public AnimalType animalType;
    public int max_blood;               //最大血量
    public int attack;                  //攻击力
    public float attack_range;          //攻击范围
    public float attack_wait_time;      //攻击间隔
    public float walk_speed;            //走路速度
    public float run_speed;             //跑步速度
    public int must_pick;
    public int item_drop;
}
