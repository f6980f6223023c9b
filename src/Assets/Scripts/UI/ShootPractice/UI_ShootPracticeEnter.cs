using UnityEngine;

//射击练习: 下注进入
public class UI_ShootPracticeEnter : MonoBehaviour
{
	public UI_AnimationCtrl uiAnimationCtrl;
	private UI_ShootPractice uiShootPractice;

	public UIButton buttonBack;
	public UIButton buttonAccept;
	public UIButton buttonSub;
	public UIButton buttonAdd;
	public UILabel lBetNum;
	public UISprite sBetType;

	public PriceType priceType = PriceType.Gold;
	public int initBet = 100;
	public int minBet = 50;
	public int maxBet = 500;
	public int addNum = 50;
	private int curBet = 100;

	void Start()
	{
		UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonAccept.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonSub.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonAdd.gameObject).onClick = ButtonOnClicked;
	}

	public void Show(UI_ShootPractice _uiSp)
	{
		GameCtrl.SetTimeScale(0);
		uiShootPractice = _uiSp;
		gameObject.SetActiveRecursively(true);

		curBet = initBet;
		UpdateBet();

		EnableButtons();
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
	}

	public void Hide(bool enforce)
	{
		if (enforce)
			AnimationOutFinished();
		else
			uiAnimationCtrl.Hide(false);
	}

	public void AnimationOutFinished()
	{
		gameObject.SetActiveRecursively(false);
	}

	public void EnableButtons()
	{
		buttonBack.isEnabled = true;
		buttonAccept.isEnabled = true;
		buttonSub.isEnabled = true;
		buttonAdd.isEnabled = true;
	}

	public void DisableButtons()
	{
		buttonBack.isEnabled = false;
		buttonAccept.isEnabled = false;
		buttonSub.isEnabled = false;
		buttonAdd.isEnabled = false;
	}

	public void KeyEscapeClicked()
	{
		if (buttonBack.gameObject.active)
		{
			ButtonOnClicked(buttonBack.gameObject);
		}
	}

	void ButtonOnClicked(GameObject button)
	{
		if (button == buttonBack.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1);
			UI_Manage.GetInstance().uiShootPracticeCreator.Hide(null);
			UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Coin_Gem);
			switch (uiShootPractice.uiPara.whichCallMe)
			{
			case UIWindows.PlayingUI:
				UI_Manage.GetInstance().uiPlayingUICreator.ShowUICommon();
				UI_Manage.GetInstance().uiPlayingUICreator.EnableButtons();
				break;
			}
			GameCtrl.GetInstance().SpGameOverLeave();
		}
		else if (button == buttonAccept.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			AcceptShootGame();
		}
		else if (button == buttonAdd.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			curBet = Mathf.Clamp(curBet + addNum, minBet, maxBet);
			UpdateBet();
		}
		else if (button == buttonSub.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			curBet = Mathf.Clamp(curBet - addNum, minBet, maxBet);
			UpdateBet();
		}
	}

	public void UpdateBet()
	{
		sBetType.spriteName = priceType == PriceType.Gem ? MyString.CommonGemName : MyString.CommonGoldName;
		lBetNum.text = curBet.ToString();
	}

	private void AcceptShootGame()
	{
		switch (priceType)
		{
		case PriceType.Gem:
			if (GameDataSave.Gem < curBet)
			{
				uiShootPractice.CommonButtonClicked(UICommonButtons.GemAdd);
				return;
			}
			GameDataSave.AddGem(-curBet);
			break;
		case PriceType.Gold:
			if (GameDataSave.Gold < curBet)
			{
				uiShootPractice.CommonButtonClicked(UICommonButtons.GoldAdd);
				return;
			}
			GameDataSave.AddGold(-curBet);
			break;
		}
		AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.shoot_game_play, 1);
		uiShootPractice.DisableButtons();
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		GameCtrl.GetInstance().AcceptShootGame();
	}

	public int GetBetNumber()
	{
		return curBet;
	}

	public PriceType GetBetType()
	{
		return priceType;
	}
}
