/*
 * Per-player achievement progress: counters, plus the claimed step count for each AchievementType
 * in rewardLevels. AchievementLoader reads and writes this object as JSON. CalculateKillEnemy
 * raises the kill counter that matches a killed model type.
 */
using System.Collections.Generic;

// the counters of the achievements (named as AchievementType) and the steps already claimed
public class AchievementRealtimeData
{
    /// <summary>
    /// Public fields, so LitJson's JsonMapper in AchievementLoader can read and write them.
    /// </summary>
    public int kill_man;
    public int kill_zombie;
    public int kill_monster;
    public int kill_animal;
    public int earn_gold;
    public int earn_gem;
    public int spend_gold;
    public int spend_gem;
    public int open_chest_num;
    public int collect_whisky_num;
    public int play_shoot_num;
    public int finish_shoot_in_10_round;
    public int play_draw_num;
    public int finish_draw_than_5_round;
    public int play_ride_num;
    public int get_ride_gold_num;
    public int play_dart_num;
    public int finish_dart_in_2_round;
    public int play_blackjack_num;
    public int get_blackjack_num;
    public bool finish_guide;

    public List<int> rewardLevels = new List<int>();    // per AchievementType: steps claimed

    public void CalculateKillEnemy(ModelBonesType modelType)
    {
        // Cowboy, NPC and Lady all count toward kill_man. Both ogre types count toward
        // kill_monster, and the six animals count toward kill_animal. Any other model type changes
        // nothing.
        switch (modelType)
        {
            case ModelBonesType.Cowboy:
            case ModelBonesType.NPC:
            case ModelBonesType.Lady:
                kill_man++;
                break;
            case ModelBonesType.Zombies:
                kill_zombie++;
                break;
            case ModelBonesType.Ogre:
            case ModelBonesType.OgreBoss:
                kill_monster++;
                break;
            case ModelBonesType.Cheetah:
            case ModelBonesType.Bear:
            case ModelBonesType.Wolf:
            case ModelBonesType.Deer:
            case ModelBonesType.Fox:
            case ModelBonesType.Eagle:
                kill_animal++;
                break;
        }
    }
}
