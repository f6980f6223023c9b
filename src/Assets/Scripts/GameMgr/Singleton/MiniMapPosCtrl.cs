/*
 * Passes the four ground-corner markers to MiniMapCtrl, which uses them to map world positions
 * onto the minimap. InitMiniMap does nothing while no MiniMapCtrl instance exists. All four corner
 * transforms must be assigned.
 */
using UnityEngine;

//小地图对应的场景范围：场景地面的四个角，小地图按它们把世界坐标换算到地图上
public class MiniMapPosCtrl : MonoInstance<MiniMapPosCtrl>
{
    public Transform LeftTop;
    public Transform RightTop;
    public Transform LeftDown;
    public Transform RightDown;

    public static MiniMapPosCtrl GetInstance()
    {
        return instance;
    }

    public void InitMiniMap()
    {
        if (MiniMapCtrl.Instance == null)
        {
            return;
        }
        MiniMapCtrl.Instance.Init(LeftTop.position, RightTop.position, LeftDown.position, RightDown.position);
    }
}
