/*
 * Places an aim marker over the currently aimed enemy each frame by projecting its world position
 * through the game camera into the UI camera.
 */
using UnityEngine;

/// <summary>
/// 游戏界面中的瞄准标记: 跟随当前被瞄准的敌人在屏幕上的位置
/// </summary>
public class UI_PlayingUI_AimedTarget : MonoBehaviour
{
    //标记图片
    public UISprite spriteAimed;

    private Transform target;

    void LateUpdate()
    {
        UpdatePos();
    }

    public void Show()
    {
        gameObject.SetActiveRecursively(true);
        UpdatePos();
    }

    public void Hide()
    {
        // Clearing the target makes UpdatePos return at once, so the marker stops following.
        target = null;
        gameObject.SetActiveRecursively(false);
    }

    public void SetTarget(Transform _target)
    {
        target = _target;
        UpdatePos();
    }

    //把目标的世界位置换到UI摄像机下
    void UpdatePos()
    {
        if (target == null || GameCtrl.GetInstance() == null)
            return;

        Camera mainCamera = GameCtrl.GetInstance().cameraCtrl.MainCamera;
        Camera uiCamera = UI_Manage.GetInstance().uiCamera;
        if (mainCamera == null || uiCamera == null)
            return;

        Vector3 screenPos = mainCamera.WorldToScreenPoint(target.position);
        //目标在镜头后面时不显示
        spriteAimed.enabled = screenPos.z > 0;
        // z is cleared so that only the screen x and y are mapped into UI space.
        screenPos.z = 0;
        transform.position = uiCamera.ScreenToWorldPoint(screenPos);
    }
}
