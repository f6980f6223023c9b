/*
 * Drives one row of the mission list. Show stores the mission ID and type, then calls UpdateState.
 * UpdateState first hides every state-dependent object and shows the progress and reward widgets
 * only for daily missions. For main and branch missions it then picks one of three states: in
 * progress, finished with replay, or tracked versus trackable. For daily missions it fills in the
 * title, the progress bar and the reward, and shows either the claim button or the finished
 * marker. Start routes all four buttons into ButtonOnClicked, and a successful claim redraws the
 * row through UpdateState.
 */
using UnityEngine;

/// <summary>
/// 任务列表中的一行: 主线/支线显示任务名和说明, 可追踪(寻路), 取消追踪, 重玩已完成的任务;
/// 每日任务显示进度和奖励, 完成后领取
/// </summary>
public class UI_ReplayMission_Item : MonoBehaviour
{
	public UILabel labelTitle;
	public UILabel labelDescribe;
	
	//主线/支线
	public UIButton buttonTrack;
	public UIButton buttonCancelTrack;
	public UIButton buttonReplay;
	public GameObject objectDoing;
	
	//每日任务
	public UISprite spriteProgress;
	public UILabel labelProgress;
	public UISprite spriteReward;
	public UILabel labelReward;
	public UIButton buttonClaim;
	
	public GameObject objectFinished;
	
	/// <summary>
	/// For main and branch missions this indexes the MissionString title and description arrays;
	/// for daily missions it is a DailyMissionLoader ID.
	/// </summary>
	private int missionID;
	private MissionUnlockType missionType;
	
