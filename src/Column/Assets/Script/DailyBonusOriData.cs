/// <summary>
/// Holds one daily-bonus day with two rewards, each kept as type text, its enum, an ID and a count.
/// </summary>
public class DailyBonusOriData
{
    public int ID;                      // day 0..6
    public string first_type;           // BoxDropType
    public BoxDropType firstType;
    public int first_id;
    public int first_num;
    public string second_type;          // BoxDropType
    public BoxDropType secondType;
    public int second_id;
    public int second_num;

    public DailyBonusOriData()
    {
    }
}
