/*
 * Panel with gold and gem counts, a blood bar and a back button, each group shown or hidden
 * separately by UICommonType. Show stores the caller's listener for that group and refreshes its
 * display, and Hide clears the listener. All four buttons feed one click handler that maps the
 * clicked object to a UICommonButtons value and calls the stored listener for its group. The gold
 * and gem add buttons therefore share one listener.
 */
using UnityEngine;

//公共界面: 金币钻石, 血量, 返回按钮
public class UI_Common_BackMoneyBlood : MonoBehaviour
{
	public delegate void ButtonClickLisener(UICommonButtons button);
	
	public UIButton buttonBack;
	public UIButton buttonGoldAdd;
	public UIButton buttonGemAdd;
	public UIButton buttonBloodAdd;
	public UILabel labelGold;
	public UILabel labelGem;
	public UILabel labelBlood;
	public UISprite spriteBlood;
	
	//各部分显示时传入的按钮响应
	ButtonClickLisener coinGemLisener;
	ButtonClickLisener bloodLisener;
	ButtonClickLisener backLisener;
	
	void Start()
	{
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonGoldAdd.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonGemAdd.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonBloodAdd.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show(UICommonType type, ButtonClickLisener lisener)
	{
		// The root is activated first so a group can appear after HideAll turned the whole panel
		// off; groups not named here keep whatever active state they had.
		gameObject.active = true;
		switch (type) {
		case UICommonType.Coin_Gem:
			coinGemLisener = lisener;
			SetCoinGemActive(true);
			UpdateMoney();
			break;
		case UICommonType.Blood:
			bloodLisener = lisener;
			SetBloodActive(true);
			UpdateBlood();
			break;
		case UICommonType.Back:
			backLisener = lisener;
			buttonBack.gameObject.SetActiveRecursively(true);
			break;
		}
	}
	
	public void Hide(UICommonType type)
	{
		switch (type) {
		case UICommonType.Coin_Gem:
			coinGemLisener = null;
			SetCoinGemActive(false);
			break;
		case UICommonType.Blood:
			bloodLisener = null;
			SetBloodActive(false);
			break;
		case UICommonType.Back:
			backLisener = null;
			buttonBack.gameObject.SetActiveRecursively(false);
			break;
		}
	}
	
	public void HideAll()
	{
		coinGemLisener = null;
		bloodLisener = null;
		backLisener = null;
		// Deactivates the root and all its children, so a later Show has to reactivate both the
		// root and its group.
		gameObject.SetActiveRecursively(false);
	}
	
	void SetCoinGemActive(bool active)
	{
		labelGold.gameObject.SetActiveRecursively(active);
		labelGem.gameObject.SetActiveRecursively(active);
		buttonGoldAdd.gameObject.SetActiveRecursively(active);
		buttonGemAdd.gameObject.SetActiveRecursively(active);
	}
	
	void SetBloodActive(bool active)
	{
		labelBlood.gameObject.SetActiveRecursively(active);
		spriteBlood.gameObject.SetActiveRecursively(active);
		buttonBloodAdd.gameObject.SetActiveRecursively(active);
	}
	
	//更新金币钻石
	public void UpdateMoney()
	{
		labelGold.text = GameDataSave.Gold.ToString();
		labelGem.text = GameDataSave.Gem.ToString();
	}
	
	//更新主角血量
	public void UpdateBlood()
	{
		MyPlayerRealtimeData playerData = MyPlayerLoader.GetMyPlayerRealtimeData();
		labelBlood.text = playerData.current_blood + "/" + playerData.max_blood;
		// Fill is current over max blood, so 30 of 120 gives 0.25; a max of zero or less gives an
		// empty bar instead of dividing by zero.
		spriteBlood.fillAmount = playerData.max_blood > 0 ? (float)playerData.current_blood / playerData.max_blood : 0;
	}
	
	public void EnableButtons()
	{
		buttonBack.isEnabled = true;
		buttonGoldAdd.isEnabled = true;
		buttonGemAdd.isEnabled = true;
		buttonBloodAdd.isEnabled = true;
	}
	
	public void DisableButtons()
	{
		buttonBack.isEnabled = false;
		buttonGoldAdd.isEnabled = false;
		buttonGemAdd.isEnabled = false;
		buttonBloodAdd.isEnabled = false;
	}
	
	/// <summary>
	/// A click is ignored when its group's listener has been cleared by Hide or HideAll, or was
	/// given as null.
	/// </summary>
	void ButtonOnClicked(GameObject button)
	{
		if (button == buttonBack.gameObject) {
			if (backLisener != null)
				backLisener(UICommonButtons.Back);
		}
		else if (button == buttonGoldAdd.gameObject) {
			if (coinGemLisener != null)
				coinGemLisener(UICommonButtons.GoldAdd);
		}
		else if (button == buttonGemAdd.gameObject) {
			if (coinGemLisener != null)
				coinGemLisener(UICommonButtons.GemAdd);
		}
		else if (button == buttonBloodAdd.gameObject) {
			if (bloodLisener != null)
				bloodLisener(UICommonButtons.BloodAdd);
		}
	}
}
