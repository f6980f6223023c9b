/*
 * Overrides only GetTime, so every base timing method measures against Time.realtimeSinceStartup.
 */
using UnityEngine;

//计时器（真实时间，不受timeScale影响，用于UI）
public class FlexibleRealTimeRegulator : FlexibleTimeRegulator
{
    protected override float GetTime()
    {
        return Time.realtimeSinceStartup;
    }
}
