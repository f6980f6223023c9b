/*
 * Produces and pools floating blood-loss numbers. GetBloodGameObject reuses the last entry of
 * UnusedList or instantiates the prefab, then resets it under this transform.
 * GenerateEnemySubBlood places the number over a world target, ShowMyBloodSub uses a fixed spot,
 * and both track it in bloodList. Numbers return to the pool one at a time through CollectBlood,
 * called from the number's Finished, or all at once through DestroyAllBlood.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 血量变化类生产工厂
/// </summary>
public class UI_PlayingUI_SubBloodFactory : MonoBehaviour
{
    public UI_PlayingUI_SubBlood BloodPrefab;

    public Camera uiCamera;

    public Vector3 MyBloodFrom = new Vector3(-121, 209, 0);

    /// <summary>
    /// Added to the start point to give the end point, so each number drifts 27 units down in local
    /// space, for example from (-121, 209, 0) to (-121, 182, 0).
    /// </summary>
    private Vector3 BloodOffset = new Vector3(0, -27, 0);

    #region list管理血量显示对象

    private List<UI_PlayingUI_SubBlood> bloodList = new List<UI_PlayingUI_SubBlood>();
    private List<UI_PlayingUI_SubBlood> UnusedList = new List<UI_PlayingUI_SubBlood>();

    #endregion

    #region InMethod

    public void GenerateEnemySubBlood(int subBlood, Transform targetTransform)
    {
        gameObject.active = true;

        //从回收列表中检索，无则实例化
        UI_PlayingUI_SubBlood blood = GetBloodGameObject();

        //Update Position
        Vector3 from = Vector3.zero;
        // With no target, the start stays at zero, the factory's local origin, which matches the
        // reset done in GetBloodGameObject.
        if (targetTransform != null)
        {
            // The main camera projects the target's world position to screen pixels, and the UI
            // camera maps that point back to world space, placing the number over the target
            // inside the UI.
            Vector3 WorldPos = GameCtrl.GetInstance().cameraCtrl.MainCamera.WorldToScreenPoint(targetTransform.position);
            // Zeroing z drops the main camera's depth, so that depth is not passed to the UI
            // camera as a distance.
            WorldPos.z = 0;
            Vector3 localPos = uiCamera.ScreenToWorldPoint(WorldPos);
            blood.transform.position = localPos;

            // The position tween works in local coordinates, so the local position after placement
            // becomes its start.
            from = blood.transform.localPosition;
        }

        blood.PlayAnimation(this, subBlood, from, from + BloodOffset);

        bloodList.Add(blood);
    }

    /// <summary>
    /// 获取血量显示对象
    /// </summary>
    /// <returns></returns>
    public UI_PlayingUI_SubBlood GetBloodGameObject()
    {
        //从回收列表中检索，无则实例化
        UI_PlayingUI_SubBlood blood = null;

        if (UnusedList.Count > 0)
        {
            blood = UnusedList[UnusedList.Count - 1];
            UnusedList.RemoveAt(UnusedList.Count - 1);
        }
        else
        {
            blood = (Instantiate(BloodPrefab) as UI_PlayingUI_SubBlood);
        }

        //激活
        blood.gameObject.SetActiveRecursively(true);

        //设置父物体
        blood.transform.parent = transform;
        blood.transform.localPosition = Vector3.zero;
        blood.transform.localRotation = Quaternion.identity;
        blood.transform.localScale = Vector3.one;

        return blood;
    }

    public void ShowMyBloodSub(int subBlood)
    {
        gameObject.active = true;
        
        //从回收列表中检索，无则实例化
        UI_PlayingUI_SubBlood blood = GetBloodGameObject();

        //Update Position
        blood.PlayAnimation(this, subBlood, MyBloodFrom, MyBloodFrom + BloodOffset);
        bloodList.Add(blood);
    }

    public void DestroyAllBlood()
    {
        // Removes from the front until the list is empty, deactivating each number and moving it
        // into the pool.
        while (bloodList.Count > 0)
        {
            bloodList[0].gameObject.SetActiveRecursively(false);
            UnusedList.Add(bloodList[0]);
            bloodList.RemoveAt(0);
        }
    }

    public void CollectBlood(UI_PlayingUI_SubBlood subBlood)
    {
        subBlood.gameObject.SetActiveRecursively(false);

        // The Contains checks make a repeated CollectBlood for the same number harmless: it enters
        // the pool once and leaves bloodList once.
        if (!UnusedList.Contains(subBlood))
        {
            UnusedList.Add(subBlood);
        }

        if (bloodList.Contains(subBlood))
        {
            bloodList.Remove(subBlood);
        }
    }
    #endregion
}
