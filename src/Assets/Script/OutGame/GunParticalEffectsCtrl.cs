/*
 * Spawns scene effects from prefabs and tracks them so they can expire, be removed or be hidden.
 * GetInstance creates the instance the first time it is needed if none exists. PlayEffect loads
 * the prefab named after the Effects value, places it under the given parent or under this object,
 * can attach a trigger, and records it in a per-type list with its mission ID and end time. Update
 * sweeps those lists every frame, dropping entries whose object is already gone and destroying
 * those past their end time. DeleteEffect removes effects by ID or all of one type, and HideEffect
 * and RecoverEffect toggle a type's objects without touching the lists.
 */
using UnityEngine;
using System.Collections.Generic;

//场景中的特效：枪击血花、传送门、任务标记、目的地标记……
//特效物体都挂在本物体下，切换场景时随场景一起销毁
public class GunParticalEffectsCtrl : MonoBehaviour
{
    class EffectItem
    {
        public GameObject effect;
        public int id;//任务特效为任务ID，其他为0
        public float endTime;//<0 一直存在
    }

    private static GunParticalEffectsCtrl instance;
    private Dictionary<Effects, List<EffectItem>> effects = new Dictionary<Effects, List<EffectItem>>();

    public static GunParticalEffectsCtrl GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("GunParticalEffectsCtrl");
            instance = go.AddComponent<GunParticalEffectsCtrl>();
        }
        return instance;
    }

    void Awake()
    {
        // Awake claims the static reference, so the newest instance wins. AddComponent in
        // GetInstance runs Awake straight away, setting the same reference.
        instance = this;
    }

    void OnDestroy()
    {
        // Clears the reference only if it still points here, so destroying a replaced instance
        // does not wipe out the newer one.
        if (instance == this)
        {
            instance = null;
        }
    }

    void Update()
    {
        foreach (KeyValuePair<Effects, List<EffectItem>> pair in effects)
        {
            List<EffectItem> list = pair.Value;
            // Walks backwards so that RemoveAt does not skip the next item. Only the lists change,
            // never the dictionary, so the foreach stays valid.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                // Covers effects destroyed elsewhere, for example together with their parent or
                // their scene.
                if (list[i].effect == null)
                {
                    list.RemoveAt(i);
                }
                else if (list[i].endTime >= 0 && Time.time >= list[i].endTime)
                {
                    Destroy(list[i].effect);
                    list.RemoveAt(i);
                }
            }
        }
    }

    public void PlayEffect(Effects effectType, EffectParam param)
    {
        PlayEffect(effectType, param, null);
    }

    public void PlayEffect(Effects effectType, EffectParam param, ColliderMissionParam missionParam)
    {
        GameObject effect = Instantiate(Resources.Load("Prefabs/Effects/" + effectType.ToString())) as GameObject;
        effect.name = effectType.ToString();
        if (param.parent != null)
        {
            effect.transform.parent = param.parent;
        }
        else
        {
            effect.transform.parent = transform;
        }
        // Position and rotation are set as world values after parenting, so the parent only
        // matters for following it afterwards.
        effect.transform.position = param.position;
        effect.transform.eulerAngles = param.eulerAngles;
        effect.SetActiveRecursively(true);

        if (param.hasCollider)
        {
            AddTrigger(effect, effectType, missionParam);
        }

        EffectItem item = new EffectItem();
        item.effect = effect;
        // Effects spawned without mission parameters get ID 0, so DeleteEffect(type, 0) removes
        // all of them, along with any mission effect whose ID is 0.
        item.id = missionParam != null ? missionParam.missionID : 0;
        // A lifeTime of 2 started at 10 s gives an endTime of 12, so the effect is removed on the
        // first Update at or after 12. Zero or a negative lifeTime keeps it until it is deleted.
        item.endTime = param.lifeTime > 0 ? Time.time + param.lifeTime : -1.0f;
        if (!effects.ContainsKey(effectType))
        {
            effects.Add(effectType, new List<EffectItem>());
        }
        effects[effectType].Add(item);
    }

    //删掉某种特效里ID为id的那些（任务特效的ID是任务ID）
    public void DeleteEffect(Effects effectType, int id)
    {
        List<EffectItem> list;
        if (!effects.TryGetValue(effectType, out list))
        {
            return;
        }
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i].id == id)
            {
                if (list[i].effect != null)
                {
                    Destroy(list[i].effect);
                }
                list.RemoveAt(i);
            }
        }
    }

    //删掉某种特效的全部
    public void DeleteEffect(Effects effectType)
    {
        List<EffectItem> list;
        if (!effects.TryGetValue(effectType, out list))
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].effect != null)
            {
                Destroy(list[i].effect);
            }
        }
        // The type's key stays in place with an empty list, ready for the next PlayEffect.
        list.Clear();
    }

    //暂时藏起来（玩家死亡时）
    public void HideEffect(Effects effectType)
    {
        SetEffectActive(effectType, false);
    }

    //重新显示藏起来的特效
    public void RecoverEffect(Effects effectType)
    {
        SetEffectActive(effectType, true);
    }

    /// <summary>
    /// Only objects already listed are toggled, so an effect of that type spawned later shows
    /// anyway. Hidden effects still expire on schedule.
    /// </summary>
    void SetEffectActive(Effects effectType, bool active)
    {
        List<EffectItem> list;
        if (!effects.TryGetValue(effectType, out list))
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].effect != null)
            {
                list[i].effect.SetActiveRecursively(active);
            }
        }
    }

    //特效上的触发区域：玩家走进去时出现交互按钮（接任务、进出场景），或到达目的地
    void AddTrigger(GameObject effect, Effects effectType, ColliderMissionParam missionParam)
    {
        ColliderType colliderType = GetTriggerType(effectType);
        if (colliderType == ColliderType.Null)
        {
            return;
        }
        //任务标记和目的地3米见方，进出场景的门和传送点4米
        bool missionMark = colliderType == ColliderType.MissionMainSender || colliderType == ColliderType.MissionBranchSender
            || colliderType == ColliderType.DestinationArrive;
        Vector3 size = missionMark ? new Vector3(3.0f, 3.0f, 3.0f) : new Vector3(4.0f, 4.0f, 4.0f);

        effect.layer = LayerMask.NameToLayer("Ignore Raycast");//不挡子弹
        BoxCollider box = effect.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;

        GameObject followPoint = new GameObject("FollowPoint");
        followPoint.transform.parent = effect.transform;
        // The follow point sits 1.5 units above the effect's origin. It is handed to
        // ColliderSender with the trigger type and the mission parameters, which may be null.
        followPoint.transform.localPosition = new Vector3(0, 1.5f, 0);
        followPoint.transform.localRotation = Quaternion.identity;

        ColliderSender sender = effect.AddComponent<ColliderSender>();
        sender.collideType = colliderType;
        sender.followPoint = followPoint.transform;
        sender.extraCollider = missionParam;
    }

    //特效的触发类型，没有触发区域的特效为Null
    static ColliderType GetTriggerType(Effects effectType)
    {
        // A door and a transmit point of the same scene map to the same trigger type. GunHitBlood
        // and HorseRideEffect fall through to Null, so they get no trigger even when hasCollider
        // is set.
        switch (effectType)
        {
            case Effects.MissionMainEffect:
                return ColliderType.MissionMainSender;
            case Effects.MissionBranchEffect:
                return ColliderType.MissionBranchSender;
            case Effects.DestinationEffect:
                return ColliderType.DestinationArrive;
            case Effects.SceneInOut_Bar_Door:
                return ColliderType.SceneInOut_Bar;
            case Effects.SceneInOut_NoviceVillage_Door:
            case Effects.SceneInOut_NoviceVillage_Transmit:
                return ColliderType.SceneInOut_NoviceVillage;
            case Effects.SceneInOut_Canyon_Transmit:
                return ColliderType.SceneInOut_Canyon;
            case Effects.SceneInOut_Cell_Transmit:
                return ColliderType.SceneInOut_Cell;
            case Effects.SceneInOut_Cemetery_Transmit:
                return ColliderType.SceneInOut_Cemetery;
            case Effects.SceneInOut_Forest_Door:
            case Effects.SceneInOut_Forest_Transmit:
                return ColliderType.SceneInOut_Forest;
            case Effects.SceneInOut_Mine_Door:
                return ColliderType.SceneInOut_Mine;
            default:
                return ColliderType.Null;
        }
    }
}
