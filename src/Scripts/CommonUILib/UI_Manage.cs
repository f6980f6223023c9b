/*
 * Keeps one UI root alive across scene loads and routes window requests to per-window creators.
 * Awake enforces a single instance and prepares the hidden playing UI. HandleMessage maps each
 * show or hide message to the matching creator's Show or Hide and passes param through unchanged.
 * Update sends the Escape key only to the most recently pushed listener, so windows stacked on top
 * of each other each handle back in turn.
 */
using UnityEngine;
using System.Collections.Generic;

//界面管理: 挂在 Prefabs/UICtrl 上, 切换场景时保留(战斗场景不会再生成 UICtrl)
public class UI_Manage : MonoBehaviour
{
	/// <summary>
	/// Set in Awake by the first UICtrl and cleared in OnDestroy; GetInstance returns null before
	/// that Awake or after it is destroyed.
	/// </summary>
	private static UI_Manage instance;
	public static UI_Manage GetInstance()
	{
		return instance;
	}
	
	//Android 返回键响应
	public delegate void InputEscapeLisener();
	/// <summary>
	/// Used as a stack: the last element is the top window and the only one that receives Escape.
	/// </summary>
	List<InputEscapeLisener> inputEscapeLiseners = new List<InputEscapeLisener>();
	
	public Camera uiCamera;
	public UI_Common uiCommon;
	
	//界面生成器
	public UI_MainMenu_Creator uiMainMenuCreator;
	public UI_PlayingUI_Creator uiPlayingUICreator;
	public UI_Shop_Creator uiShopCreator;
	public UI_Store_Creator uiStoreCreator;
	public UI_SpecialOffer_Creator uiSpecialOfferCreator;
	public UI_Pause_Creator uiPauseCreator;
	public UI_Achievement_Creator uiAchievementCreator;
	public UI_Character_Creator uiCharacterCreator;
	public UI_MissionRelate_Creator uiMissionRelateCreator;
	public UI_ReplayMission_Creator uiReplayMissionCreator;
	public UI_DiedRecover_Creator uiDiedRecoverCreator;
	public UI_Downloading_Creator uiDownloadingCreator;
	public UI_Exit_Creator uiExitCreator;
	public UI_FreeReward_Creator uiFreeRewardCreator;
	public UI_Dart_Creator uiDartCreator;
	public UI_HorseRide_Creator uiHorseRideCreator;
	public UI_QuickDraw_Creator uiQuickDrawCreator;
	public UI_TwentyOne_Creator uiTwentyOneCreator;
	public UI_ShootPractice_Creator uiShootPracticeCreator;
	public UI_Map_Creator uiMapCreator;
	public UI_VipWindow_Creator uiVipWindowCreator;
	public UI_Setting_Creator uiSettingCreator;
	public UI_Credits_Creator uiCreditsCreator;
	public UI_SevenDaily_Creator uiSevenDailyCreator;
	public UI_Warnning_Creator uiWarnningCreator;
	
	//掉落物品提示
	public UI_PlayingUI_DropList ui_PlayingUIDropList;
	//敌人血条
	public UI_PlayingUI_Bloods uiPlayingUIBloods;
	
