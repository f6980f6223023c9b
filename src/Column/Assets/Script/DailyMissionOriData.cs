/// <summary>
/// One daily-mission row; Type groups rows so that one day's missions never share a Type.
/// </summary>
public class DailyMissionOriData {
    public int ID;
    public int Type;
    public string description;
    public string daily_mission_type;
    public DailyMissionType dailyMissionType;

    public int objectarg;
    public int reward_gold;
    public int reward_gem;

}
