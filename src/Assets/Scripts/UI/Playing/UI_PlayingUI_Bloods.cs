/*
 * Pools enemy health bars keyed by an enemy's neck transform. Generate takes a bar from the unused
 * list or clones the hidden prefab, SetCurrentBlood updates it, and Destroy hides it and returns
 * it to the unused list for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敌人血条的管理(UI_Manage.uiPlayingUIBloods): 以敌人的脖子(Neck)为键生成, 更新, 回收血条
/// </summary>
public class UI_PlayingUI_Bloods : MonoBehaviour
{
    public UI_PlayingUI_EnemyBlood BloodPrefab;

    private Dictionary<Transform, UI_PlayingUI_EnemyBlood> usedBloods = new Dictionary<Transform, UI_PlayingUI_EnemyBlood>();
    private List<UI_PlayingUI_EnemyBlood> unusedBloods = new List<UI_PlayingUI_EnemyBlood>();

    void Awake()
    {
        //预制只用来复制
        BloodPrefab.gameObject.SetActiveRecursively(false);
    }

    public void GenerateEnemyBlood(Transform neck)
    {
        // A null neck or one that already has a bar is ignored, so each neck has at most one bar.
        if (neck == null || usedBloods.ContainsKey(neck))
            return;

        // Reactivates the container in case it had been turned off.
        gameObject.active = true;

        UI_PlayingUI_EnemyBlood blood;
        if (unusedBloods.Count > 0)
        {
            // Takes from the end of the unused list so the removal avoids shifting the list.
            blood = unusedBloods[unusedBloods.Count - 1];
            unusedBloods.RemoveAt(unusedBloods.Count - 1);
        }
        else
        {
            blood = Instantiate(BloodPrefab) as UI_PlayingUI_EnemyBlood;
            blood.transform.parent = transform;
            blood.transform.localRotation = Quaternion.identity;
            blood.transform.localScale = Vector3.one;
        }

        usedBloods.Add(neck, blood);
        blood.Show(neck);
    }

    public void SetCurrentBlood(Transform neck, float currentBlood, float maxBlood)
    {
        UI_PlayingUI_EnemyBlood blood;
        if (neck != null && usedBloods.TryGetValue(neck, out blood))
        {
            blood.SetBlood(currentBlood, maxBlood);
        }
    }

    public void DestroyBloodPrefab(Transform neck)
    {
        UI_PlayingUI_EnemyBlood blood;
        if (neck != null && usedBloods.TryGetValue(neck, out blood))
        {
            usedBloods.Remove(neck);
            blood.Hide();
            unusedBloods.Add(blood);
        }
    }

    public void DestroyAllBlood()
    {
        foreach (UI_PlayingUI_EnemyBlood blood in usedBloods.Values)
        {
            blood.Hide();
            unusedBloods.Add(blood);
        }
        // Every bar is pooled before the map is cleared, so no bar is lost.
        usedBloods.Clear();
    }
}
