/*
 * Recycles dead AI characters. EnemyGC unregisters a character from EnemyFactory and drops its
 * shadow. When the character's model is reusable, it is hidden under the factory in a dictionary
 * holding at most one character per config name; any other character is destroyed. GameObjectHas
 * and GameObjectGet let spawning code reuse that hidden model, which leaves the dictionary when
 * taken. Entries whose objects Unity has destroyed compare equal to null and are pruned before
 * lookups.
 */
using UnityEngine;
using System.Collections.Generic;

//死去的AI人物的回收：按模型配置名缓存一个人物模型，下次生成同样的人物时直接取出重用，其余的销毁
public class EnermyGC
{
    /// <summary>
    /// Created lazily on first access to Instance; the private constructor stops outside code from
    /// creating another.
    /// </summary>
    private static EnermyGC instance;
    public static EnermyGC Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EnermyGC();
            }
            return instance;
        }
    }

    //模型配置名 -> 缓存的人物
    public Dictionary<string, Player> enemyQueue = new Dictionary<string, Player>();

    private EnermyGC() { }

    //回收人物：取消登记，能重用的模型隐藏后缓存，其余销毁
    public void EnemyGC(Player player)
    {
        if (player == null)
        {
            return;
        }
        if (player.m_player != null)
        {
            EnemyFactory.Instance.DeletePlayerBase(player.m_player);
        }
        if (player.Shadow != null)
        {
            Object.Destroy(player.Shadow);
            player.Shadow = null;
        }

        string config = GetConfig(player);
        RemoveDestroyed();
        // A character is destroyed when its model is not reusable or another character with the
        // same config is already cached. The object that is itself in the dictionary is left
        // alone.
        if (config == string.Empty || enemyQueue.ContainsKey(config) || enemyQueue.ContainsValue(player))
        {
            if (!enemyQueue.ContainsValue(player))
            {
                Object.Destroy(player.gameObject);
            }
            return;
        }

        // The cached model is kept under the factory's transform and deactivated; GameObjectGet
        // re-enables it recursively.
        player.gameObject.transform.parent = EnemyFactory.Instance.transform;
        player.gameObject.SetActiveRecursively(false);
        enemyQueue.Add(config, player);
    }

    //是否缓存着这种模型
    public bool GameObjectHas(string config)
    {
        RemoveDestroyed();
        return enemyQueue.ContainsKey(config);
    }

    //取出缓存的模型，重新显示
    public GameObject GameObjectGet(string config)
    {
        Player player;
        if (!enemyQueue.TryGetValue(config, out player))
        {
            return null;
        }
        // The entry is removed before the null check, so a destroyed cached object is dropped and
        // null is returned.
        enemyQueue.Remove(config);
        if (player == null)
        {
            return null;
        }
        GameObject go = player.gameObject;
        go.SetActiveRecursively(true);
        return go;
    }

    //模型就挂在人物上(不是套在父物体里的马和动物)时，按生成它的配置名缓存
    private string GetConfig(Player player)
    {
        // Only characters whose animation holder is their own GameObject qualify. Otherwise, or
        // when animalType is Null, no config is returned and the character is destroyed rather
        // than cached.
        if (player.m_player == null || player.animationCtrl == null
            || player.animationCtrl.charactorHolder != player.gameObject)
        {
            return string.Empty;
        }
        AnimalType animalType = player.m_player.m_dPlayerBaseData.m_dAIdata.animalType;
        if (animalType == AnimalType.Null)
        {
            return string.Empty;
        }
        return CharacterGenerate.GetCommonCharacterConfig(animalType);
    }

    //切换场景后缓存的模型已被销毁
    private void RemoveDestroyed()
    {
        // Keys are collected first and removed afterwards, because removing from a Dictionary
        // while enumerating it throws.
        List<string> destroyed = null;
        foreach (KeyValuePair<string, Player> pair in enemyQueue)
        {
            if (pair.Value == null)
            {
                if (destroyed == null)
                {
                    destroyed = new List<string>();
                }
                destroyed.Add(pair.Key);
            }
        }
        if (destroyed != null)
        {
            for (int i = 0; i < destroyed.Count; i++)
            {
                enemyQueue.Remove(destroyed[i]);
            }
        }
    }
}
