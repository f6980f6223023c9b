/*
 * Plays a group in/out animation for a UI object with its alpha, scale and position tweens, chosen
 * by UIAnimationType, and reports completion through optional listener delegates. Show stores the
 * type and listeners and plays the tweens forward; Hide plays them in reverse using the type from
 * the last Show. Completion does not come from the tweens. Each direction arms a real-time
 * regulator with the tween's duration, and Update calls OnFinishedIn or OnFinishedOut when that
 * timer ends. Starting one direction disables the other direction's timer, so hiding during a show
 * cancels the pending in-callback, and the reverse also holds.
 */
using UnityEngine;

/// <summary>
/// UI组动画管理脚本
/// </summary>
public class UI_AnimationCtrl : MonoBehaviour
{
    /// <summary>
    /// 标识组动画中的透明度动画
    /// </summary>
    public TweenAlpha tweenAlpha; 
    /// <summary>
    /// 标识组动画中的大小动画
    /// </summary>
    public TweenScale tweenScale;
    /// <summary>
    /// 标识组动画中的位移动画
    /// </summary>
    public TweenPosition TweenPosition;
    /// <summary>
    /// 定义当前组动画类型一共五种Null-无动画,Alpha-透明度变化动画,Scale-大小变化动画,Position-位移动画,Alpha_Scale-透明度和大小变化动画
    /// </summary>
    UIAnimationType animationType;
    /// <summary>
    /// 声明动画进入委托
    /// </summary>
    public delegate void AnimationInFinishListener(); 
   /// <summary> 
   /// 声明动画进出委托
   /// </summary>
    public delegate void AnimationOutFinishListener();
    /// <summary>
    /// 动画进入委托函数处理
    /// </summary>
    AnimationInFinishListener AnimationInListener; 
    /// <summary>
    /// 动画退出委托函数处理
    /// </summary>
    AnimationOutFinishListener AnimationOutListener;
    //进入动画时间管理
    FlexibleRealTimeRegulator realTimeRegulatorIn = new FlexibleRealTimeRegulator();
    //退出动画时间管理
    FlexibleRealTimeRegulator realTimeRegulatorOut = new FlexibleRealTimeRegulator();
    /// <summary>
    /// Decides whether OnFinishedOut deactivates the object. Hide always overwrites it, so the
    /// initial true only matters if OnFinishedOut is called before any Hide.
    /// </summary>
    bool HideSetFalse = true;
	
