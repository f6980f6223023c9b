/*
 * Shows a centered text hint that fades in with a TweenAlpha, stays for a set real time, then
 * fades out and hides. PlayAppearAni sets the label, plays the tween forward and arms the
 * regulator. Update plays the tween in reverse when the time ends and disables the regulator so
 * this happens only once. InFinsihed hides the object only after PlayOutAnimation has cleared
 * enableFinishFunc.
 */
using UnityEngine;

public class UI_WordsHintAlpha : MonoBehaviour 
{
    public TweenAlpha tweenAlpha;
    public UILabel uiLabel;
    float ShowTime;

    FlexibleRealTimeRegulator realTimeRegulator = new FlexibleRealTimeRegulator();
    bool enableFinishFunc = true;

    //屏幕中间提示
    void Update()
    {
        if (realTimeRegulator.IsTimeEnd())
        {
            PlayOutAnimation();
            realTimeRegulator.DisableRegulator();
        }
    }

    public void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }

    public void PlayAppearAni(string str)
    {
        // Defaults the display time to 2.5 seconds.
        PlayAppearAni(str, 2.5f);
    }

    public void PlayAppearAni(float time)
    {
        // Re-shows the label's current text with a new display time.
        PlayAppearAni(uiLabel.text, time);
    }

    //当用PlayAppearAni显示后，会在相应显示时间后消失
    public void PlayAppearAni(string str, float _ShowTime)
    {
        gameObject.SetActiveRecursively(true);
        uiLabel.text = str;
        ShowTime = _ShowTime;
        PlayInAnimation();
        realTimeRegulator.ResetPeriodTime(ShowTime);
    }

    public void FinishDisappear()
    {
        gameObject.SetActiveRecursively(false);
    }

    public void PlayInAnimation()
    {
        enableFinishFunc = true;
        tweenAlpha.enabled = true;
        tweenAlpha.PlayForward();
        // Resetting after PlayForward restarts the fade from its start value even if a previous
        // fade was midway.
        tweenAlpha.ResetToBeginning();
    }

    public void InFinsihed()
    {
        if (enableFinishFunc)
        {

        }
        else
        {
            gameObject.SetActiveRecursively(false);
        }
    }

    public void PlayOutAnimation()
    {
        // Marks the next tween finish as the end of the fade-out, so InFinsihed hides the object.
        enableFinishFunc = false;

        tweenAlpha.enabled = true;
        tweenAlpha.PlayReverse();
    }
}
