/*
 * Holds one kill-enemy mission segment as loaded from data, with raw string columns alongside
 * typed fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionKillEnemyOriData
{
    public int ID;
    public string scene;                    // 场景
    public GameScenes gameScene;
    public string destination;              // 敌人出现的地点
    public ScenePosType scenePosType;
    /// <summary>
    /// Each enemy is described by index across enemy_types, enemyTypes and enemy_IDs. Nothing here
    /// fills the typed lists from the strings.
    /// </summary>
    public List<string> enemy_types = new List<string>();   // 每个敌人的 ModelBonesType
    public List<ModelBonesType> enemyTypes = new List<ModelBonesType>();
    public List<int> enemy_IDs = new List<int>();           // 每个敌人在其类型表中的ID
    public int mission_limited_time;        // 限时（秒），0 表示不限时
    public string is_sum_time;              // 限时是否与下一段累计
    public bool isSumLimitedTime;
    public float wait_time;                 // 作为下一段杀敌时，出现前等待的秒数

    public MissionKillEnemyOriData()
    {
    }
}
