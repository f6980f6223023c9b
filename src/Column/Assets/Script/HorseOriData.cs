public class HorseOriData
{
    public int ID;
    public string name;
    public int src_index;               // index in MyString.HorseMaterialName
    public int blood;
    public float walk_speed;
    public float run_speed;
    public float acc;
    public float sprintAcc;
    public float dec;
    public float max_run_speed;         // sprint speed
    public float max_run_time;          // seconds of sprint
    public float max_run_recover_time;  // seconds to recover the sprint
    public int price_gold;
    public int price_gem;
}
