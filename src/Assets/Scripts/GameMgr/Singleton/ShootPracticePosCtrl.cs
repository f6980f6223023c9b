/*
 * Holds the shooting-practice anchors and swaps which set of targets is active when practice
 * starts and ends.
 */
using UnityEngine;

public class ShootPracticePosCtrl : MonoInstance<ShootPracticePosCtrl>
{
    public Transform MissionReceivePos;//计时赛接受任务位置
    public Transform ShootPracticePos;//计时赛传送位置
    public Transform SpCamPos;
    public Transform SpCamLookPoint;
    public GameObject ShootTargets;
    public static ShootPracticePosCtrl GetInstance()
    {
        return instance;
    }
    /// <summary>
    /// Copies the pickup point into pos and returns true; when none is assigned, returns false and
    /// leaves pos unchanged.
    /// </summary>
    public bool GetSpMissionPos(ref Vector3 pos)
    {		
        if( MissionReceivePos != null )
        {
            pos = MissionReceivePos.position;
            return true;
        }
        return false;
    }
    public Transform GetSpMissionPos()
    {
        return MissionReceivePos;
    }
    public Transform GetSpTransform()
    {
        return ShootPracticePos;
    }
    /// <summary>
    /// InitShootPos and FinishShootPractice mirror each other: each call switches one target set on
    /// and the other off.
    /// </summary>
    public void InitShootPos()
    {
        ShootTargets.SetActiveRecursively(true);
        NoviceVillageSceneReference.GetInstance().objectShootTarget.SetActiveRecursively(false);
    }
    public void FinishShootPractice()
    {
        ShootTargets.SetActiveRecursively(false);
        NoviceVillageSceneReference.GetInstance().objectShootTarget.SetActiveRecursively(true);
    }
}
