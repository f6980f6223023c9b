/*
 * Draws one row of the achievement list, bound to an achievement type by Show. UpdateState asks
 * AchievementLoader for that type's state and takes the ID, rewards and progress from the loader's
 * static fields. It then turns on only the parts for that state: the claim button and reward for
 * CanReward, the complete marker for Complete, and the reward plus progress bar for NotFinish.
 * Claiming pays out, marks the reward with AchievementLoader.SetReward and redraws the row in
 * place without re-sorting the list.
 */
using UnityEngine;

public class UI_Achievement_Item : MonoBehaviour
{
	//reference
	private UI_Achievement uiAchievement;   
    
	//local reference
	public UIButton buttonClaim;

	public UISprite spriteAchIcon;
	public UILabel lAchievementName;
	public UILabel lAchievementDescribe;

	public GameObject objectReward;
	public UISprite spriteReward;// gold or gem icon
	public UILabel lReward;

	/// <summary>
	/// Filled in UpdateState and sent with the claim analytics event.
	/// </summary>
	private int achievementID;
	//data
	private int achievementType;
	private AchievementState achievementState;
	
	private int rewardGold;
	private int rewardGem;

	public GameObject objectComplete;

	public GameObject objectProgress;
	public UISprite spriteProgress;
	public UILabel labelProgress;

	void Start()
	{
		UIEventListener.Get(buttonClaim.gameObject).onClick=ButtonOnClicked;
	}

	public void Show(UI_Achievement _uiAchievement,int _achievementType)
	{
		uiAchievement=_uiAchievement;
		achievementType=_achievementType;
		gameObject.SetActiveRecursively(true);
		UpdateState();
	}
	
	public void UpdateState()
	{
		// The static fields below are read right after this call for the same type, so this order
		// must be kept.
		AchievementState curAchievementState=AchievementLoader.GetAchievementState(achievementType);
		achievementID=AchievementLoader.ID;
		rewardGold=AchievementLoader.rewardGold;
		rewardGem=AchievementLoader.rewardGem;

		int curNum=AchievementLoader.curNum;
		int nextNum=AchievementLoader.desNum;

		lAchievementName.text = AchievementLoader.GetAchievementTitle(achievementType);
		lAchievementDescribe.text=AchievementLoader.GetAchievementDescribe(achievementType);
		spriteAchIcon.spriteName=MyString.AchievementIcon[achievementType];;

		// Every part is hidden first; a state outside the three cases leaves only the name,
		// description and icon visible.
		buttonClaim.gameObject.SetActiveRecursively(false);
		objectReward.SetActiveRecursively(false);
		objectProgress.SetActiveRecursively(false);
		objectComplete.SetActiveRecursively(false);

		switch(curAchievementState)
		{
		case AchievementState.CanReward:
			buttonClaim.gameObject.SetActiveRecursively(true);
			objectReward.SetActiveRecursively(true);
			// Gold is shown whenever it is positive; with rewardGold 0 and rewardGem 0 the gem
			// icon shows "0".
			if(rewardGold>0)
			{
				spriteReward.spriteName=MyString.CommonGoldName;
				lReward.text=rewardGold.ToString();
			}
			else
			{
				spriteReward.spriteName=MyString.CommonGemName;
				lReward.text=rewardGem.ToString();
			}
			break;
		case AchievementState.Complete:
			objectComplete.SetActiveRecursively(true);
			break;

		case AchievementState.NotFinish:
			objectReward.SetActiveRecursively(true);
			objectProgress.SetActiveRecursively(true);
			labelProgress.text=curNum.ToString()+"/"+nextNum.ToString();
			// With curNum 3 and desNum 10, the label reads "3/10" and the fill is 0.3.
			spriteProgress.fillAmount=(float)curNum/(float)nextNum;
			//reward
			if(rewardGold>0)
			{
				spriteReward.spriteName=MyString.CommonGoldName;
				lReward.text=rewardGold.ToString();
			}
			else
			{
				spriteReward.spriteName=MyString.CommonGemName;
				lReward.text=rewardGem.ToString();
			}
			break;
		}
	}
	
	private void ClaimReward()
	{
		// Both currencies are paid when both are positive, though the row displays only one of
		// them.
		if (rewardGem >0)
		{
			GameDataSave.AddGem(rewardGem);
			AudioController.GetInstance().PlaySound(AudioName.get_diamonds, 1);
		}
		if(rewardGold>0)
		{
			GameDataSave.AddGold(rewardGold);
			AudioController.GetInstance().PlaySound(AudioName.get_golds, 1);
		}
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		
		// SetReward comes before UpdateState so the row redraws in its post-claim state.
		AchievementLoader.SetReward(achievementType);
		UpdateState();

		AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.achieve_claim, achievementID);
	}
	
	public void EnableButtons()
	{
		buttonClaim.isEnabled = true;
	}
	
	public void DisableButtons()
	{
		buttonClaim.isEnabled = false;
	}
	
	//button clicked
	private void ButtonOnClicked(GameObject button)
	{
		if(button==buttonClaim.gameObject)
		{
			ClaimReward();
		}
	}
}
