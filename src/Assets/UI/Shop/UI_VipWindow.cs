/*
 * Shows the VIP panel. Show freezes time, records today's local date as the last auto-show day,
 * fills level, points, progress and perk texts from VipDailyBonusLoader, and registers Esc before
 * the show animation. The Get button appears only when CanGetReward allows it. Pressing it needs
 * server time: without it, a new server-time request and a network hint follow; with it, uiVipGet
 * opens with the current level. Hide disables buttons, restores the saved time scale, removes the
 * Esc listener and plays the hide animation.
 */
using UnityEngine;

/// <summary>
/// VIP界面(UMM_VipWindow_Show): 当前VIP等级, 到下一级的积分进度, 本级和下一级的特权;
/// 2级以上每天可领一次供给品(UI_Shop_VipGet 发放并记下领取日)
/// </summary>
public class UI_VipWindow : MonoInstance<UI_VipWindow>, UIBase
{
	public UI_AnimationCtrl uiAnimationCtrl;
	public UI_Shop_VipGet uiVipGet;
	
	public UIButton buttonBack;
	public UIButton buttonGet;
	
	public UILabel labelLevel;
	public UILabel labelPoints;
	public UISprite spriteProgress;
	public UILabel labelCurDescribe;
	public UILabel labelNextDescribe;
	
	private bool hasSetScale = false;
	
	void Start()
	{
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonGet.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show(object param)
	{
		GameCtrl.SetTimeScale(0);
		
		if (!hasSetScale)
		{
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		
		gameObject.SetActiveRecursively(true);
		uiVipGet.uiVipWindow = this;
		uiVipGet.Hide(true);
		
		//每天自动弹出一次
		GameDataSave.LastShowVipDayTime = MathfVec.GetNativeDayTime();
		
		UpdateState();
		EnableButtons();
		
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
	}
	
	public void Hide(object param)
	{
		DisableButtons();
		GameCtrl.RecoverTimeScale();
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Hide(false);
	}
	
	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void UpdateState()
	{
		int vipLevel = VipDailyBonusLoader.GetVipLevel();
		int points = VipDailyBonusLoader.GetVipPoints();
		
		labelLevel.text = "VIP " + vipLevel.ToString();
		labelCurDescribe.text = VipDailyBonusLoader.GetCurLevelDescribe(vipLevel);
		
		if (VipDailyBonusLoader.IsCurLevelIsMaxLevel(vipLevel))
		{
			labelPoints.text = points.ToString();
			spriteProgress.fillAmount = 1f;
			labelNextDescribe.text = string.Empty;
		}
		else
		{
			int curNeed = VipDailyBonusLoader.GetCurLevelNeedPoints(vipLevel);
			int nextNeed = VipDailyBonusLoader.GetCurLevelNeedPoints(vipLevel + 1);
			labelPoints.text = points.ToString() + "/" + nextNeed.ToString();
			// Progress is measured within the current level; e.g. curNeed 100, nextNeed 300 and
			// 200 points give (200 - 100) / (300 - 100) = 0.5.
			spriteProgress.fillAmount = (float)(points - curNeed) / (nextNeed - curNeed);
			labelNextDescribe.text = VipDailyBonusLoader.GetCurLevelDescribe(vipLevel + 1);
		}
		
		buttonGet.gameObject.SetActiveRecursively(CanGetReward(vipLevel));
	}
	
	//2级以上, 今天(服务器日期)还没领
	bool CanGetReward(int vipLevel)
	{
		// Without server time the button is still shown; the date check then happens on click
		// instead.
		return VipDailyBonusLoader.HaveReward(vipLevel)
			&& (!MathfVec.ServeTimeReady() || GameDataSave.VipRewardDay != MathfVec.GetServeDayTime());
	}
	
	public void EnableButtons()
	{
		buttonBack.isEnabled = true;
		buttonGet.isEnabled = true;
	}
	
	public void DisableButtons()
	{
		buttonBack.isEnabled = false;
		buttonGet.isEnabled = false;
	}
	
	public void KeyEscapeClicked()
	{
		// Esc acts only while Back is visible and enabled, so it is ignored once Hide has disabled
		// the buttons.
		if (buttonBack.gameObject.active && buttonBack.isEnabled)
		{
			ButtonOnClicked(buttonBack.gameObject);
		}
	}
	
	void ButtonOnClicked(GameObject button)
	{
		if (button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			Hide(null);
		}
		else if (button == buttonGet.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			//领取以服务器日期为准
			if (!MathfVec.ServeTimeReady())
			{
				AndroidUnityInteract.ResetServeTime();
				UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NeedNetwork, 2.5f);
				return;
			}
			uiVipGet.Show(VipDailyBonusLoader.GetVipLevel());
		}
	}
}
