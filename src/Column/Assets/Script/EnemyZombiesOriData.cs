/// <summary>
/// One zombie row; animalType and isCrawl are the parsed forms of animal_type and is_crawl, set by
/// EnemyZombiesLoader.
/// </summary>
public class EnemyZombiesOriData {
    public int ID;
    public string name;
    public string animal_type;
    public AnimalType animalType;
    public string is_crawl;
    public bool isCrawl;
    public int max_blood;
    public int attack;
    public float attack_range;
    public float attack_wait_time;
    public float walk_speed;
    public float run_speed;
    public int must_pick;
    public int item_drop;
}
