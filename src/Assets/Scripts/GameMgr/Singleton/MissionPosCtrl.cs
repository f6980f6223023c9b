/*
 * Finds the transform of a mission marker by its ScenePosType by scanning missionPosList.
 */
using UnityEngine;
using System.Collections.Generic;

//场景中任务位置的管理
public class MissionPosCtrl : MonoInstance<MissionPosCtrl>
{
    public List<MissionPos> missionPosList = new List<MissionPos>();

    public static MissionPosCtrl GetInstance()
    {
        return instance;
    }

    //没有配置这个位置时返回null
    public Transform GetMissionPosition(ScenePosType scenePosType)
    {
        // The first match wins, so duplicate types resolve to the earliest entry. Null entries are
        // skipped.
        for (int i = 0; i < missionPosList.Count; i++)
        {
            if (missionPosList[i] != null && missionPosList[i].posType == scenePosType)
            {
                return missionPosList[i].transform;
            }
        }
        Debug.LogWarning("MissionPosCtrl: no position " + scenePosType + " in this scene");
        return null;
    }
}
