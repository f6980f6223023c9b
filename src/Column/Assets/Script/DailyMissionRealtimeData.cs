/*
 * Holds one day's daily-mission state, which DailyMissionLoader saves and restores as JSON: the
 * chosen mission IDs, their reward flags and the counters the missions are checked against.
 * ResetData stamps today's day value, draws three new missions and zeroes every counter.
 * CalculateEnemy and SetOpenBox raise the kill and chest counters.
 */
using System;
using System.Collections.Generic;

public class DailyMissionRealtimeData
{
    public int curDay;//记录当前是什么时间 如果为第二天  那么就要清除
    public List<int> curMissionID;  //记录当前离开游戏前的任务
    public List<bool> hasReward;   //记录当前任务是否已经奖励
    public int hasPlayShootPractice; //记录打靶玩的次数
    public int hasPlayDart;          //记录飞镖玩的次数
    public int hasPlayQuickDraw;     //记录快速拔枪玩的次数
    public int hasPlayRide;          //记录骑牛玩的次数
    public int hasPlayBlackjack;    //记录Blackjack玩的次数
    public int killEnemiesNum;      //记录击杀的敌人数量
    public int killZombiesNum;      //记录击杀的僵尸数量
    public int KillMonstersNum;     //记录击杀的怪物数量
    public int FinishMainMissionNum;//记录完成的主线数量
    public int FinishSideMissionNum; //记录完成的支线数量
    public int hasOpenWooden;//记录打开了多少次木箱
    public int hasopenBronze;//记录打开了多少次铜箱
    public int hasopenSivler;//记录打开了多少次银箱
    public int hasopenGolden;//记录打开了多少次金箱
    public int hasSpendGold;//记录消耗了多少金币
    public int hasSpendGem;//记录消耗了多少宝石 

    /// <summary>
    /// Only creates empty lists, so the counters and curDay stay 0 until ResetData runs.
    /// </summary>
    public DailyMissionRealtimeData()
    {
        curMissionID = new List<int>();
        hasReward = new List<bool>();
    }
    public void ResetData()
    {
        curDay = MathfVec.GetNativeDayTime();
        GenerateDailyMission();
        hasPlayShootPractice = 0;
        hasPlayDart = 0;
        hasPlayQuickDraw = 0;
        hasPlayRide = 0;
        hasPlayBlackjack = 0;
        killEnemiesNum = 0;
        killZombiesNum = 0;
        KillMonstersNum = 0;
        FinishMainMissionNum = 0;
        FinishSideMissionNum = 0;
        hasOpenWooden = 0;
        hasopenBronze = 0;
        hasopenSivler = 0;
        hasopenGolden = 0;
        hasSpendGold = 0;
        hasSpendGem = 0;
    }
    /// <summary>
    /// Draws three missions from a copy of the loader's ID list, leaving the loader's list
    /// untouched. After each pick, the picked ID and every remaining ID with the same Type are
    /// removed, so the three missions have three different Types. For example, from types A, A, B,
    /// C, picking an A leaves only B and C. The pool needs at least three distinct Types, because
    /// Random.Range(0, 0) returns 0 and indexing the empty list then throws.
    /// </summary>
    private void GenerateDailyMission()
    {
        curMissionID.Clear();
        hasReward.Clear();
        List<int> ids = new List<int>(DailyMissionLoader.GetDailyMissionKindIDs());

        for(int i = 0;i<3;i++)
        {
            // The integer overload of Random.Range excludes its upper bound, so every index it
            // returns is valid.
            int n = ids[UnityEngine.Random.Range(0, ids.Count)];
            curMissionID.Add(n);
            hasReward.Add(false);
            int type = DailyMissionLoader.GetDailyMissionOriData(n).Type;
            ids.Remove(n);
            List<int> removeIDs = new List<int>();
            for (int j = 0; j < ids.Count; ++j)
            {
                if (type == DailyMissionLoader.GetDailyMissionOriData(ids[j]).Type)
                {
                    removeIDs.Add(ids[j]);
                }
            }
            // Removal runs as a second pass because removing inside the index loop above would
            // skip the element after each removed one.
            for (int j = 0; j < removeIDs.Count; ++j)
            {
                ids.Remove(removeIDs[j]);
            }
        }
    }
    /// <summary>
    /// Cowboy and NPC kills both count as enemies, and Ogre and OgreBoss kills count as monsters;
    /// other model types change nothing.
    /// </summary>
    public void CalculateEnemy(PlayerBase playerBase)
    {
        switch (playerBase.m_dPlayerBaseData.m_dProperty.modelType)
        {
            case ModelBonesType.Cowboy:
            case ModelBonesType.NPC:
                killEnemiesNum++;
                break;
            case ModelBonesType.Zombies:
                killZombiesNum++;
                break;
            case ModelBonesType.Ogre:
            case ModelBonesType.OgreBoss:
                KillMonstersNum++;
                break;
            default:
                break;
        }
    }
    public void SetOpenBox(BoxType boxType)
    {
        switch (boxType)
        {
            case BoxType.Wooden:
                hasOpenWooden++;
               break;
            case BoxType.Bronze:
                hasopenBronze++;
                break;
            case BoxType.Silver:
                hasopenSivler++;
                break;
            case BoxType.Gold:
                hasopenGolden++;
                break;
            default:
                break;
        }
    }
}
