/*
 * Picks spawn positions from markers placed in the scene. GetEnemyBurnPos hands out free EnemyPos
 * markers of one mission area and marks each one taken. Once they run out, it picks a NavMesh
 * point around the area centre instead. ClearHasEnemy frees every marker again, so it belongs
 * before a new batch of spawns. GetPoliceBurnPos chooses a police point by horizontal distance
 * from the player. The ModelInitPos object is read as the fallback position, so it must exist in
 * the scene.
 */
using UnityEngine;
using System.Collections.Generic;

//敌人与警察的出生位置
public class EnemyPosCtrl : MonoInstance<EnemyPosCtrl>
{
    /// <summary>
    /// Order in the list does not matter, because free markers are chosen at random.
    /// </summary>
    public List<EnemyPos> listEnemyPos = new List<EnemyPos>();//任务区域里的出生点
    public List<Transform> listPolicePos = new List<Transform>();//警察的出生点

    public static EnemyPosCtrl GetInstance()
    {
        return instance;
    }

    //新一批敌人出生前，所有出生点重新可用
    public void ClearHasEnemy()
    {
        for (int i = 0; i < listEnemyPos.Count; ++i)
        {
            listEnemyPos[i].hasEnemy = false;
        }
    }

    //任务区域posType里一个还没有敌人的出生点；都用完了，就在区域中心周围找一个导航网格上的点
    public Vector3 GetEnemyBurnPos(ModelBonesType modelType, ScenePosType posType)
    {
        // All free markers of the area are collected first, so the pick below is uniform among
        // them.
        List<EnemyPos> freePos = new List<EnemyPos>();
        for (int i = 0; i < listEnemyPos.Count; ++i)
        {
            if (listEnemyPos[i].posType == posType && !listEnemyPos[i].hasEnemy)
            {
                freePos.Add(listEnemyPos[i]);
            }
        }
        if (freePos.Count > 0)
        {
            EnemyPos enemyPos = freePos[Random.Range(0, freePos.Count)];
            // Marking the marker here stops later calls from putting two enemies on it until
            // ClearHasEnemy runs.
            enemyPos.hasEnemy = true;
            return enemyPos.transform.position;
        }

        // The fallback centre is the ModelInitPos object. It is replaced by the area's transform
        // when ScenePosCtrl exists and returns one for this area.
        Vector3 center = ModelInitPos.GetInstance().transform.position;
        Transform area = ScenePosCtrl.GetInstance() != null ? ScenePosCtrl.GetInstance().GetScenePos(posType) : null;
        if (area != null)
        {
            center = area.position;
        }
        //体型大的离得远一些，免得挤在一起
        float radius = 3.0f;
        switch (modelType)
        {
            case ModelBonesType.Ogre:
            case ModelBonesType.OgreBoss:
            case ModelBonesType.Bear:
            case ModelBonesType.Horse:
                radius = 6.0f;
                break;
        }
        // The direction is random in the XZ plane. A near-zero vector cannot be normalized
        // reliably, so it is replaced by forward.
        Vector3 dir = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
        if (dir.sqrMagnitude < 0.01f)
        {
            dir = Vector3.forward;
        }
        // The distance from the centre lies between radius/2 and radius. For example, a Bear gets
        // 3 to 6 units and other models get 1.5 to 3.
        Vector3 pos = center + dir.normalized * Random.Range(radius * 0.5f, radius);
        Vector3 result = pos;
        // When MathfVec.SampleNavMesh finds a point within radius, that point is used. Otherwise
        // the centre itself is returned.
        if (MathfVec.SampleNavMesh(pos, GameCtrl.NavMeshAllMask, ref result, radius))
        {
            return result;
        }
        return center;
    }

    //离玩家的距离平方在[minDisSqr, maxDisSqr]之间的警察出生点，随机取一个；没有就取最接近这个范围的
    public Vector3 GetPoliceBurnPos(Vector3 playerPos, float minDisSqr, float maxDisSqr)
    {
        // The arguments are squared distances. For a band of 10 to 20 units, pass 100 and 400.
        List<Transform> inRange = new List<Transform>();
        Transform nearest = null;
        float nearestDiff = float.MaxValue;
        for (int i = 0; i < listPolicePos.Count; ++i)
        {
            Vector3 offset = listPolicePos[i].position - playerPos;
            // Only horizontal distance counts; height differences are ignored.
            offset.y = 0;
            float disSqr = offset.sqrMagnitude;
            if (disSqr >= minDisSqr && disSqr <= maxDisSqr)
            {
                inRange.Add(listPolicePos[i]);
            }
            // This is the amount by which a point misses the band. With a band of 100 to 400, a
            // value of 25 gives 75 and 900 gives 500. Points inside the band get zero or negative
            // values. nearest is only used when inRange is empty.
            float diff = disSqr < minDisSqr ? minDisSqr - disSqr : disSqr - maxDisSqr;
            if (diff < nearestDiff)
            {
                nearestDiff = diff;
                nearest = listPolicePos[i];
            }
        }
        if (inRange.Count > 0)
        {
            return inRange[Random.Range(0, inRange.Count)].position;
        }
        if (nearest != null)
        {
            return nearest.position;
        }
        // This line is reached only when listPolicePos is empty.
        return ModelInitPos.GetInstance().transform.position;
    }
}
