/*
 * Runs the mission acceptance dialog. Show records which main or branch mission is offered, fills
 * in its text and reward slots, enables the buttons, plays an intro animation, pauses game time
 * and pushes an escape-key listener. Back or Escape closes the dialog, and Accept first passes the
 * stored mission type and ID to MissionCtrl. Hide undoes the pause and the listener push, and the
 * outro's completion callback deactivates the object, so each Show should be matched by one Hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_MissionAccept : MonoBehaviour 
{
	public UI_AnimationCtrl uiAnimationCtrl;
	
	private UI_MissionRelate uiMissionRelate;

	public UIButton	buttonBack;
	public UIButton	buttonAccept;
	
	public UILabel	lMissionTitle;
	public UILabel	lMissionName;
	public UILabel	lMissionDescribe;
	public UILabel	lMissionAccepted;
	
	public GameObject		ExtraDescibe1;
	public GameObject		ExtraDescibe2;
	
	public UILabel	labelExtra1;
	public UILabel	labelExtra2;
	
	private MissionUnlockType missionUnlockType;
	private int missionID;
	
	/// <summary>
	/// Needs at least three entries, since SetRewardItem touches slots 0 to 2.
	/// </summary>
	public List<UI_MissionRewardItem> rewardNormalItem = new List<UI_MissionRewardItem>();
	/// <summary>
	/// Needs at least two entries, for special slots 0 and 1.
	/// </summary>
	public List<UI_MissionRewardItem> rewardExtraItem = new List<UI_MissionRewardItem>();
	
	private bool buttonEnable = true;
	
	void Start () 
	{
		// Both buttons share one handler, which tells them apart by the sender.
		UIEventListener.Get(buttonBack.gameObject).onClick		= ButtonOnClicked;
		UIEventListener.Get(buttonAccept.gameObject).onClick	= ButtonOnClicked;
	}
	
	void Update () 
	{
		if(!buttonEnable)
			return;
	}
	
	public void Show(UI_MissionRelate uiParent, MissionUnlockType _missionType, int _missionID)
	{
		uiMissionRelate = uiParent;
		missionUnlockType = _missionType;
		missionID = _missionID;
		
		// Activates all children, which also re-enables the extra description rows that an earlier
		// SetRewardItem may have turned off.
		gameObject.SetActiveRecursively(true);
		UpdateMission();
		EnableButtons();
		// AnimationOutFinished runs when the hide animation completes and deactivates the dialog.
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
		
		// Pauses gameplay while the dialog is open; Hide restores it through RecoverTimeScale.
		GameCtrl.SetTimeScale(0.0f);
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);

		if (AMenu.off_ctr == false) AMenu.mInstance.showInterstitial (9, 0);
	}
	
	public void Hide()
	{
		// Buttons are disabled first so no further click reaches the handler while the outro
		// plays.
		DisableButtons();
		GameCtrl.RecoverTimeScale();
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		
		uiAnimationCtrl.Hide(false);
	}
	
	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// If neither a main nor a branch mission has been received, the offered mission is shown with
	/// an Accept button. Otherwise Accept is swapped for the accepted label and the text shows the
	/// mission already taken, while lMissionTitle keeps its last value.
	/// </summary>
	public void UpdateMission()
	{
		if(!GameDataSave.ReceivedCurMissionMain && !GameDataSave.ReceivedCurMissionBranch)
		{
			buttonAccept.gameObject.SetActiveRecursively(true);
			lMissionAccepted.gameObject.SetActiveRecursively(false);
			
			switch(missionUnlockType)
			{
			case MissionUnlockType.Main:
				lMissionTitle.text				= "主线任务";
			    lMissionName.text      			= MissionString.MissionMainTitle[missionID];
				lMissionDescribe.text  			= MissionString.MissionMainDescribe[missionID];
				
				break;
				
			case MissionUnlockType.Branch:
				lMissionTitle.text				= "支线任务";
				lMissionName.text      			= MissionString.MissionBranchTitle[missionID];
				lMissionDescribe.text  			= MissionString.MissionBranchDescribe[missionID];
				
				break;
			}
		}
		else
		{
			buttonAccept.gameObject.SetActiveRecursively(false);
			lMissionAccepted.gameObject.SetActiveRecursively(true);
			
			if(GameDataSave.ReceivedCurMissionMain)
			{
				// The range check against the loader's ID count means an out-of-range saved ID
				// leaves the previous text in place.
				if(GameDataSave.MissionMainID >= 0 && GameDataSave.MissionMainID < MissionMainLoader.GetMissionKindIDs().Count)
				{
					lMissionName.text      		= MissionString.MissionMainTitle[GameDataSave.MissionMainID];
					lMissionDescribe.text  		= MissionString.MissionMainDescribe[GameDataSave.MissionMainID];
				}
			}
			
			// If both flags are set, the branch text written here replaces the main text.
			if(GameDataSave.ReceivedCurMissionBranch)
			{
				if(GameDataSave.MissionBranchID >= 0 && GameDataSave.MissionBranchID < MissionBranchLoader.GetMissionBranchKindIDs().Count)
				{
					lMissionName.text      		= MissionString.MissionBranchTitle[GameDataSave.MissionBranchID];
					lMissionDescribe.text  		= MissionString.MissionBranchDescribe[GameDataSave.MissionBranchID];
				}
			}
		}
		
		SetRewardItem();
	}
	
	public void SetRewardItem()
	{
		// IDs and counts are kept in parallel lists, index for index, and then fill the fixed
		// slots below.
		List<int> rewardID 	= new List<int>();
		List<int>	rewardNum	= new List<int>();
		
		List<int> specialID	= new List<int>();
		List<int>	specialNum  = new List<int>();
		
		switch(missionUnlockType)
		{
		case MissionUnlockType.Main:
			
			MissionMainOriData oriData = MissionMainLoader.GetMissionOriData(missionID);
			MissionMainRealData realData = MissionMainLoader.GetMissionMainRealData(missionID);
			// A finished mission offers up to two replay rewards, otherwise up to three first-time
			// rewards; a negative ID marks an empty entry and is skipped.
			if(realData.hasFinished)
			{
				if(oriData.replay_ID1 >= 0)
				{
					rewardID.Add(oriData.replay_ID1);
					rewardNum.Add(oriData.replay_num1);
				}
				if(oriData.replay_ID2 >= 0)
				{
					rewardID.Add(oriData.replay_ID2);
					rewardNum.Add(oriData.replay_num2);
				}
			}
			else
			{
				if(oriData.reward_ID1 >= 0)
				{
					rewardID.Add(oriData.reward_ID1);
					rewardNum.Add(oriData.reward_num1);
				}
				if(oriData.reward_ID2 >= 0)
				{
					rewardID.Add(oriData.reward_ID2);
					rewardNum.Add(oriData.reward_num2);
				}
				if(oriData.reward_ID3 >= 0)
				{
					rewardID.Add(oriData.reward_ID3);
					rewardNum.Add(oriData.reward_num3);
				}
			}
			
			// A special reward is listed only when the special objective exists and is still
			// unfinished; otherwise its description row is hidden.
			if(oriData.specialMission01 != MissionSpecialType.None && !realData.hasFinishedSpecial1)
			{
				specialID.Add(oriData.special_ID1);
				specialNum.Add(oriData.special_num1);
				
				labelExtra1.text = MissionString.SpecialMissionMainDescibe1[missionID];
			}
			else
			{
				ExtraDescibe1.SetActiveRecursively(false);
			}
			
			if(oriData.specialMission02 != MissionSpecialType.None && !realData.hasFinishedSpecial2)
			{
				specialID.Add(oriData.special_ID2);
				specialNum.Add(oriData.special_num2);
				
				labelExtra2.text = MissionString.SpecialMissionMainDescibe2[missionID];
			}
			else
			{
				ExtraDescibe2.SetActiveRecursively(false);
			}
			
			break;
			
		case MissionUnlockType.Branch:
			
			MissionBranchOriData branchOriData = MissionBranchLoader.GetMissionBranchOriData(missionID);
			MissionBranchRealData branchRealData = MissionBranchLoader.GetMissionBranchRealData(missionID);
			
			if(branchRealData.hasFinished)
			{
				if(branchOriData.replay_ID1 >= 0)
				{
					rewardID.Add(branchOriData.replay_ID1);
					rewardNum.Add(branchOriData.replay_num1);
				}
				if(branchOriData.replay_ID2 >= 0)
				{
					rewardID.Add(branchOriData.replay_ID2);
					rewardNum.Add(branchOriData.replay_num2);
				}
			}
			else
			{
				if(branchOriData.reward_ID1 >= 0)
				{
					rewardID.Add(branchOriData.reward_ID1);
					rewardNum.Add(branchOriData.reward_num1);
				}
				if(branchOriData.reward_ID2 >= 0)
				{
					rewardID.Add(branchOriData.reward_ID2);
					rewardNum.Add(branchOriData.reward_num2);
				}
				if(branchOriData.reward_ID3 >= 0)
				{
					rewardID.Add(branchOriData.reward_ID3);
					rewardNum.Add(branchOriData.reward_num3);
				}
			}
			
			if(branchOriData.specialMission01 != MissionSpecialType.None && !branchRealData.hasFinishedSpecial1)
			{
				specialID.Add(branchOriData.special_ID1);
				specialNum.Add(branchOriData.special_num1);
				
				labelExtra1.text = MissionString.SpecialMissionBranchDescibe1[missionID];
			}
			else
			{
				ExtraDescibe1.SetActiveRecursively(false);
			}
			
			if(branchOriData.specialMission02 != MissionSpecialType.None && !branchRealData.hasFinishedSpecial2)
			{
				specialID.Add(branchOriData.special_ID2);
				specialNum.Add(branchOriData.special_num2);
				
				labelExtra2.text = MissionString.SpecialMissionBranchDescibe2[missionID];
			}
			else
			{
				ExtraDescibe2.SetActiveRecursively(false);
			}
			
			break;
		}
		
		// reward
		for(int i = 0; i < rewardID.Count; i++)
		{
			// Example: reward_ID1 = 5, reward_ID2 = -1, reward_ID3 = 7 give lists [5, 7], so slots
			// 0 and 1 show those goods and slot 2 is hidden by the next loop.
			rewardNormalItem[i].Show(GoodsLoader.GetGoodsOriData(rewardID[i]).dropGoodsType, rewardNum[i]);
		}
		// Hides the remaining slots up to the fixed count of three.
		for(int i = rewardID.Count; i < 3; i++)
		{
			rewardNormalItem[i].Hide();
		}
		
		// special
		for(int i = 0; i < specialID.Count; i++)
		{
			rewardExtraItem[i].Show(GoodsLoader.GetGoodsOriData(specialID[i]).dropGoodsType, specialNum[i]);
		}
		// Same for the two special slots.
		for(int i = specialID.Count; i < 2; i++)
		{
			rewardExtraItem[i].Hide();
		}
	}
	
	public void EnableButtons()
	{
		buttonEnable = true;
		buttonBack.enabled = true;
		buttonAccept.enabled = true;
	}
	
	public void DisableButtons()
	{
		buttonEnable = false;
		buttonBack.enabled = false;
		buttonAccept.enabled = false;
	}
	
	#region callback	
	public void KeyEscapeClicked()
	{
		// Escape acts like Back only while that button is shown and enabled.
		if(buttonBack.gameObject.active && buttonBack.isEnabled)
			ButtonOnClicked(buttonBack.gameObject);
	}
	
	private void ButtonOnClicked(GameObject button)
	{
		if(button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1f);
			Hide();
		}
		else if(button == buttonAccept.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1f);
			// The mission is accepted before Hide, using the type and ID stored by Show.
			MissionCtrl.GetInstance().AcceptMission(missionUnlockType, missionID);
			Hide();
		}
	}
	#endregion
}
