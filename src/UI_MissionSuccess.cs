/*
 * Shows the mission-complete panel. Show picks the main or branch mission from GameDataSave,
 * UpdateMission works out the rewards and stars, grants them and displays them, and
 * CheckButtonShow picks which button group appears. While the panel is up the game time scale is 0
 * and an escape listener is pushed. Hide undoes both and starts the out animation, whose end
 * callback deactivates the object. The mission type and ID chosen in Show are kept in fields and
 * read by UpdateMission, CheckButtonShow and the click handler, so they must be set before those
 * run.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_MissionSuccess : MonoInstance<UI_MissionSuccess>,UIBase{
	//动画控制
	public UI_AnimationCtrl uiAnimationCtrl;
	//父UI对象
	private UI_MissionRelate uiMissionRelate;
	
	//按钮
	public UIButton buttonOK;
	public UIButton buttonReplay;
	
	public UILabel lMissionName;
	
	//奖励物品
	public List<UI_MissionRewardItem> rewardNormalItem = new List<UI_MissionRewardItem>();
	public List<UI_MissionRewardItem> rewardExtraItem = new List<UI_MissionRewardItem>();
	//特殊显示
	public UIButton buttonOK2;
	
	//延伸星
	public List<GameObject> stars = new List<GameObject>();
	
	//按钮父物体
	public GameObject objectOkReplay;
	public GameObject objectOk;
	//特殊任务UI
	public GameObject ExtraDescibe1;
	public GameObject ExtraDescibe2;
	public UISprite spriteExtra1;
	public UISprite spriteExtra2;
	public UILabel labelExtra1;
	public UILabel labelExtra2;
	//界面属性
	private MissionUnlockType missionType;
	/// <summary>
	/// Set on each Show and read later by the click handler for the tutorial check and the replay
	/// target.
	/// </summary>
	private int missionID;
	/// <summary>
	/// Set true in UpdateMission when the mission had already been finished before this win; the
	/// tutorial step in ButtonOnClicked requires it to be false.
	/// </summary>
	private bool isReplayMission;
	void Start () {
		// All three buttons share one handler, which tells them apart by comparing the clicked
		// GameObject.
		UIEventListener.Get(buttonOK.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonOK2.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonReplay.gameObject).onClick = ButtonOnClicked;
	}
	
	public  void Show(UI_MissionRelate uiParent){
		this.uiMissionRelate=uiParent;
		//激活
		gameObject.SetActiveRecursively(true);
		
		// Defaults to the main mission; when a branch mission has been received, the branch one is
		// shown instead.
		missionType=MissionUnlockType.Main;
		missionID=GameDataSave.MissionMainID;
		if (GameDataSave.ReceivedCurMissionBranch)
		{
			missionType=MissionUnlockType.Branch;
			missionID=GameDataSave.MissionBranchID;
		}
		
		// Must run after missionType and missionID are set, since it reads both.
		UpdateMission();
		EnableButtons();
		
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale,new UI_AnimationCtrl.AnimationInFinishListener(AnimationInFinished),new UI_AnimationCtrl.AnimationOutFinishListener(AnimationOutFinished));
		
		
		CheckButtonShow();
		
		MissionCtrl.GetInstance().MissionSuccessClear();
		// Freezes gameplay while the panel is up; Hide calls RecoverTimeScale to undo this.
		GameCtrl.SetTimeScale(0);
		//加入androidBack列表
		UI_Manage.GetInstance().PushInputEscapeLisener(new UI_Manage.InputEscapeLisener(KeyEscapeClicked));
		
		if (!AMenu.off_ctr) {
			AMenu.mInstance.showInterstitial(9,1);
		}
	}
	//检查按钮的显示
	private void CheckButtonShow()
	{
		// A mission counts as having a small game if any entry in its missionTypes list is
		// SmallGame, and the loop stops at the first match. Such missions show only the OK group,
		// and all others show the OK plus Replay group.
		bool hasSmallGame = false;
		switch (missionType) 
		{
			case MissionUnlockType.Main:
				MissionMainOriData mainData=MissionMainLoader.GetMissionOriData(missionID);
				for (int i = 0; i < mainData.missionTypes.Count; i++) 
				{
					if (mainData.missionTypes[i]==MissionType.SmallGame) 
					{
						hasSmallGame=true;
						break;
					}
				}
				break;
			case MissionUnlockType.Branch:
				MissionBranchOriData branchData=MissionBranchLoader.GetMissionBranchOriData(missionID);
				for (int i = 0; i < branchData.missionTypes.Count; i++) 
				{
					if (branchData.missionTypes[i]==MissionType.SmallGame) 
					{
						hasSmallGame=true;
						break;
					}
				}
				break;
		}
		//设置按钮
		if (hasSmallGame) 
		{
			objectOk.SetActiveRecursively(true);
			objectOkReplay.SetActiveRecursively(false);
		}
		else
		{
			objectOk.SetActiveRecursively(false);
			objectOkReplay.SetActiveRecursively(true);
		}
	}
	
	public void Hide(){
		// Buttons are disabled first so no second click can land during the out animation; the
		// object stays active until AnimationOutFinished.
		DisableButtons();
		
		GameCtrl.RecoverTimeScale();
		
		//从androidBack列表移除
		UI_Manage.GetInstance().PopInputEscapeLisener(new UI_Manage.InputEscapeLisener(KeyEscapeClicked));
		
		
		uiAnimationCtrl.Hide();
	}
	
	
	/// <summary>
	/// Runs when the in animation ends: resets the failed-mission counter held by UI_MissionFailed,
	/// then shows the small full-screen ad if AndroidUnityInteract allows it.
	/// </summary>
	public void AnimationInFinished(){
		//失败次数归零
		UI_MissionFailed.MissionFailedTimesForAds=0;
		//显示广告
		if (AndroidUnityInteract.CanShowFullScreen()) {
			AndroidUnityInteract.showFullScreenSmall();
		}
	}
	
	//动画播放完之后
	public void AnimationOutFinished(){
		//未激活
		gameObject.SetActiveRecursively(false);
	}
	
	//开启按钮
	public void EnableButtons()
	{
		buttonOK.isEnabled=true;
		buttonOK2.isEnabled=true;
		buttonReplay.isEnabled=true;
	}
	
	//关闭按钮
	public void DisableButtons()
	{
		buttonOK.isEnabled=false;
		buttonOK2.isEnabled=false;
		buttonReplay.isEnabled=false;
	}
	
	//Android返回键按下
	public void KeyEscapeClicked(){
		// On this panel the back key only closes a showing small full-screen ad; it never closes
		// the panel itself.
		if (AndroidUnityInteract.isFullScreenSmallShowing()) {
			AndroidUnityInteract.hideFullScreenSmall();
		}
	}
	
	//响应按钮点击
	void ButtonOnClicked(GameObject button){
		//进入下一个
		if (button==buttonOK.gameObject||button==buttonOK2.gameObject)
		{
			//第一次教学
			if (!GameDataSave.HasPlayedMissionScale) {
				//第一关
				if (!isReplayMission&&missionType==MissionUnlockType.Main&&missionID==0) {
					// The scale-button tutorial opens only on a first clear of main mission 0, but
					// the flag below is set on any OK click, so after that the tutorial can no
					// longer appear.
					UI_Manage.GetInstance().uiPlayingUICreator.OpenButtonMissionScale();
				}
				GameDataSave.HasPlayedMissionScale=true;
			}
			
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal,1f);
			// The next mission is initialised before Hide restores the time scale.
			MissionCtrl.GetInstance().InitNextMission();
			Hide();
		}
		//重玩
		else if (button=buttonReplay.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal,1f);
			
			// Replays using the type and ID captured in Show.
			MissionCtrl.GetInstance().ReplayMission(missionType, missionID);
			
			Hide();
		}
	}
	
	//更新任务
	void UpdateMission(){
		//播放声音
		AudioController.GetInstance().PlaySound(AudioName.win,1f);
		// Starts at one star and gains one for each special objective counted as finished; the
		// loop at the end hides stars from this index on.
		int achievementPoint=1;
		
		//任务名
		if (GameDataSave.ReceivedCurMissionMain) {
			lMissionName.text=MissionString.MissionMainTitle[missionID];
			
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.main_quest_win, missionID);
		}
		else{
			lMissionName.text=MissionString.MissionBranchTitle[missionID];
			
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.side_quest_win, missionID);
		}
		
		List<int> rewardIDs=new List<int>();
		List<int> rewardNums=new List<int>();
		List<int> rewardExtraIDs=new List<int>();
		List<int> rewardExtraNums=new List<int>();
		//根据主支线区分任务信息
		switch (missionType) 
		{
			case MissionUnlockType.Main:
				//得到任务数据
				MissionMainOriData missionOriData=MissionMainLoader.GetMissionOriData(missionID);
				//得到真数据
				MissionMainRealData missionRealData=MissionMainLoader.GetMissionMainRealData(missionID);
				
				//已经完成
				if (missionRealData.hasFinished) 
				{
					// Already finished: only the replay rewards apply. Slots with an ID of 0 or
					// less are skipped, so there are at most 2 normal rewards.
					isReplayMission=true;
					if (missionOriData.replay_ID1>0) {
						rewardIDs.Add(missionOriData.replay_ID1);
						rewardNums.Add(missionOriData.replay_num1);
					}
					if (missionOriData.replay_ID2>0) {
						rewardIDs.Add(missionOriData.replay_ID2);
						rewardNums.Add(missionOriData.replay_num2);
					}
				}
				//第一次完成
				else       
				{
					// First clear: up to 3 rewards, again skipping slots whose ID is not positive.
					if (missionOriData.reward_ID1>0) {
						rewardIDs.Add(missionOriData.reward_ID1);
						rewardNums.Add(missionOriData.reward_num1);
					}
					if (missionOriData.reward_ID2>0) {
						rewardIDs.Add(missionOriData.reward_ID2);
						rewardNums.Add(missionOriData.reward_num2);
					}
					if (missionOriData.reward_ID3>0) {
						rewardIDs.Add(missionOriData.reward_ID3);
						rewardNums.Add(missionOriData.reward_num3);
					}
				}
				
				//如果有特殊任务
				if (missionOriData.specialMission01!=MissionSpecialType.None) 
				{
					// A special objective is checked and rewarded only if the saved data does not
					// already mark it finished, so its extra reward is granted at most once. One
					// finished earlier still earns its star below, without a new reward.
					if (!missionRealData.hasFinishedSpecial1) 
					{
						if (MissionCtrl.GetInstance().CheckSpecialFinished(missionOriData.specialMission01, missionOriData.special_01_para)) 
						{
							rewardExtraIDs.Add(missionOriData.special_ID1);
							rewardExtraNums.Add(missionOriData.special_num1);
							missionRealData.hasFinishedSpecial1=true;
						}
						else
						{
							spriteExtra1.spriteName=MyString.SpecMisNoHaveUIname;
						}
							
					}
				}
				else
				{
					// With no special objective, its row is hidden and it is treated as finished,
					// so it still adds a star. For example, a mission with no specials at all ends
					// with achievementPoint 3.
					ExtraDescibe1.SetActiveRecursively(false);
					missionRealData.hasFinishedSpecial1=true;
				}
				if (missionRealData.hasFinishedSpecial1) 
				{
					achievementPoint++;
					spriteExtra1.spriteName=MyString.SpecMisFinishedUIname;
				}
				//如果有特殊任务
				if (missionOriData.specialMission02!=MissionSpecialType.None) 
				{
					if (!missionRealData.hasFinishedSpecial2) 
					{
						if (MissionCtrl.GetInstance().CheckSpecialFinished(missionOriData.specialMission02, missionOriData.special_02_para)) 
						{
							rewardExtraIDs.Add(missionOriData.special_ID2);
							rewardExtraNums.Add(missionOriData.special_num2);
							missionRealData.hasFinishedSpecial2=true;
						}
						else
						{
							spriteExtra2.spriteName=MyString.SpecMisNoHaveUIname;
						}
					}
				}
				else
				{
					ExtraDescibe2.SetActiveRecursively(false);
					missionRealData.hasFinishedSpecial2=true;
				}
				if (missionRealData.hasFinishedSpecial2) 
				{
					achievementPoint++;
					spriteExtra2.spriteName=MyString.SpecMisFinishedUIname;
				}
				
				// The description labels are filled even when their rows were hidden above.
				labelExtra1.text=MissionString.SpecialMissionMainDescibe1[missionID];
				labelExtra2.text=MissionString.SpecialMissionMainDescibe2[missionID];
				break;
				
				
			// Branch missions follow the same steps as the main case, using the branch loader data
			// and the branch description strings.
			case MissionUnlockType.Branch:
				//得到任务数据
				MissionBranchOriData missionOriBranchData=MissionBranchLoader.GetMissionBranchOriData(missionID);
				//得到真数据
				MissionBranchRealData missionRealBranchData=MissionBranchLoader.GetMissionBranchRealData(missionID);
				
				
				//已经完成
				if (missionRealBranchData.hasFinished) 
				{
					isReplayMission=true;
					if (missionOriBranchData.replay_ID1>0) {
						rewardIDs.Add(missionOriBranchData.replay_ID1);
						rewardNums.Add(missionOriBranchData.replay_num1);
					}
					if (missionOriBranchData.replay_ID2>0) {
						rewardIDs.Add(missionOriBranchData.replay_ID2);
						rewardNums.Add(missionOriBranchData.replay_num2);
					}
				}
				//第一次完成
				else       
				{
					if (missionOriBranchData.reward_ID1>0) {
						rewardIDs.Add(missionOriBranchData.reward_ID1);
						rewardNums.Add(missionOriBranchData.reward_num1);
					}
					if (missionOriBranchData.reward_ID2>0) {
						rewardIDs.Add(missionOriBranchData.reward_ID2);
						rewardNums.Add(missionOriBranchData.reward_num2);
					}
					if (missionOriBranchData.reward_ID3>0) {
						rewardIDs.Add(missionOriBranchData.reward_ID3);
						rewardNums.Add(missionOriBranchData.reward_num3);
					}
				}
				
				//如果有特殊任务
				if (missionOriBranchData.specialMission01!=MissionSpecialType.None) 
				{
					if (!missionRealBranchData.hasFinishedSpecial1) 
					{
						if (MissionCtrl.GetInstance().CheckSpecialFinished(missionOriBranchData.specialMission01, missionOriBranchData.special_01_para)) 
						{
							rewardExtraIDs.Add(missionOriBranchData.special_ID1);
							rewardExtraNums.Add(missionOriBranchData.special_num1);
							missionRealBranchData.hasFinishedSpecial1=true;
						}
						else
						{
							spriteExtra1.spriteName=MyString.SpecMisNoHaveUIname;
						}
					}
				}
				else
				{
					ExtraDescibe1.SetActiveRecursively(false);
					missionRealBranchData.hasFinishedSpecial1=true;
				}
				if (missionRealBranchData.hasFinishedSpecial1) 
				{
					achievementPoint++;
					spriteExtra1.spriteName=MyString.SpecMisFinishedUIname;
				}
				//如果有特殊任务
				if (missionOriBranchData.specialMission02!=MissionSpecialType.None) 
				{
					if (!missionRealBranchData.hasFinishedSpecial2) 
					{
						if (MissionCtrl.GetInstance().CheckSpecialFinished(missionOriBranchData.specialMission02, missionOriBranchData.special_02_para)) 
						{
							rewardExtraIDs.Add(missionOriBranchData.special_ID2);
							rewardExtraNums.Add(missionOriBranchData.special_num2);
							missionRealBranchData.hasFinishedSpecial2=true;
						}
						else
						{
							spriteExtra2.spriteName=MyString.SpecMisNoHaveUIname;
						}
					}
				}
				else
				{
					ExtraDescibe2.SetActiveRecursively(false);
					missionRealBranchData.hasFinishedSpecial2=true;
				}
				if (missionRealBranchData.hasFinishedSpecial2) 
				{
					achievementPoint++;
					spriteExtra2.spriteName=MyString.SpecMisFinishedUIname;
				}

				labelExtra1.text=MissionString.SpecialMissionBranchDescibe1[missionID];
				labelExtra2.text=MissionString.SpecialMissionBranchDescibe2[missionID];
				break;
		}
		
		
		for (int i = 0; i < rewardIDs.Count; i++) 
		{
			// Gold rewards get the player's GetMoreGold bonus added, truncated to an int. With a
			// rate of 0.25, 100 gold becomes 125, but 3 gold stays 3 because 0.75 truncates to 0.
			// The bonus is skipped when no GameCtrl instance exists or the rate is not above
			// float.Epsilon.
			DropGoodsType goodsType=GoodsLoader.GetGoodsOriData(rewardIDs[i]).dropGoodsType;
			if (goodsType==DropGoodsType.Gold) 
			{
				if (GameCtrl.GetInstance()!=null) {
					float goldRate= GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.GetMoreGold; 
					if (goldRate>float.Epsilon) {
						rewardNums[i]=rewardNums[i]+(int)(goldRate*rewardNums[i]);
					}
				}
			}
			
			// The displayed amount is the same amount granted, so the panel matches what the
			// player receives. rewardNormalItem must hold at least 3 entries.
			rewardNormalItem[i].Show(goodsType,rewardNums[i]);
			MissionCtrl.AddPlayerGoods(goodsType, rewardNums[i]);
		}
		// Hides the unused slots out of 3; for example, 2 rewards hides only slot 2.
		for (int i = rewardIDs.Count; i < 3; i++) 
		{
			rewardNormalItem[i].Hide();
		}
		
		for (int i = 0; i < rewardExtraIDs.Count; i++) 
		{
			
			// Extra rewards get the same gold bonus; there are at most 2, one per special
			// objective.
			DropGoodsType goodsType=GoodsLoader.GetGoodsOriData(rewardExtraIDs[i]).dropGoodsType;
			if (goodsType==DropGoodsType.Gold) 
			{
				if (GameCtrl.GetInstance()!=null) {
					float goldRate= GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.GetMoreGold; 
					if (goldRate>float.Epsilon) {
						rewardExtraNums[i]=rewardExtraNums[i]+(int)(goldRate*rewardExtraNums[i]);
					}
				}
			}
			
			rewardExtraItem[i].Show(goodsType, rewardExtraNums[i]);
			MissionCtrl.AddPlayerGoods(goodsType, rewardExtraNums[i]);
		}
		// Hides the unused extra slots out of 2; rewardExtraItem must hold at least 2 entries.
		for (int i = rewardExtraIDs.Count; i < 2; i++) 
		{
			rewardExtraItem[i].Hide();
		}
		
				
		// Stars from index achievementPoint onward are hidden. With 3 stars and achievementPoint
		// 2, only stars[2] is hidden. Stars are only turned off here, never back on.
		for (int i = achievementPoint; i < stars.Count; i++) 
		{
			stars[i].SetActiveRecursively(false);
		}
	}
}
