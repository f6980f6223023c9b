/*
 * Shows a headshot effect for one second: Show activates it, restarts its fade and scale tweens
 * and starts a 1-second period. Update hides the effect once the period ends.
 */
using UnityEngine;

public class UI_PlayingUI_Headshoot : MonoBehaviour
{
    public TweenAlpha tweenAlpha;
    public TweenScale tweenScale;

    private FlexibleRealTimeRegulator m_TimeRegulator = new FlexibleRealTimeRegulator();

    #region InterMethod

    public void Show()
    {
        gameObject.SetActiveRecursively(true);
        m_TimeRegulator.ResetPeriodTime(1f);
        tweenAlpha.PlayForward();
        tweenAlpha.ResetToBeginning();
        tweenScale.PlayForward();
        tweenScale.ResetToBeginning();
    }

    public void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Update does not run while the object is deactivated, so the timer is checked only while the
    /// effect is visible.
    /// </summary>
    void Update()
    {
        if (m_TimeRegulator.IsTimeEnd() == true)
        {
            Hide();
        }
    }
    #endregion
}
