/*
 * The dart mini-game's entry panel: the player picks a bet and one- or two-player mode, and the
 * bet is charged before the game starts. UI_Dart calls Show, which keeps a reference back to
 * UI_Dart, resets the bet to initBet and plays the in-animation. AnimationOutFinished deactivates
 * the panel once a later Hide animation ends. Every button routes through ButtonOnClicked, which
 * compares the sender with each button in turn. The chosen bet, player count and currency stay in
 * fields that UI_Dart reads back through the getters.
 */
using UnityEngine;

public class UI_DartEnter : MonoBehaviour
{
	public UI_AnimationCtrl	uiAnimationCtrl;
	private UI_Dart			uiDart;
	
	public UIButton			buttonBack;
	public UIButton	buttonOnePlayer;				// button to start the game with 1 player
	public UIButton	buttonTwoPlayer;				// button to start the game with 2 player
							
	public UIButton buttonSub;
	public UIButton buttonAdd;
	public UILabel lBetNum;
	public UISprite sBetType;
	
	public PriceType priceType=PriceType.Gold;
	public UILabel lShootGameDescribe;

	public int initBet=100;
	public int minBet=50;
	public int maxBet = 500;
	public int addNum = 50;
	/// <summary>
	/// Show overwrites this with initBet. After that, only the add and sub buttons change it, and
	/// both clamp it to minBet..maxBet.
	/// </summary>
	private int curBet = 100;
	private int curPlayersNum = 1;				// number of players: 1 player-1, 2 players-2 ...
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get(buttonBack.gameObject).onClick=ButtonOnClicked;
		UIEventListener.Get(buttonOnePlayer.gameObject).onClick=ButtonOnClicked;
		UIEventListener.Get(buttonTwoPlayer.gameObject).onClick=ButtonOnClicked;
		UIEventListener.Get(buttonSub.gameObject).onClick = ButtonOnClicked;
		UIEventListener.Get(buttonAdd.gameObject).onClick = ButtonOnClicked;
	}
	
	public void Show(UI_Dart _uiSP)
	{
		uiDart = _uiSP;
		
		this.gameObject.SetActiveRecursively(true);
		
		curBet = initBet;
		UpdateBet();
		
		EnableButtons();

		// No in-animation listener is passed. The out-listener means the panel deactivates only
		// after the Hide animation finishes, not when Hide is called.
		uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, new UI_AnimationCtrl.AnimationOutFinishListener(AnimationOutFinished));
		
		if (!AMenu.off_ctr) {
			AMenu.mInstance.showInterstitial (8);
		}
	}
	
	public void KeyEscapeClicked()
	{
		// Escape acts as Back only while the back button is active, so it does nothing once the
		// panel has gone.
		if(buttonBack.gameObject.active)
		{
			ButtonOnClicked(buttonBack.gameObject);
		}
	}
	
	/// <summary>
	/// The parameter is ignored, so Hide(null) and Hide(true) behave the same and always animate
	/// out.
	/// </summary>
	public void Hide(object param)
	{
		uiAnimationCtrl.Hide();
	}
	
	public void AnimationOutFinished()
	{
		this.gameObject.SetActiveRecursively(false);
	}
	
	public void EnableButtons()
	{
		buttonBack.isEnabled = true;
		buttonOnePlayer.isEnabled = true;
		buttonTwoPlayer.isEnabled = true;
		
		buttonSub.isEnabled = true;
		buttonAdd.isEnabled = true;
    }
	
	public void DisableButtons()
	{
		buttonBack.isEnabled = false;
		buttonOnePlayer.isEnabled = false;
		buttonTwoPlayer.isEnabled = false;
		
		buttonSub.isEnabled = false;
		buttonAdd.isEnabled = false;
	}
	
	public void ButtonOnClicked(GameObject button)
	{
		if (button == buttonBack.gameObject)
			{
				// play sound
				AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1.0f);
		
				// back to playing window
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Dart_Hide, null);
				UI_Manage.GetInstance().uiCommon.Hide(UICommonType.Coin_Gem);
				
				// recover ui
				UIWindows backTo=uiDart.uiPara.whichCallMe;
				// Only a PlayingUI caller gets its common bar and buttons restored. Any other
				// caller falls through with nothing restored.
				switch(backTo)
				{
				case UIWindows.PlayingUI:
					UI_Manage.GetInstance().uiPlayingUICreator.ShowUICommon();
					UI_Manage.GetInstance().uiPlayingUICreator.EnableButtons();
					break;
				}
				
				GameCtrl.GetInstance().DartGameOverLeave();
			}
		else if (button == buttonOnePlayer.gameObject)
			{
				// play sound
				AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
				
				// set number of players: 1 player-1, 2 players-2 ...
				curPlayersNum = 1;
				
				AcceptShootGame();
			}
		else if (button == buttonTwoPlayer.gameObject)
			{
				// play sound
				AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
				
				// set number of players: 1 player-1, 2 players-2 ...
				curPlayersNum = 2;
				
				AcceptShootGame();
			}
		else if(button == buttonAdd.gameObject)
		{
			AudioController.GetInstance().PlaySound (AudioName.ui_button_normal);
			
			// Example: curBet 480 with addNum 50 gives 530, which is clamped to maxBet 500.
			curBet = Mathf.Clamp(curBet + addNum, minBet, maxBet);
			UpdateBet ();
		}
		else if(button == buttonSub.gameObject)
		{
			AudioController.GetInstance().PlaySound (AudioName.ui_button_normal);
			
			// Example: curBet 60 minus 50 gives 10, which is clamped up to minBet 50.
			curBet = Mathf.Clamp(curBet - addNum, minBet, maxBet);
			UpdateBet ();
		}
	}

	/// <summary>
	/// A priceType other than Gem or Gold leaves the sprite unchanged, but the number is always
	/// refreshed.
	/// </summary>
	public void UpdateBet()
	{
		// init window data
		switch(priceType)
		{
		case PriceType.Gem:
			sBetType.spriteName=MyString.CommonGemName;
			break;
		case PriceType.Gold:
			sBetType.spriteName=MyString.CommonGoldName;
			break;
		}
		
		lBetNum.text = curBet.ToString ();
	}
	
	private void AcceptShootGame()
	{
		// check if have enough to play the game
		int hasGemOrGold=0;
		// If funds are short, the matching store is opened through UI_Dart and the method returns
		// without charging or starting. Example: Gold 80 against a bet of 100 opens the gold
		// store. Otherwise the bet is deducted before the game is accepted.
		switch(priceType)
		{
		case PriceType.Gem:
			hasGemOrGold = GameDataSave.Gem;
			if (hasGemOrGold < curBet)
			{
				uiDart.CommonButtonClicked(UICommonButtons.GemAdd);
				return;
			}
			GameDataSave.AddGem(-curBet);
			break;
		case PriceType.Gold:
			hasGemOrGold = GameDataSave.Gold;
			if (hasGemOrGold < curBet)
			{
				uiDart.CommonButtonClicked(UICommonButtons.GoldAdd);
				return;
			}
			GameDataSave.AddGold(-curBet);
			break;
		}
		
		AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.dart_game_play,1);
		
		// Disables the buttons of all three dart panels through UI_Dart, then refreshes the money
		// display so it shows the deducted balance.
		uiDart.DisableButtons();
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		
		GameCtrl.GetInstance().AcceptDartGame();
	}
	
	public int GetBetNumber()
	{
		return this.curBet;
	}
	
	public int GetPlayerNumber()
	{
		return this.curPlayersNum;
	}
	
	public PriceType GetBetType()
	{
		return this.priceType;
	}
}
