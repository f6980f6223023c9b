/*
 * Fills three labels with the current mission's description and special texts when shown, or
 * deactivates itself when no mission is active.
 */
using UnityEngine;


public class UI_Map_MissionDescribe : MonoBehaviour
{
	public	UILabel		lMissionDescribe;
	public	UILabel		lMissionSpecial1;
	public	UILabel		lMissionSpecial2;
	
	public	void	Show()
	{
		gameObject.SetActiveRecursively(true);
		
		UpdateState();
	}
	
	public bool IsShowing()
	{
		return gameObject.active;
	}
	
	void	UpdateState()
	{
		// Outside a mission the panel turns itself off, even though Show just activated it.
		if(!MissionCtrl.IsInMission())
		{
			gameObject.SetActiveRecursively(false);
			return;
		}
		
		// 获取主线和副线的Missionby.
		MissionUnlockType	missionType = MissionUnlockType.Main;
		int					missionID = 0;
		// The main mission is used when ReceivedCurMissionMain is set, and the branch mission
		// otherwise. missionID indexes the special-text arrays directly, so it must lie within
		// their bounds.
		if(GameDataSave.ReceivedCurMissionMain)
		{
			missionType = MissionUnlockType.Main;
			missionID = GameDataSave.MissionMainID;
		}
		else
		{
			missionType = MissionUnlockType.Branch;
			missionID = GameDataSave.MissionBranchID;
		}
		
		switch(missionType)
		{
		case MissionUnlockType.Main:
			lMissionDescribe.text 	= MissionString.GetLittleMissionMainDescribe(missionID, GameDataSave.MissionTypeCurrentIndex);
			lMissionSpecial1.text	= MissionString.SpecialMissionMainDescibe1[missionID];
			lMissionSpecial2.text	= MissionString.SpecialMissionMainDescibe2[missionID];
			break;
		case MissionUnlockType.Branch:			
			lMissionDescribe.text 	= MissionString.GetLittleMissionBranchDescribe(missionID, GameDataSave.MissionTypeCurrentIndex);
			lMissionSpecial1.text	= MissionString.SpecialMissionBranchDescibe1[missionID];
			lMissionSpecial2.text	= MissionString.SpecialMissionBranchDescibe2[missionID];
			break;
		}
	}
	
	/// <summary>
	/// withAnimation is not read, so hiding always deactivates the panel immediately.
	/// </summary>
	public	void	Hide(bool withAnimation)
	{
		gameObject.SetActiveRecursively(false);
	}
}
