/*
 * Holds one horse-ride bet round in static fields and turns a finish time into a payout. InitHR
 * starts the round with a bet. Calculate reads the elapsed time from the ride UI, finds the tier
 * row for the current scene and stores the bet multiplied by the tier factor in winNumber.
 * GiveUpCalculate marks the round abandoned with zero winnings.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorseRideCtrl
{
    public static int betNumber;

    public static int winNumber;

    public static bool GiveUp;

    public static void InitHR(int _betNumber)
    {
        HorseRideCtrl.betNumber = _betNumber;
        HorseRideCtrl.GiveUp = false;
        HorseRideCtrl.winNumber = 0;
    }

    /// <summary>
    /// Scans the kind IDs in the order GetRideGameKindIDs lists them and returns the first entry
    /// whose scene matches the current one. If none matches, it logs an error and falls back to the
    /// entry with ID 0.
    /// </summary>
    public static RideGameOriData GetHorseGameOriData()
    {
        GameScenes currentScene = GameSceneCtrl.GetCurrentScene();
        List<int> rideGameKindIDs = RideGameLoader.GetRideGameKindIDs();
        for (int i = 0; i < rideGameKindIDs.Count; i++)
        {
            RideGameOriData rideGameOriData = RideGameLoader.GetRideGameOriData(rideGameKindIDs[i]);
            if (rideGameOriData.gameScene == currentScene)
            {
                return rideGameOriData;
            }
        }
        Debug.LogError(currentScene.ToString() + " RideGameOriData is not exist!");
        return RideGameLoader.GetRideGameOriData(0);
    }

    public static void GiveUpCalculate()
    {
        RideGameOriData horseGameOriData = HorseRideCtrl.GetHorseGameOriData();
        HorseRideCtrl.GiveUp = true;
        HorseRideCtrl.winNumber = 0;
    }

    public static void Calculate()
    {
        RideGameOriData horseGameOriData = HorseRideCtrl.GetHorseGameOriData();
        float costTime = UI_Manage.GetInstance().uiHorseRideCreator.GetCostTime();
        float reward = 0f;
        // Tiers are tested fastest first with inclusive limits, so a time equal to gold_time earns
        // gold. A later tier is reached only if its limit exceeds the earlier ones.
        if (costTime <= horseGameOriData.gold_time)
        {
            reward = horseGameOriData.gold_reward * HorseRideCtrl.betNumber;
        }
        else if (costTime <= horseGameOriData.silver_time)
        {
            reward = horseGameOriData.silver_reward * HorseRideCtrl.betNumber;
        }
        else if (costTime <= horseGameOriData.bronze_time)
        {
            reward = horseGameOriData.bronze_reward * HorseRideCtrl.betNumber;
        }
        else
        {
            reward = horseGameOriData.lost * HorseRideCtrl.betNumber;
        }
        // The int cast drops any fraction toward zero; a reward of 7.5 stores 7.
        HorseRideCtrl.winNumber = (int)reward;
    }
}
