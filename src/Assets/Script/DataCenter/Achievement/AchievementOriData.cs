// one step of an achievement: reach des_num of its AchievementType to claim the reward
public class AchievementOriData
{
    public int ID;
    public string achievement_type;     // AchievementType
    public AchievementType achievementType;
    public int level;                   // 0 first step, 1 next step...
    public int des_num;
    public int reward_gold;
    public int reward_gem;
    public string title;
    public string describe;
}
