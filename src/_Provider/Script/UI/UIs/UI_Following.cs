/*
 * Keeps a UI element over a world-space anchor. Every frame it projects the anchor through the
 * main camera to screen space and back through the UI camera. SetTarget stores the anchor and both
 * cameras and positions the element right away. The ColliderParam overload takes its anchor from
 * followPoint and turns on height adjustment. For each scene in/out collider type, UpdatePos first
 * sets the anchor's local height to 2.3 when the player is on horseback and 1.5 otherwise, then
 * projects it. Nothing moves until the target and both cameras are set.
 */
using UnityEngine;

/// <summary>
/// 挂在UI模型的主物体上,用于UI场景中显示世界场景中动态任务提示
/// </summary>
public class UIFollowing : MonoBehaviour
{
    /// <summary>
    /// 该任务提示UI对应的摄像机
    /// </summary>
    Camera uiCamera;
    /// <summary>
    /// 该任务提示UI对应的游戏世界中主摄像机
    /// </summary>
    Camera mainCamera;
    /// <summary>
    /// 该任务提示UI对应的游戏世界中锚点物体
    /// </summary>
    Transform target;
    /// <summary>
    /// The Transform overload of SetTarget leaves this unchanged, so a value from an earlier call
    /// still adjusts the height of the new target.
    /// </summary>
    public ColliderParam colliderParam;
    /// <summary>
    /// 该任务提示UI的Button组件
    /// </summary>
    public UISprite spriteButton;
	
	// Update is called once per frame
	void Update()
	{
		UpdatePos();
	}
    /// <summary>
    /// 设置该任务提示UI需要连接的世界场景中的锚点物体
    /// </summary>
    /// <param name="_colliderParam"></param>
    /// <param name="_uiCamera"></param>
    /// <param name="_mainCamera"></param>
    public void SetTarget(ColliderParam _colliderParam,Camera _uiCamera ,Camera _mainCamera)
    {
        colliderParam = _colliderParam;
        // UpdatePos writes this followPoint's localPosition, so the collider's anchor transform is
        // changed in place.
        target = colliderParam.followPoint;
        uiCamera = _uiCamera;
        mainCamera = _mainCamera;

        // Positioning at once avoids one frame at the old or default position before the next
        // Update.
        UpdatePos();
    }

    public void SetTarget(Transform _target, Camera _uiCamera, Camera _mainCamera)
    {
        target = _target;
        uiCamera = _uiCamera;
        mainCamera = _mainCamera;

        UpdatePos();
    }
    /// <summary>
    /// 设置该任务提示UI的显示和隐藏
    /// </summary>
    /// <param name="enable"></param>
    public void SetUIFollowActive(bool enable)
    {
        gameObject.SetActiveRecursively(enable);
    }
    /// <summary>
    /// 并更新该任务提示UI的位置
    /// </summary>
    void  UpdatePos()
    {
		// Any missing reference skips the update entirely, so the element stays where it was.
		if (target != null && uiCamera != null && mainCamera != null)
		{
            if (null != colliderParam)
            {
                // All seven listed scene in/out types follow the same rule; any other collider
                // type leaves the anchor where it is.
                switch (colliderParam.collideType)
                {
                    case ColliderType.SceneInOut_Bar:
                        {
                            // Queried every frame, so mounting or dismounting moves the anchor on
                            // the next Update.
                            if (GameCtrl.GetInstance().GetIsOnHorse())
                            {
                                // Local position is relative to the anchor's parent, so the height
                                // is in that parent's units and the x and z offsets are reset to
                                // 0.
                                target.localPosition = new Vector3(0, 2.3f, 0);
                            }
                            else
                            {
                                target.localPosition = new Vector3(0, 1.5f, 0);
                            }
                        }
                        break;
                    case ColliderType.SceneInOut_Cell:
                        {
                            if (GameCtrl.GetInstance().GetIsOnHorse())
                            {
                                target.localPosition = new Vector3(0, 2.3f, 0);
                            }
                            else
                            {
                                target.localPosition = new Vector3(0, 1.5f, 0);
                            }
                        }
                        break;
                    case ColliderType.SceneInOut_Canyon:
                        {
                            if (GameCtrl.GetInstance().GetIsOnHorse())
                            {
                                target.localPosition = new Vector3(0, 2.3f, 0);
                            }
                            else
                            {
                                target.localPosition = new Vector3(0, 1.5f, 0);
                            }
                        }
                        break;
                    case ColliderType.SceneInOut_Cemetery:
                        {
                            if (GameCtrl.GetInstance().GetIsOnHorse())
                            {
                                target.localPosition = new Vector3(0, 2.3f, 0);
                            }
                            else
                            {
                                target.localPosition = new Vector3(0, 1.5f, 0);
                            }
                        }
                        break;
                    case ColliderType.SceneInOut_Forest:
                        {
                            if (GameCtrl.GetInstance().GetIsOnHorse())
                            {
                                target.localPosition = new Vector3(0, 2.3f, 0);
                            }
                            else
                            {
                                target.localPosition = new Vector3(0, 1.5f, 0);
                            }
                        }
                        break;
                    case ColliderType.SceneInOut_Mine:
                        {
                            if (GameCtrl.GetInstance().GetIsOnHorse())
                            {
                                target.localPosition = new Vector3(0, 2.3f, 0);
                            }
                            else
                            {
                                target.localPosition = new Vector3(0, 1.5f, 0);
                            }
                        }
                        break;
                    case ColliderType.SceneInOut_NoviceVillage:
                        {
                            if (GameCtrl.GetInstance().GetIsOnHorse())
                            {
                                target.localPosition = new Vector3(0, 2.3f, 0);
                            }
                            else
                            {
                                target.localPosition = new Vector3(0, 1.5f, 0);
                            }
                        }
                        break;
                }
            }

			// The main camera gives a pixel position with its depth in z. Zeroing z discards that
			// depth before the UI camera converts the pixel back to its own world space.
			Vector3 targetPos = mainCamera.WorldToScreenPoint(target.position);
			targetPos.z = 0;
			gameObject.transform.position = uiCamera.ScreenToWorldPoint(targetPos);
		}
	}
}
