/*
 * A scene-wide registry of practice targets that can initialise them all or hand one out at
 * random.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShootTargetCtrl : MonoBehaviour
{
    public List<ShootTarget> listPosition;
    private static ShootTargetCtrl instance;

    public static ShootTargetCtrl GetInstance()
    {
        return instance;
    }
    void Awake()
    {
        instance = this;
    }
    public ShootTarget GetRandomShootTarget()
    {
        // The integer Random.Range excludes its maximum, so index runs from 0 to Count-1; an empty
        // list makes the indexer throw.
        int index = Random.Range(0, listPosition.Count);
        return listPosition[index];
    }
    public void InitTarget()
    {
        for (int i = 0; i < listPosition.Count; ++i)
        {
            listPosition[i].Init();
        }
    }
}