	void Awake()
	{
		//回到菜单场景时会再生成一个 UICtrl, 保留原来的
		if (instance != null && instance != this) {
			// The duplicate destroys itself and returns at once, so it never becomes the instance
			// or reinitializes the shared windows.
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		// The drop list starts hidden and the playing UI is prepared but hidden; both are shown
		// later by gameplay messages.
		ui_PlayingUIDropList.gameObject.SetActiveRecursively(false);
		//游戏界面在 UICtrl 里一开始就有(隐藏着): 教程在显示它之前就设置它的步骤
		uiPlayingUICreator.Init();
		MonoInstance<UI_PlayingUI>.instance.gameObject.SetActiveRecursively(false);
	}
	
	void OnDestroy()
	{
		// This check stops a destroyed duplicate from clearing the instance that survived.
		if (instance == this) {
			instance = null;
		}
	}
	
	void Update()
	{
		//返回键交给最上层的界面
		if (Input.GetKeyDown(KeyCode.Escape) && inputEscapeLiseners.Count > 0) {
			// The top listener is called but not removed, so each further press calls it again
			// until the window pops itself.
			inputEscapeLiseners[inputEscapeLiseners.Count - 1]();
		}
	}
	
	public void PushInputEscapeLisener(InputEscapeLisener lisener)
	{
		// Removing first turns a repeated push into a move to the top instead of a duplicate; for
		// example, pushing A onto [A, B] gives [B, A].
		inputEscapeLiseners.Remove(lisener);
		inputEscapeLiseners.Add(lisener);
	}
	
	public void PopInputEscapeLisener(InputEscapeLisener lisener)
	{
		// This removes the listener from any position, not just the top; a listener that is not in
		// the list leaves it unchanged.
		inputEscapeLiseners.Remove(lisener);
	}
	
	public void HandleMessage(UI_Manage_Message msg, object param = null)
	{
		// Several windows have only a Show case here, such as MissionRelate, Downloading, Exit and
		// Setting. A message with no case does nothing.
		switch (msg) {
		case UI_Manage_Message.UMM_MainMenu_Show:
			uiMainMenuCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_MainMenu_Hide:
			uiMainMenuCreator.Hide(param);
			break;
		case UI_Manage_Message.UMM_PlayingUI_Show:
			uiPlayingUICreator.Show(param);
			break;
		case UI_Manage_Message.UMM_PlayingUI_Hide:
			uiPlayingUICreator.Hide(param);
			break;
		case UI_Manage_Message.UMM_Shop_Show:
			uiShopCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_Shop_Hide:
			uiShopCreator.Hide(param);
			break;
		case UI_Manage_Message.UMM_Store_Show:
			uiStoreCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_Store_Hide:
			uiStoreCreator.Hide(param);
			break;
		case UI_Manage_Message.UMM_SpecialOffer_Show:
			uiSpecialOfferCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_SpecialOffer_Hide:
			uiSpecialOfferCreator.Hide(param);
			break;
		case UI_Manage_Message.UMM_Pause_Show:
			uiPauseCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_Pause_Hide:
			uiPauseCreator.Hide(param);
			break;
		case UI_Manage_Message.UMM_Achievement_Show:
			uiAchievementCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_Achievement_Hide:
			uiAchievementCreator.Hide(param);
			break;
		case UI_Manage_Message.UMM_Character_Show:
			uiCharacterCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_Character_Hide:
			uiCharacterCreator.Hide(param);
			break;
		case UI_Manage_Message.UMM_MissionRelate_Show:
			uiMissionRelateCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_ReplayMission_Show:
			uiReplayMissionCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_ReplayMission_Hide:
			uiReplayMissionCreator.Hide(param);
			break;
		case UI_Manage_Message.UMM_DiedRecover_Show:
			uiDiedRecoverCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_DiedRecover_Hide:
			uiDiedRecoverCreator.Hide(param);
			break;
		case UI_Manage_Message.UMM_Downloading_Show:
			uiDownloadingCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_Exit_Show:
			uiExitCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_FreeReward_Show:
			uiFreeRewardCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_Dart_Show:
			uiDartCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_Dart_Hide:
			uiDartCreator.Hide(param);
			break;
		case UI_Manage_Message.UMM_HorseRide_Show:
			uiHorseRideCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_Map_Show:
			uiMapCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_Map_Hide:
			uiMapCreator.Hide(param);
			break;
		case UI_Manage_Message.UMM_QuickDraw_Show:
			uiQuickDrawCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_QuickDraw_Hide:
			uiQuickDrawCreator.Hide(param);
			break;
		case UI_Manage_Message.UMM_TwentyOne_Show:
			uiTwentyOneCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_ShootPractice_Show:
			uiShootPracticeCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_VipWindow_Show:
			uiVipWindowCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_SevenDaily_Show:
			uiSevenDailyCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_Setting_Show:
			uiSettingCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_Credits_Show:
			uiCreditsCreator.Show(param);
			break;
		case UI_Manage_Message.UMM_Warnning_Show:
			uiWarnningCreator.Show(param);
			break;
		}
	}
}
