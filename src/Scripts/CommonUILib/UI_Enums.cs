//UI_Manage 的消息: 打开/关闭各界面
public enum UI_Manage_Message
{
	/// <summary>
	/// Show and Hide messages mostly come in pairs, but several screens have only a Show message
	/// here.
	/// </summary>
	UMM_MainMenu_Show,
	UMM_MainMenu_Hide,
	UMM_PlayingUI_Show,
	UMM_PlayingUI_Hide,
	UMM_Shop_Show,
	UMM_Shop_Hide,
	UMM_Store_Show,
	UMM_Store_Hide,
	UMM_SpecialOffer_Show,
	UMM_SpecialOffer_Hide,
	UMM_Pause_Show,
	UMM_Pause_Hide,
	UMM_Achievement_Show,
	UMM_Achievement_Hide,
	UMM_Character_Show,
	UMM_Character_Hide,
	UMM_MissionRelate_Show,
	UMM_ReplayMission_Show,
	UMM_ReplayMission_Hide,
	UMM_DiedRecover_Show,
	UMM_DiedRecover_Hide,
	UMM_Downloading_Show,
	UMM_Exit_Show,
	UMM_FreeReward_Show,
	UMM_Dart_Show,
	UMM_Dart_Hide,
	UMM_HorseRide_Show,
	UMM_QuickDraw_Show,
	UMM_QuickDraw_Hide,
	UMM_TwentyOne_Show,
	UMM_ShootPractice_Show,
	UMM_Map_Show,
	UMM_Map_Hide,
	UMM_VipWindow_Show,
	UMM_SevenDaily_Show,
	UMM_Setting_Show,
	UMM_Warnning_Show,
	UMM_Credits_Show,
}

//界面(呼叫来源)
public enum UIWindows
{
	MainMenu,
	PlayingUI,
	Pause,
	Achievement,
	Shop,
	UISetting,
	UIMap,
	UIDieRecover,
	MissionRelateUI,
	MissionRelateUI_MissionFailed,
	DartUI,
	HorseRideUI,
	QuickDrawUI,
	TwentyOneUI,
}

//公共界面部分
public enum UICommonType
{
	/// <summary>
	/// Each member is a case in UI_Common.Show and Hide; Coin_Gem, Blood and Back are also passed
	/// on to the money, blood and back panel.
	/// </summary>
	Loading,
	Coin_Gem,
	Blood,
	Back,
	MyJoystick,
	UICamerRotate,
	UIMiniMap,
}

//公共界面按钮
public enum UICommonButtons
{
	/// <summary>
	/// GoldAdd and GemAdd both go to the coin and gem listener, BloodAdd to the blood one and Back
	/// to the back one; MiniMapPack is never sent by that panel.
	/// </summary>
	GoldAdd,
	GemAdd,
	BloodAdd,
	Back,
	MiniMapPack,
}

//界面动画类型
public enum UIAnimationType
{
	Null,
	Alpha,
	Scale,
	Position,
	Alpha_Scale,
}

//确认框选择
public enum SelectedButton
{
	Yes,
	No,
}
