// horses, wild animals and mission persons made from a model of AnimalType
public class AnimalOriData
{
    public int ID;
    public string name;
    public string animal_type;
    public AnimalType animalType;
    public int max_blood;
    public int can_attack;              // 1: attacks the player
    public bool canAttack;
    public int attack;
    public float attack_wait_time;
    public float walk_speed;
    public float run_speed;
    public int must_pick;               // 1: its drop must be picked up to finish a mission
    public int item_drop;               // item_drop ID, -1 for none
}
