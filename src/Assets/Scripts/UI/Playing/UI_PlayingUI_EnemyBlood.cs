/*
 * One enemy health bar. Each LateUpdate it repositions itself over the target neck plus an offset,
 * through the game and UI cameras, and it fills in proportion to current health.
 */
using UnityEngine;

/// <summary>
/// 敌人头顶的血条: 跟随敌人脖子的位置, 显示当前血量比例
/// </summary>
public class UI_PlayingUI_EnemyBlood : MonoBehaviour
{
    public UISprite spriteBlood;

    //血条在脖子上方的偏移(世界坐标)
    public Vector3 worldOffset = new Vector3(0f, 0.5f, 0f);

    private Transform target;

    void LateUpdate()
    {
        UpdatePos();
    }

    public void Show(Transform _target)
    {
        target = _target;
        gameObject.SetActiveRecursively(true);
        // A reused bar starts full and is not left at the last enemy's value.
        spriteBlood.fillAmount = 1f;
        UpdatePos();
    }

    public void SetBlood(float current, float max)
    {
        // For example 30 of 120 fills a quarter; a max of zero or less gives an empty bar rather
        // than dividing by zero.
        spriteBlood.fillAmount = max > 0 ? current / max : 0f;
    }

    public void Hide()
    {
        target = null;
        gameObject.SetActiveRecursively(false);
    }

    void UpdatePos()
    {
        if (target == null || GameCtrl.GetInstance() == null)
            return;

        Camera mainCamera = GameCtrl.GetInstance().cameraCtrl.MainCamera;
        Camera uiCamera = UI_Manage.GetInstance().uiCamera;
        Vector3 screenPos = mainCamera.WorldToScreenPoint(target.position + worldOffset);
        //敌人在镜头后面时不显示
        spriteBlood.enabled = screenPos.z > 0;
        screenPos.z = 0;
        transform.position = uiCamera.ScreenToWorldPoint(screenPos);
    }
}