	void Start()
	{
		UIEventListener.Get(buttonTrack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonCancelTrack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonReplay.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonClaim.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show(int ID, MissionUnlockType type)
	{
		missionID = ID;
		missionType = type;
		// The row is activated before UpdateState runs, because UpdateState then switches
		// individual children back off.
		gameObject.SetActiveRecursively(true);
		UpdateState();
	}
	
	public void UpdateState()
	{
		// Every state object is reset here, so a repeated call leaves only the ones chosen below
		// visible; the redraw after a claim relies on this.
		buttonTrack.gameObject.SetActiveRecursively(false);
		buttonCancelTrack.gameObject.SetActiveRecursively(false);
		buttonReplay.gameObject.SetActiveRecursively(false);
		buttonClaim.gameObject.SetActiveRecursively(false);
		objectDoing.SetActiveRecursively(false);
		objectFinished.SetActiveRecursively(false);
		bool isDaily = missionType == MissionUnlockType.Daily;
		spriteProgress.gameObject.SetActiveRecursively(isDaily);
		labelProgress.gameObject.SetActiveRecursively(isDaily);
		spriteReward.gameObject.SetActiveRecursively(isDaily);
		labelReward.gameObject.SetActiveRecursively(isDaily);
		
		switch (missionType)
		{
		case MissionUnlockType.Main:
			labelTitle.text = MissionString.MissionMainTitle[missionID];
			labelDescribe.text = MissionString.MissionMainDescribe[missionID];
			// The row counts as in progress only if the player has taken the current main mission
			// and its ID is this row's ID.
			UpdateStoryMission(GameDataSave.ReceivedCurMissionMain && GameDataSave.MissionMainID == missionID,
			                   MissionMainLoader.GetMissionMainRealData(missionID).hasFinished);
			break;
		case MissionUnlockType.Branch:
			labelTitle.text = MissionString.MissionBranchTitle[missionID];
			labelDescribe.text = MissionString.MissionBranchDescribe[missionID];
			UpdateStoryMission(GameDataSave.ReceivedCurMissionBranch && GameDataSave.MissionBranchID == missionID,
			                   MissionBranchLoader.IfMissionFinished(missionID));
			break;
		case MissionUnlockType.Daily:
			UpdateDailyMission();
			break;
		}
	}
	
	//主线/支线: 正在做 / 已完成可重玩 / 未开始可追踪
	void UpdateStoryMission(bool isDoing, bool hasFinished)
	{
		// The in-progress state takes precedence, so no button is shown on that row.
		if (isDoing)
		{
			objectDoing.SetActiveRecursively(true);
			return;
		}
		
		//正在做其它任务时不能重玩或追踪
		bool canStart = !MissionCtrl.IsInMission();
		
		// The finished state is checked before tracking, so a finished mission never offers
		// cancel-track, even while it is the navigation target.
		if (hasFinished)
		{
			objectFinished.SetActiveRecursively(true);
			buttonReplay.gameObject.SetActiveRecursively(canStart);
		}
		else if (IsTracking())
		{
			buttonCancelTrack.gameObject.SetActiveRecursively(true);
		}
		else
		{
			buttonTrack.gameObject.SetActiveRecursively(canStart);
		}
	}
	
	bool IsTracking()
	{
		// The type is compared as well as the ID, so a main mission and a branch mission that
		// share an ID are told apart.
		return MissionCtrl.ShouldNavMission && MissionCtrl.NavMissionType == missionType && MissionCtrl.NavMissionID == missionID;
	}
	
	void UpdateDailyMission()
	{
		DailyMissionOriData oriData = DailyMissionLoader.GetDailyMissionOriData(missionID);
		labelTitle.text = oriData.description;
		labelDescribe.text = string.Empty;
		
		// These defaults go into the loader's shared static fields. Whatever
		// IsDailyMissionFinished leaves there is read back below; with objectarg 5 and nothing
		// overwritten, the label reads "0/5".
		DailyMissionLoader.progress = 0f;
		DailyMissionLoader.labelProgress = "0/" + oriData.objectarg.ToString();
		bool finished = DailyMissionLoader.IsDailyMissionFinished(missionID);
		// A finished mission shows a full bar whatever progress value is stored.
		spriteProgress.fillAmount = finished ? 1f : DailyMissionLoader.progress;
		labelProgress.text = DailyMissionLoader.labelProgress;
		
		// The icon shows gems whenever reward_gem is positive and gold otherwise, but ClaimReward
		// pays both amounts if both are set.
		if (oriData.reward_gem > 0)
		{
			spriteReward.spriteName = MyString.CommonGemName;
			labelReward.text = oriData.reward_gem.ToString();
		}
		else
		{
			spriteReward.spriteName = MyString.CommonGoldName;
			labelReward.text = oriData.reward_gold.ToString();
		}
		
		// Once the reward is taken only the finished marker shows; a finished mission that is not
		// yet claimed shows Claim; otherwise neither appears.
		if (HasRewarded())
		{
			objectFinished.SetActiveRecursively(true);
		}
		else if (finished)
		{
			buttonClaim.gameObject.SetActiveRecursively(true);
		}
	}
	
	int GetDailyIndex()
	{
		// This is the position of the mission in today's curMissionID list, or -1 if it is not
		// there; the same index addresses hasReward.
		return DailyMissionLoader.GetDailyMissionRealtimeData().curMissionID.IndexOf(missionID);
	}
	
	bool HasRewarded()
	{
		int index = GetDailyIndex();
		// The index check comes first, so a mission that is not among today's dailies reads as not
		// rewarded instead of indexing hasReward with -1.
		return index >= 0 && DailyMissionLoader.GetDailyMissionRealtimeData().hasReward[index];
	}
	
	//领取每日任务奖励
	void ClaimReward()
	{
		int index = GetDailyIndex();
		// The checks are repeated here, so a second click or a click on an unfinished mission pays
		// nothing.
		if (index < 0 || HasRewarded() || !DailyMissionLoader.IsDailyMissionFinished(missionID))
			return;
		
		DailyMissionOriData oriData = DailyMissionLoader.GetDailyMissionOriData(missionID);
		if (oriData.reward_gold > 0)
		{
			GameDataSave.AddGold(oriData.reward_gold);
			GameDataSave.SaveGold(GameDataSave.Gold);
			AudioController.GetInstance().PlaySound(AudioName.get_golds);
		}
		if (oriData.reward_gem > 0)
		{
			GameDataSave.AddGem(oriData.reward_gem);
			GameDataSave.SaveGem(GameDataSave.Gem);
			AudioController.GetInstance().PlaySound(AudioName.get_diamonds);
		}
		
		// The reward is marked and saved only after the payout, so it is not granted again after a
		// reload.
		DailyMissionLoader.GetDailyMissionRealtimeData().hasReward[index] = true;
		DailyMissionLoader.SaveDailyMissionRealTimeData();
		
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
		// The redraw swaps the Claim button for the finished marker.
		UpdateState();
	}
	
	void ButtonOnClicked(GameObject button)
	{
		// All four buttons share this handler, which tells them apart by comparing the sender with
		// each button's GameObject.
		if (button == buttonTrack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			// The replay panel is hidden before tracking starts; replay does the same below.
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_ReplayMission_Hide, null);
			MissionCtrl.GetInstance().TrackMission(missionType, missionID);
		}
		else if (button == buttonCancelTrack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			MissionCtrl.GetInstance().TrackMissionCancel();
		}
		else if (button == buttonReplay.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_ReplayMission_Hide, null);
			MissionCtrl.GetInstance().ReplayMission(missionType, missionID);
		}
		else if (button == buttonClaim.gameObject)
		{
			ClaimReward();
		}
	}
}