	// Update is called once per frame
	void Update()
	{
		// The timer is disabled before the callback, so it fires once and a listener that calls
		// Show again can re-arm it without being undone.
		if (realTimeRegulatorIn.IsTimeEnd())
		{
			realTimeRegulatorIn.DisableRegulator();
			OnFinishedIn();
		}
		if (realTimeRegulatorOut.IsTimeEnd())
		{
			realTimeRegulatorOut.DisableRegulator();
			OnFinishedOut();
		}
	}
    /// <summary>
    /// 显示组动画
    /// </summary>
    /// <param name="_animationType">动画类型</param>
    /// <param name="_AnimationInListener">进入结束委托</param>
    /// <param name="_AnimationOutListener">退出结束委托</param>
    public void Show(UIAnimationType _animationType, AnimationInFinishListener _AnimationInListener = null, AnimationOutFinishListener _AnimationOutListener = null)
	{
		// Listeners are replaced on every Show, so passing null drops any listener from an earlier
		// call.
		animationType = _animationType;
        AnimationInListener = _AnimationInListener;
		AnimationOutListener = _AnimationOutListener;

		PlayInAnimation();
	}
    /// <summary>
    /// 隐藏组动画
    /// </summary>
    /// <param name="SetActive">动画完成是否关闭此物体显示</param>
	public void Hide(bool SetActive = false)
	{
		// Passing true makes the object deactivate once the out-animation ends; the default false
		// keeps it active.
		HideSetFalse = SetActive;
		PlayOutAnimation();
	}
    /// <summary>
    /// 动画进入表现
    /// </summary>
    void PlayInAnimation()
    {
        switch (animationType)
        {
            case UIAnimationType.Null:
                {
					
					// With no animation, the in-listener runs synchronously before Show returns.
					OnFinishedIn();
                }
                break;
            case UIAnimationType.Alpha:
                {
                    //执行透明度动画
                    tweenAlpha.enabled = true;
                    tweenAlpha.PlayForward();
                    // Resetting after PlayForward restarts the tween from its start even if it was
                    // midway.
                    tweenAlpha.ResetToBeginning();
                    realTimeRegulatorIn.ResetPeriodTime(tweenAlpha.duration);
                }
                break;
            case UIAnimationType.Scale:
                {
                    //执行大小动画
                    tweenScale.enabled = true;
                    tweenScale.PlayForward();
                    tweenScale.ResetToBeginning();
                    realTimeRegulatorIn.ResetPeriodTime(tweenScale.duration);
                }
                break;
            case UIAnimationType.Position:
                {
                    //执行位置移动动画
                    TweenPosition.enabled = true;
                    TweenPosition.PlayForward();
                    TweenPosition.ResetToBeginning();
                    realTimeRegulatorIn.ResetPeriodTime(TweenPosition.duration);
                }
                break;
            case UIAnimationType.Alpha_Scale:
                {
                    tweenAlpha.enabled = true;
                    tweenAlpha.PlayForward();
                    tweenAlpha.ResetToBeginning();
                    //执行大小动画
                    tweenScale.enabled = true;
                    tweenScale.PlayForward();
                    tweenScale.ResetToBeginning();
                    // Completion timing follows tweenAlpha.duration only; the scale tween's own
                    // duration is not used here.
                    realTimeRegulatorIn.ResetPeriodTime(tweenAlpha.duration);
                }
                break;
        }//EndSwitch
        // Stops a pending out-timer from an earlier Hide, so it cannot fire or deactivate the
        // object after this show.
        realTimeRegulatorOut.DisableRegulator();
	}
    /// <summary>
    /// 动画进入结束
    /// </summary>
    public void OnFinishedIn()
    {
        if(AnimationInListener != null)
        {
            AnimationInListener();
        }
    }
    /// <summary>
    /// 动画退出的时候
    /// </summary>
    void PlayOutAnimation()
    {
        switch (animationType)
        {
            case UIAnimationType.Null:
                {
                    // With no animation, the out-listener and any deactivation happen before Hide
                    // returns.
                    OnFinishedOut();
                }
                break;
            case UIAnimationType.Alpha:
                {
                    //执行透明度动画
                    tweenAlpha.enabled = true;
                    // No reset here, so the reverse play starts from the tween's current state,
                    // which lets a hide interrupt a half-finished show smoothly.
                    tweenAlpha.PlayReverse();
                    realTimeRegulatorOut.ResetPeriodTime(tweenAlpha.duration);
                }
                break;
            case UIAnimationType.Scale:
                {
                    //执行大小动画
                    tweenScale.enabled = true;
                    tweenScale.PlayReverse();
                    realTimeRegulatorOut.ResetPeriodTime(tweenScale.duration);
                }
                break;
            case UIAnimationType.Position:
                {
                    //执行位置移动动画
                    TweenPosition.enabled = true;
                    TweenPosition.PlayReverse();
                    realTimeRegulatorOut.ResetPeriodTime(TweenPosition.duration);
                }
                break;
            case UIAnimationType.Alpha_Scale:
                {
                    tweenAlpha.enabled = true;
                    tweenAlpha.PlayReverse();
                    //执行大小动画
                    tweenScale.enabled = true;
                    tweenScale.PlayReverse();
                    realTimeRegulatorOut.ResetPeriodTime(tweenAlpha.duration);
                }
                break;
        }
        //关闭进入进入计时器
        realTimeRegulatorIn.DisableRegulator();
    }
    //动画退出结束
    public void OnFinishedOut()
    {
        // The listener runs before any deactivation, so it still sees the object active.
        if (AnimationOutListener != null)
        {
            AnimationOutListener();
        }
        if (HideSetFalse == true)
		{
			SetActive(false);            
		}
    }

    void SetActive(bool active)
    {
        // Deactivating also stops this component's Update, so no timers are checked until the
        // object is shown again.
        gameObject.SetActiveRecursively(active);
    }
}
