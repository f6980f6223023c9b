/*
 * Seven-day login reward window. GameDataSave.DailyBonusDays counts claims, and
 * DailuBonusRewardDay stores the server date of the last one; one claim is allowed per server
 * date, and the reward for today is the claim count modulo 7. Claiming grants both rewards of that
 * day, records the date, increments the count and redraws. The claim button and the click handler
 * both require ServeTimeReady.
 */
using UnityEngine;

//七日奖励: 每个服务器日领取一次, 七天的奖励依次循环
public class UI_SevenDaily : MonoInstance<UI_SevenDaily>, UIBase
{
	public UI_AnimationCtrl uiAnimationCtrl;
	
	public UILabel labelDays;
	public UIButton buttonClaim;
	public UIButton buttonClose;
	
	private bool hasSetScale = false;
	
	void Start () {
		UIEventListener.Get(buttonClaim.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonClose.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show( object param )
	{
		if(!hasSetScale) {
			// The scale is reset to one only on the first Show.
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		gameObject.SetActiveRecursively(true);
		GameDataSave.HasPlayedSevenDailyTutorial = true;
		EnableButtons();
		UpdateState();
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale,null,AnimationOutFinished);
	}
	
	public void Hide( object param )
	{
		DisableButtons();
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Hide();
	}
	
	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	bool ClaimedToday()
	{
		return GameDataSave.DailuBonusRewardDay == MathfVec.GetServeDayTime();
	}
	
	//今天对应的第几天(0~6), 今天已领取时是刚领取的那天
	int Today()
	{
		// After a claim the count has already grown, so adding 6 steps back by one. Example: with
		// 8 claims and none today it gives day 1, and after claiming, (9 + 6) % 7 is still 1.
		return (ClaimedToday() ? GameDataSave.DailyBonusDays + 6 : GameDataSave.DailyBonusDays) % 7;
	}
	
	public void UpdateState()
	{
		int today = Today();
		string text = string.Empty;
		for(int i = 0; i < 7; i++) {
			// Reads the first seven kind IDs in order, so the bonus table needs at least seven
			// rows.
			DailyBonusOriData ori = DailyBonusLoader.GetDailyBonusOriData(DailyBonusLoader.GetDailyBonusKindIDs()[i]);
			text += "第" + (i + 1) + "天: " + RewardName(ori.firstType, ori.first_id) + " x" + ori.first_num
				+ ", " + RewardName(ori.secondType, ori.second_id) + " x" + ori.second_num;
			if(i < today || (i == today && ClaimedToday()))
				text += " (已领取)";
			else if(i == today)
				text += " <今天>";
			if(i < 6)
				text += "\n";
		}
		labelDays.text = text;
	}
	
	string RewardName( BoxDropType type, int id )
	{
		switch(type) {
		case BoxDropType.Guns:		return GunLoader.GetGunOriData(id).name;
		case BoxDropType.Knifes:	return KnifeLoader.GetKnifeOriData(id).name;
		case BoxDropType.Clothes:	return ClothesLoader.GetClothesOriDataID(id).name;
		case BoxDropType.Horse:		return HorseLoader.GetHorseOriDataID(id).name;
		case BoxDropType.Goods:		return GoodsLoader.GetGoodsOriData(id).name;
		}
		// Unknown types give an empty name.
		return string.Empty;
	}
	
	void AddReward( BoxDropType type, int id, int num )
	{
		switch(type) {
		// Unique items only set their own flag and ignore num; only goods use the count.
		case BoxDropType.Guns:		GunLoader.GetGunRealtimeData(id).own = true; break;
		case BoxDropType.Knifes:	KnifeLoader.GetKnifeRealtimeData(id).own = true; break;
		case BoxDropType.Clothes:	ClothesLoader.GetClothesRealtimeData(id).own = true; break;
		case BoxDropType.Horse:		HorseLoader.GetHorseRealtimeData(id).own = true; break;
		case BoxDropType.Goods:		MissionCtrl.AddPlayerGoods(GoodsLoader.GetGoodsOriData(id).dropGoodsType, num); break;
		}
	}
	
	public void EnableButtons()
	{
		buttonClaim.isEnabled = MathfVec.ServeTimeReady() && !ClaimedToday();
		buttonClose.isEnabled = true;
	}
	
	public void DisableButtons()
	{
		buttonClaim.isEnabled = false;
		buttonClose.isEnabled = false;
	}
	
	public void KeyEscapeClicked()
	{
		// Escape only acts while the close button is active, and it goes through the same click
		// path to get the close sound and Hide.
		if(buttonClose.gameObject.active) {
			ButtonOnClicked(buttonClose.gameObject);
		}
	}
	
	void ButtonOnClicked( GameObject button )
	{
		if(button == buttonClose.gameObject) {
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close);
			Hide(null);
		}
		else if(button == buttonClaim.gameObject) {
			// The same guard as EnableButtons is repeated, so a click never claims when server
			// time is missing or today is already claimed.
			if(!MathfVec.ServeTimeReady() || ClaimedToday())
				return;
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			DailyBonusOriData ori = DailyBonusLoader.GetDailyBonusOriData(DailyBonusLoader.GetDailyBonusKindIDs()[Today()]);
			AddReward(ori.firstType, ori.first_id, ori.first_num);
			AddReward(ori.secondType, ori.second_id, ori.second_num);
			// Storing the date and growing the count together keeps Today() on the day just
			// claimed.
			GameDataSave.DailuBonusRewardDay = MathfVec.GetServeDayTime();
			GameDataSave.DailyBonusDays++;
			UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
			UI_Manage.GetInstance().uiMainMenuCreator.UpdateSevenBonusPoint();
			UpdateState();
			EnableButtons();
		}
	}
}
