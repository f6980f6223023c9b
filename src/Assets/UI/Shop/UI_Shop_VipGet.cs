/*
 * Popup that shows and grants a VIP level's daily reward of two goods. Show activates the popup,
 * enables OK, runs UpdateState, pushes the escape listener and plays the open animation.
 * UpdateState loads the level's reward lists from VipDailyBonusLoader and sets each item's icon,
 * name and count. It then adds the items through MissionCtrl and records the reward day, so each
 * call grants the reward again. Finally it refreshes uiVipWindow.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Shop_VipGet : MonoBehaviour
{
	public UI_AnimationCtrl uiAnimationCtrl;
	
	public UI_VipWindow uiVipWindow;
	
	public UIButton btOK;
	
	public UILabel lItem1Name;
	
	public UISprite sItem1;
	
	public UILabel lItem1Num;
	
	public UILabel lItem2Name;
	
	public UISprite sItem2;
	
	public UILabel lItem2Num;
	
	void Start()
	{
		UIEventListener.Get(btOK.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show(int vipLevel)
	{
		gameObject.SetActiveRecursively(true);
		EnableButtons();
		UpdateState(vipLevel);
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
	}
	
	/// <summary>
	/// With enforce set, the popup deactivates directly. Otherwise the close animation runs and
	/// AnimationOutFinished deactivates it. The escape listener is removed in both cases.
	/// </summary>
	public void Hide(bool enforce)
	{
		if (enforce)
		{
			gameObject.SetActiveRecursively(false);
		}
		else
		{
			uiAnimationCtrl.Hide(false);
		}
		
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
	}
	
	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void EnableButtons()
	{
		btOK.isEnabled = true;
	}
	
	public void DisableButtons()
	{
		btOK.isEnabled = false;
	}
	
	public void KeyEscapeClicked()
	{

	}
	
	void ButtonOnClicked(GameObject button)
	{
		if (button == btOK.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			Hide(false);
		}
	}
	
	public void UpdateState(int vipLevel)
	{
		// GetLevelReward fills these parallel lists, so goodIDs[i] pairs with goodNums[i].
		List<int> goodIDs = new List<int>();
		List<int> goodNums = new List<int>();
		VipDailyBonusLoader.GetLevelReward(vipLevel, ref goodIDs, ref goodNums);
		// When the level has no rewards, both counts read x0 and the method returns. In that case
		// nothing is granted, the reward day is not recorded and the VIP window is not refreshed.
		if (goodIDs.Count <= 0)
		{
			lItem1Num.text = "x0";
			lItem2Num.text = "x0";
			return;
		}
		GoodsOriData goodsOri = GoodsLoader.GetGoodsOriData(goodIDs[0]);
		sItem1.spriteName = MyString.GetDropItemUIName(goodsOri.dropGoodsType);
		sItem1.MakePixelPerfect();
		
		// Counts are shown with an "x" prefix; for example, 3 displays as x3.
		lItem1Num.text = "x" + goodNums[0].ToString();
		lItem1Name.text = goodsOri.name;
		MissionCtrl.AddPlayerGoods(goodsOri.dropGoodsType, goodNums[0]);

		goodsOri = GoodsLoader.GetGoodsOriData(goodIDs[1]);
		sItem2.spriteName = MyString.GetDropItemUIName(goodsOri.dropGoodsType);
		sItem2.MakePixelPerfect();
		
		lItem2Num.text = "x" + goodNums[1].ToString();
		lItem2Name.text = goodsOri.name;
		MissionCtrl.AddPlayerGoods(goodsOri.dropGoodsType, goodNums[1]);
		
		// Stores the server-based day after both items have been granted, then refreshes the VIP
		// window so it reflects the new day.
		GameDataSave.VipRewardDay = MathfVec.GetServeDayTime();
		uiVipWindow.UpdateState();
	}
}
