/*
 * Holds the shared UI parts and routes Show and Hide by UICommonType to the matching part. The
 * money, blood and back types all go to one panel with the type passed on, while the minimap
 * receives the raw parameter. At Awake every part except the loading bar is hidden. Button
 * enabling covers only that panel and the minimap.
 */
using UnityEngine;

//各界面共用的部分: 加载条, 金币钻石血量返回, 摇杆, 镜头旋转, 小地图, 教程, 提示文字, 屏幕效果
public class UI_Common : MonoBehaviour
{
	public UI_Loading uiLoading;
	public UI_Common_BackMoneyBlood uiBackMoneyBlood;
	public UI_Joystick uiJoystick;
	public UI_ForCameraRotate uiForCameraRotate;
	public UI_MiniMapCtrl uiMiniMapCtrl;
	public UI_Tutorial uiTutorial;
	public UI_WordsHints uiWordHints;
	public UI_ScreenEffect uiScreenEffect;
	
	void Awake()
	{
		//游戏一启动就显示加载条, 其余部分等界面需要时再显示
		uiBackMoneyBlood.HideAll();
		uiJoystick.Hide();
		uiForCameraRotate.Hide();
		uiMiniMapCtrl.Hide();
		uiTutorial.Hide();
		uiWordHints.Hide();
		uiScreenEffect.gameObject.SetActiveRecursively(false);
		uiLoading.Show();
	}
	
	public void Show(UICommonType type, UI_Common_BackMoneyBlood.ButtonClickLisener lisener)
	{
		// The cast to object selects the general overload below instead of calling this one again.
		Show(type, (object)lisener);
	}
	
	public void Show(UICommonType type, object param = null)
	{
		switch (type) {
		case UICommonType.Loading:
			uiLoading.Show();
			break;
		case UICommonType.Coin_Gem:
		case UICommonType.Blood:
		case UICommonType.Back:
			// The as cast turns a param of any other type into a null listener, and that panel
			// then ignores clicks for the group.
			uiBackMoneyBlood.Show(type, param as UI_Common_BackMoneyBlood.ButtonClickLisener);
			break;
		case UICommonType.MyJoystick:
			uiJoystick.Show();
			break;
		case UICommonType.UICamerRotate:
			uiForCameraRotate.Show();
			break;
		case UICommonType.UIMiniMap:
			uiMiniMapCtrl.Show(param);
			break;
		}
	}
	
	public void Hide(UICommonType type)
	{
		switch (type) {
		case UICommonType.Loading:
			uiLoading.Hide();
			break;
		case UICommonType.Coin_Gem:
		case UICommonType.Blood:
		case UICommonType.Back:
			uiBackMoneyBlood.Hide(type);
			break;
		case UICommonType.MyJoystick:
			uiJoystick.Hide();
			break;
		case UICommonType.UICamerRotate:
			uiForCameraRotate.Hide();
			break;
		case UICommonType.UIMiniMap:
			uiMiniMapCtrl.Hide();
			break;
		}
	}
	
	public void EnableButtons()
	{
		uiBackMoneyBlood.EnableButtons();
		uiMiniMapCtrl.EnableButtons();
	}
	
	public void DisableButtons()
	{
		uiBackMoneyBlood.DisableButtons();
		uiMiniMapCtrl.DisableButtons();
	}
}
