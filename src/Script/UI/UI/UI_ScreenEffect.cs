/*
 * Plays one of six full-screen overlays: black, red, or blood on the left, right, top or bottom.
 * It activates the matching UI_AnimationCtrl and runs its Alpha in-animation. Each overlay's
 * in-finished callback deactivates that overlay as soon as the fade-in timer ends. Only an
 * in-listener is passed, so an overlay stays up for the length of its alpha tween and then
 * disappears without a reverse fade. The overlays are handled independently, so several can be
 * visible at the same time.
 */
using UnityEngine;
//屏幕效果管理
public class UI_ScreenEffect : MonoBehaviour
{
    public UI_AnimationCtrl redScreen;
    public UI_AnimationCtrl blackScreen;
    public UI_AnimationCtrl bloodLeftScreen;
    public UI_AnimationCtrl bloodRightScreen;
    public UI_AnimationCtrl bloodDownScreen;
    public UI_AnimationCtrl bloodTopScreen;
    /// <summary>
    /// 屏幕效果表现
    /// </summary>
    /// <param name="color">颜色状态(黑,红,左血迹,右血迹,上血迹,下血迹)</param>
    public void ShowScreenEffect(ScreenColorEffect color)
    {
        // The manager object itself must be active, or none of the child overlays can appear.
        gameObject.active = true;
        // An enum value with no case here leaves every overlay untouched.
        switch (color)
        {
            case ScreenColorEffect.Black:
                {
                    // The overlay is activated before Show, because UI_AnimationCtrl's Update only
                    // counts down its in-timer while the object is active.
                    blackScreen.gameObject.SetActiveRecursively(true);
                    blackScreen.Show(UIAnimationType.Alpha, BlackInFinished);
                }
                break;
            case ScreenColorEffect.Red:
                {
                    redScreen.gameObject.SetActiveRecursively(true);
                    redScreen.Show(UIAnimationType.Alpha, RedInFinished);
                }
                break;
            case ScreenColorEffect.BloodLeft:
                {
                    bloodLeftScreen.gameObject.SetActiveRecursively(true);
                    bloodLeftScreen.Show(UIAnimationType.Alpha, BloodLeftFinished);
                }
                break;
            case ScreenColorEffect.BloodRight:
                {
                    bloodRightScreen.gameObject.SetActiveRecursively(true);
                    bloodRightScreen.Show(UIAnimationType.Alpha, BloodRightFinished);
                }
                break;
            case ScreenColorEffect.BloodTop:
                {
                    bloodTopScreen.gameObject.SetActiveRecursively(true);
                    bloodTopScreen.Show(UIAnimationType.Alpha, BloodTopFinished);
                }
                break;
            case ScreenColorEffect.BloodDown:
                {
                    bloodDownScreen.gameObject.SetActiveRecursively(true);
                    bloodDownScreen.Show(UIAnimationType.Alpha, BloodDownFinished);
                }
                break;
        }
    }

    /// <summary>
    /// This is passed to UI_AnimationCtrl as the in-finish listener and runs once its real-time
    /// in-timer, set to tweenAlpha.duration, expires.
    /// </summary>
    public void BlackInFinished()
    {
        blackScreen.gameObject.SetActiveRecursively(false);
    }

    public void RedInFinished()
    {
        redScreen.gameObject.SetActiveRecursively(false);
    }

    public void BloodLeftFinished()
    {
        bloodLeftScreen.gameObject.SetActiveRecursively(false);
    }

    public void BloodRightFinished()
    {
        bloodRightScreen.gameObject.SetActiveRecursively(false);
    }

    public void BloodTopFinished()
    {
        bloodTopScreen.gameObject.SetActiveRecursively(false);
    }

    public void BloodDownFinished()
    {
        bloodDownScreen.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Deactivating recursively and then reactivating only the root leaves every overlay off while
    /// this manager stays active.
    /// </summary>
    void HideAll()
    {
        gameObject.SetActiveRecursively(false);
        gameObject.active = true;
    }
}
