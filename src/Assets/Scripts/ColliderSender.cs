/*
 * Polls the player's position each Update against this trigger area and raises enter and exit
 * events when the result changes. Entering may notify the mission entity, report a mission region
 * or drop item to MissionCtrl, or register the area for the on-screen follow button. The static
 * listInside and currentFollow are shared by all senders. The most recently entered area owns the
 * button, and when it is left the button passes to the latest remaining entry. Disabling or
 * destroying the object counts as leaving.
 */
using UnityEngine;
using System.Collections.Generic;

//触发区域（任务标记、传送门、目的地……）：每帧看玩家有没有走进来、走出去
//走进来时在游戏界面上显示对应的交互按钮（接任务、进出场景），到达任务目的地时通知任务
//区域是本物体上Collider的范围（只看水平面），没有Collider时是以本物体为圆心、radius为半径的圆
public class ColliderSender : MonoBehaviour
{
    public ColliderType collideType;
    public Transform followPoint;//交互按钮跟随的位置，空则用本物体
    public float radius = 1.5f;
    /// <summary>
    /// Kept out of Unity serialization, so it starts null on every instance.
    /// </summary>
    [System.NonSerialized]
    public object extraCollider;//主线/支线任务：ColliderMissionParam

    //玩家所在的区域，最后进入的显示交互按钮
    private static List<ColliderSender> listInside = new List<ColliderSender>();
    private static ColliderSender currentFollow;

    private ColliderParam colliderParam;
    private bool isInside;

    void OnDisable()
    {
        if (isInside)
        {
            PlayerExit();
        }
    }

    void OnDestroy()
    {
        if (isInside)
        {
            PlayerExit();
        }
    }

    void Update()
    {
        GameCtrl gameCtrl = GameCtrl.GetInstance();
        if (gameCtrl == null || gameCtrl.m_pCtrlPlayer == null)
        {
            return;
        }
        bool inside = IsInside(gameCtrl.m_pCtrlPlayer.GetPosition());
        if (inside && !isInside)
        {
            PlayerEnter();
        }
        else if (!inside && isInside)
        {
            PlayerExit();
        }
    }

    /// <summary>
    /// One ColliderParam is reused per sender and refreshed on every call, so a caller holding it
    /// sees later changes.
    /// </summary>
    public ColliderParam GetColliderParam()
    {
        if (colliderParam == null)
        {
            colliderParam = new ColliderParam();
        }
        colliderParam.collideType = collideType;
        colliderParam.followPoint = followPoint != null ? followPoint : transform;
        colliderParam.extraCollider = extraCollider;
        return colliderParam;
    }

    public bool IsInside(Vector3 pos)
    {
        Collider area = collider;
        if (area != null && area.enabled)
        {
            Bounds bounds = area.bounds;
            Vector3 min = bounds.min;
            Vector3 max = bounds.max;
            // Only x and z are compared, so a player far above or below the box still counts as
            // inside.
            return pos.x >= min.x && pos.x <= max.x && pos.z >= min.z && pos.z <= max.z;
        }
        Vector3 offset = pos - transform.position;
        offset.y = 0;
        return offset.sqrMagnitude <= radius * radius;
    }

    void PlayerEnter()
    {
        isInside = true;
        ColliderParam param = GetColliderParam();
        // DestinationArrive, DropItem and Null return before the list and button are touched.
        // Mission types and any unlisted type go on to register this area.
        switch (collideType)
        {
            case ColliderType.DestinationArrive:
                MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(), FSMMessageType.Mission_DestinationArrive);
                return;
            case ColliderType.MissionMainSender:
            case ColliderType.MissionBranchSender:
                ColliderMissionParam missionParam = extraCollider as ColliderMissionParam;
                if (missionParam != null && MissionCtrl.GetInstance() != null)
                {
                    MissionCtrl.GetInstance().PlayerEnterMissionRegion(missionParam.missionType, missionParam.missionID);
                }
                break;
            case ColliderType.DropItem:
                //掉落物：走到旁边就捡起来
                MissionCtrl.GetInstance().PlayerNearDropItem(gameObject, collideType);
                if (!GameDataSave.HasPlayedTutorial)
                {
                    MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.PickItem);//教程: 捡到了
                }
                return;
            case ColliderType.Null:
                return;
        }
        // Removing before adding keeps one entry per sender and moves it to the end as the newest.
        listInside.Remove(this);
        listInside.Add(this);
        ShowFollow(this);
    }

    void PlayerExit()
    {
        isInside = false;
        switch (collideType)
        {
            case ColliderType.MissionMainSender:
            case ColliderType.MissionBranchSender:
                ColliderMissionParam missionParam = extraCollider as ColliderMissionParam;
                if (missionParam != null && MissionCtrl.GetInstance() != null)
                {
                    MissionCtrl.GetInstance().PlayerExitMissionRegion(missionParam.missionType, missionParam.missionID);
                }
                break;
        }
        listInside.Remove(this);
        // Only the area that owns the button hides it. Leaving a background area just drops it
        // from the list.
        if (ReferenceEquals(currentFollow, this))
        {
            currentFollow = null;
            if (UI_Manage.GetInstance() != null)
            {
                UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(false);
            }
            //还在别的区域里，换成那个区域的按钮
            for (int i = listInside.Count - 1; i >= 0; i--)
            {
                if (listInside[i] != null)
                {
                    ShowFollow(listInside[i]);
                    break;
                }
            }
        }
    }

    static void ShowFollow(ColliderSender sender)
    {
        // Without UI_Manage or GameCtrl, currentFollow is left unchanged and no button is shown.
        if (UI_Manage.GetInstance() == null || GameCtrl.GetInstance() == null)
        {
            return;
        }
        currentFollow = sender;
        UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowActive(true);
        UI_Manage.GetInstance().uiPlayingUICreator.SetUIFollowTarget(sender.GetColliderParam(), UI_Manage.GetInstance().uiCamera,
            GameCtrl.GetInstance().cameraCtrl.MainCamera);
    }
}
