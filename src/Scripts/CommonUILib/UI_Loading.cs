/*
 * Drives the progress bar shown between scenes. Show resets it to zero, SetCurrentProgress sets a
 * target and a speed, and callers poll GetLoadingFinished. Update eases the shown value toward the
 * target on real time and writes it to the sprite fill and the percent label.
 */
using UnityEngine;

//加载条走向目标进度的速度
public enum LoadingVecolity
{
	quick,
}

//场景切换时的加载条
public class UI_Loading : MonoBehaviour
{
	public UISprite spriteProgress;
	public UILabel labelProgress;
	
	float curProgress;
	float targetProgress;
	float velocity;
	float lastRealTime;
	
	void Update()
	{
		//按真实时间走, 不受暂停影响
		float deltaTime = Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
		// MoveTowards never overshoots the target. At the quick speed of 2.0, a 0.1 s frame moves
		// the bar by 0.2, so going from empty to full takes half a second.
		curProgress = Mathf.MoveTowards(curProgress, targetProgress, velocity * deltaTime);
		UpdateProgress();
	}
	
	public void Show()
	{
		gameObject.SetActiveRecursively(true);
		curProgress = 0;
		targetProgress = 0;
		velocity = 0;
		// Without this reset, a speed set soon after Show would be applied to all the time spent
		// hidden, and the bar would jump ahead.
		lastRealTime = Time.realtimeSinceStartup;
		UpdateProgress();
	}
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	//进度条以 vecolity 的速度走到 progress(0~1)
	public void SetCurrentProgress(LoadingVecolity vecolity, float progress)
	{
		// Out-of-range targets are clamped, so 1.3 becomes 1 and -0.2 becomes 0.
		targetProgress = Mathf.Clamp01(progress);
		switch (vecolity) {
		case LoadingVecolity.quick:
			velocity = 2.0f;
			break;
		}
	}
	
	//加载条走满(没有显示加载条时不用等)
	public bool GetLoadingFinished()
	{
		// This checks the shown value, not the target, so a target of 1 still waits for the bar to
		// visibly fill.
		return !gameObject.active || curProgress >= 1.0f;
	}
	
	void UpdateProgress()
	{
		spriteProgress.fillAmount = curProgress;
		labelProgress.text = Mathf.RoundToInt(curProgress * 100) + "%";
	}
}
