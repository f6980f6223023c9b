/*
 * Drives the full-screen map window. Show pauses the game, remembers which window opened the map,
 * and opens the map and backpack panels. It also swaps the shared common UI to coins, blood and a
 * back button, then registers an escape-key listener. Hide reverses the time scale and the
 * listener and hides the sub-panels; AnimationOutFinished, passed to the animation controller in
 * Show, deactivates the window. Back, whether from the button or the escape key, sends a hide
 * message and then restores whichever window opened the map.
 */
using UnityEngine;

/// <summary>
/// 大地图界面(UMM_Map_Show): 全屏地图 + 任务说明 + 背包; 金币钻石, 血量, 返回按钮用公共界面
/// </summary>
public class UI_Map : MonoInstance<UI_Map>, UIBase
{
	public UI_AnimationCtrl uiAnimationCtrl;
	
	public UI_Map_MapCtrl uiMapCtrl;
	public UI_Map_BackPackCtrl uiBackPackCtrl;
	
	/// <summary>
	/// Defaults to PlayingUI, and Show overwrites it only when given a non-null parameter.
	/// </summary>
	private UIWindows whichCallMe = UIWindows.PlayingUI;
	/// <summary>
	/// The scale is reset to one only on the first Show; later opens keep whatever scale the window
	/// has.
	/// </summary>
	private bool hasSetScale = false;
	
	public void Show(object param)
	{
		// A time scale of 0 pauses the game while the map is open; Hide restores it through
		// GameCtrl.RecoverTimeScale.
		GameCtrl.SetTimeScale(0);
		
		if (!hasSetScale)
		{
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}
		
		gameObject.SetActiveRecursively(true);
		
		//从商店返回时不带参数, 仍回到原来的界面
		if (param != null)
		{
			whichCallMe = (UIWindows)param;
		}
		
		uiMapCtrl.Show();
		uiBackPackCtrl.Show(this);
		ShowUICommon();
		EnableButtons();
		
		// Each push must be matched by the pop in Hide, or escape keeps reaching this window after
		// it closes.
		UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
		uiAnimationCtrl.Show(UIAnimationType.Alpha, null, AnimationOutFinished);
	}
	
	public void Hide(object param)
	{
		DisableButtons();
		GameCtrl.RecoverTimeScale();
		// Removes the listener pushed in Show.
		UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
		
		uiBackPackCtrl.Hide();
		uiMapCtrl.Hide();
		uiAnimationCtrl.Hide(false);
	}
	
	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	//地图上不能移动和转镜头, 换成金币钻石, 血量和返回按钮
	public void ShowUICommon()
	{
		UI_Common uiCommon = UI_Manage.GetInstance().uiCommon;
		uiCommon.Hide(UICommonType.MyJoystick);
		uiCommon.Hide(UICommonType.UICamerRotate);
		uiCommon.Hide(UICommonType.UIMiniMap);
		uiCommon.Show(UICommonType.Coin_Gem, CommonButtonClicked);
		uiCommon.Show(UICommonType.Blood, CommonButtonClicked);
		uiCommon.Show(UICommonType.Back, CommonButtonClicked);
	}
	
	public void EnableButtons()
	{
		UI_Manage.GetInstance().uiCommon.EnableButtons();
		uiMapCtrl.EnableButtons();
		uiBackPackCtrl.EnableButtons();
	}
	
	public void DisableButtons()
	{
		uiMapCtrl.DisableButtons();
		uiBackPackCtrl.DisableButtons();
	}
	
	//拖动或按下地图时收起兽皮位置提示
	public void IsTouchingMap()
	{
		uiMapCtrl.HideAnimalSkinHints();
	}
	
	/// <summary>
	/// Tutorial gating: step one allows only the blood tab's use buttons, step two allows only the
	/// back button, and the last step re-enables everything.
	/// </summary>
	public void SetTutorialStep(UIMapTutorialStep tutorialStep)
	{
		switch (tutorialStep)
		{
		case UIMapTutorialStep.Step_ClickUseBlood:
			uiBackPackCtrl.SetEquipmentType(PackWindow.Blood);
			UI_Manage.GetInstance().uiCommon.DisableButtons();
			uiBackPackCtrl.EnableUseBloodButtons();
			break;
		case UIMapTutorialStep.Step_ClickBack:
			uiBackPackCtrl.DisableButtons();
			UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.buttonBack.isEnabled = true;
			break;
		case UIMapTutorialStep.Step_Recoiver:
			UI_Manage.GetInstance().uiCommon.EnableButtons();
			uiBackPackCtrl.EnableButtons();
			break;
		}
	}
	
	public void KeyEscapeClicked()
	{
		// Escape follows the back button's enabled flag, so a tutorial step that disables Back
		// also blocks escape.
		if (UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.buttonBack.isEnabled)
		{
			CommonButtonClicked(UICommonButtons.Back);
		}
	}
	
	public void CommonButtonClicked(UICommonButtons button)
	{
		switch (button)
		{
		case UICommonButtons.GemAdd:
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gem, UIWindows.UIMap));
			break;
		case UICommonButtons.GoldAdd:
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gold, UIWindows.UIMap));
			break;
		case UICommonButtons.BloodAdd:
			// On phones flagged as very bad, the shop is not opened and a not-supported hint is
			// shown instead; the map stays open.
			if (GameSystemSetting.IsVeryBadPhone())
			{
				UI_Manage.GetInstance().uiCommon.uiWordHints.PlayDisappearAni(MyString.NotSupport);
				return;
			}
			// The map is hidden before the shop opens, and the shop is told to return to UIMap.
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Hide, null);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Shop_Show, new ShopParam(ShopWindow.Supplies, UIWindows.UIMap));
			break;
		case UICommonButtons.Back:
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1f);
			UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Map_Hide, null);
			BackToCaller();
			break;
		}
	}
	
	//回到打开地图的界面
	void BackToCaller()
	{
		// PlayingUI is the only caller handled here; any other value returns without restoring a
		// window.
		switch (whichCallMe)
		{
		case UIWindows.PlayingUI:
			AudioController.GetInstance().ClearMusic(AudioName.music_main);
			AudioController.GetInstance().PlaySound(AudioName.env, 1f);
			UI_Manage.GetInstance().uiPlayingUICreator.ShowUICommon();
			UI_Manage.GetInstance().uiPlayingUICreator.ShowMiniMap();
			
			// During the tutorial, the first close either tells the game controller's state
			// machine that Back was clicked or restores the tutorial word list once the map part
			// is done.
			if (!GameDataSave.HasPlayedTutorial && GameCtrl.GetInstance() != null)
			{
				if (!GameDataSave.TutorialMapFinshed)
				{
					MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().gameCtrlEntity.ID(), FSMMessageType.ClickedMapBack);
				}
				else
				{
					UI_Manage.GetInstance().uiCommon.uiTutorial.RecoverWordsList();
				}
			}
			break;
		}
	}
}
