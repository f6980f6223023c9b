/*
 * Shows a centered text hint that animates in with a TweenTransform, stays for a set real time,
 * then animates back and hides. PlayDisappearAni sets the label, plays the tween forward and arms
 * the regulator. Update reverses the tween when the time ends and disables the regulator so this
 * happens only once. InFinsihed hides the object only after PlayOutAnimation has cleared
 * enableFinishFunc. One overload delays the whole sequence.
 */
using System.Collections;
using UnityEngine;

public class UI_WordsHints : MonoBehaviour 
{
    public TweenTransform tweenTransform;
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

    public void PlayDisappearAni(string str)
    {
        // Defaults the display time to 2.5 seconds.
        PlayDisappearAni(str, 2.5f);
    }

    public void PlayDisappearAni(string str, float _ShowTime)
    {
        gameObject.SetActiveRecursively(true);
        uiLabel.text = str;
        ShowTime = _ShowTime;
        PlayInAnimation();
        realTimeRegulator.ResetPeriodTime(ShowTime);
    }

    /// <summary>
    /// As an iterator this must be run through StartCoroutine; calling it directly does nothing.
    /// WaitForSeconds uses scaled game time, unlike the real-time display timer.
    /// </summary>
    public IEnumerator PlayDisappearAni(string str, float _ShowTime,float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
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
        tweenTransform.enabled = true;
        tweenTransform.PlayForward();
        // Resetting after PlayForward restarts the move from its start even if a previous one was
        // midway.
        tweenTransform.ResetToBeginning();
    }

    public void InFinsihed()
    {
        if (enableFinishFunc)
        {

        }
        else
        {
            Hide();
        }
    }

    public void PlayOutAnimation()
    {
        // Marks the next tween finish as the end of the reverse move, so InFinsihed calls Hide.
        enableFinishFunc = false;

        tweenTransform.enabled = true;
        tweenTransform.PlayReverse();
    }
}
