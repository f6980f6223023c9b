/*
 * Drives the blackjack table window on top of the static TwentyOneCtrl game state. Each button
 * takes the stake through Pay and calls one TwentyOneCtrl action. AfterAction then redraws the
 * cards and button sets through the parent UI_TwentyOne. When the phase reaches Finished,
 * FinishHand pays winnings, bumps mission and achievement counters and reports a win to the
 * mission FSM. Bets and payouts use gold unless priceType is Gem.
 */
using UnityEngine;

//二十一点: 牌桌(下注, 发牌, 保险, 要牌, 停牌, 加倍, 结算)
public class UI_TwentyOnePlaying : UI_MiniGameWindow
{
	private UI_TwentyOne uiTwentyOne;

	public UIButton buttonLeave;
	public UIButton buttonSub;
	public UIButton buttonAdd;
	public UIButton buttonDeal;			//下注发牌 / 下一局
	public UIButton buttonHit;			//要牌
	public UIButton buttonStand;		//停牌
	public UIButton buttonDouble;		//加倍
	public UIButton buttonInsurance;	//买保险
	public UIButton buttonNoInsurance;	//不买保险

	public UILabel lBetNum;
	public UISprite sBetType;
	public UILabel lPlayerCards;
	public UILabel lPlayerScore;
	public UILabel lDealerCards;
	public UILabel lDealerScore;
	public UILabel lResult;
	public UILabel lWinNum;

	/// <summary>
	/// Bets move between minBet and maxBet in steps of addNum; curBet holds the stake offered for
	/// the next deal.
	/// </summary>
	public PriceType priceType = PriceType.Gold;
	public int initBet = 100;
	public int minBet = 50;
	public int maxBet = 500;
	public int addNum = 50;
	private int curBet = 100;

	public void Show(UI_TwentyOne _uiTo, TwentyOneWindows window)
	{
		GameCtrl.SetTimeScale(1.0f);
		uiTwentyOne = _uiTo;
		gameObject.SetActiveRecursively(true);
		if (uiTwentyOne.uiTwentyOneEnter.gameObject.active)
		{
			uiTwentyOne.uiTwentyOneEnter.Hide(true);
		}

		// The stake resets to initBet only when the betting window opens with no hand in progress,
		// so reopening mid-hand keeps the current stake.
		if (window == TwentyOneWindows.Playing_Bet && !TwentyOneCtrl.IsPlayingHand())
		{
			curBet = initBet;
		}
		sBetType.spriteName = priceType == PriceType.Gem ? MyString.CommonGemName : MyString.CommonGoldName;
		lResult.text = string.Empty;
		lWinNum.text = string.Empty;
		UpdateBet();
		UpdateScore(TwentyOneCtrl.phase == TwentyOnePhase.Finished);
		SetWindowState(TwentyOneCtrl.GetWindowState());
		EnableButtons();
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}

	protected override UIButton[] GetButtons()
	{
		return new UIButton[] { buttonLeave, buttonSub, buttonAdd, buttonDeal, buttonHit, buttonStand, buttonDouble, buttonInsurance, buttonNoInsurance };
	}

	protected override UIButton GetEscapeButton()
	{
		return buttonLeave;
	}

	//按牌局阶段显示可用的按钮
	public void SetWindowState(TwentyOneWindowState state)
	{
		// The bet controls show both before a deal and after a finished hand, so the next hand can
		// be staked directly.
		bool bet = state.phase == TwentyOnePhase.Bet || state.phase == TwentyOnePhase.Finished;
		bool playing = state.phase == TwentyOnePhase.Playing;
		buttonSub.gameObject.SetActiveRecursively(bet);
		buttonAdd.gameObject.SetActiveRecursively(bet);
		buttonDeal.gameObject.SetActiveRecursively(bet);
		buttonHit.gameObject.SetActiveRecursively(playing);
		buttonStand.gameObject.SetActiveRecursively(playing);
		buttonDouble.gameObject.SetActiveRecursively(playing && state.canDouble);
		// The insurance buttons follow canInsurance alone, whatever the phase.
		buttonInsurance.gameObject.SetActiveRecursively(state.canInsurance);
		buttonNoInsurance.gameObject.SetActiveRecursively(state.canInsurance);
		buttonLeave.gameObject.SetActiveRecursively(true);
	}

	//显示双方的牌和点数; finish 时翻开庄家的底牌
	public void UpdateScore(bool Finish)
	{
		lPlayerCards.text = TwentyOneCtrl.GetCardsText(TwentyOneCtrl.playerCards, false);
		lPlayerScore.text = TwentyOneCtrl.playerCards.Count > 0 ? TwentyOneCtrl.GetScore(TwentyOneCtrl.playerCards).ToString() : string.Empty;
		// Passing !Finish hides the dealer's hole card while the hand is live.
		lDealerCards.text = TwentyOneCtrl.GetCardsText(TwentyOneCtrl.dealerCards, !Finish);
		if (TwentyOneCtrl.dealerCards.Count == 0)
		{
			lDealerScore.text = string.Empty;
		}
		else if (Finish)
		{
			lDealerScore.text = TwentyOneCtrl.GetScore(TwentyOneCtrl.dealerCards).ToString();
		}
		else
		{
			// Before the finish only the first dealer card is scored; the Count check above
			// ensures GetRange has one card to take.
			lDealerScore.text = TwentyOneCtrl.GetScore(TwentyOneCtrl.dealerCards.GetRange(0, 1)).ToString();
		}
	}

	public PriceType GetBetType()
	{
		return priceType;
	}

	protected override void ButtonOnClicked(GameObject button)
	{
		// Clicks are ignored while buttons are disabled, as they are right after Leave.
		if (!buttonEnable)
		{
			return;
		}
		if (button == buttonLeave.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1);
			DisableButtons();
			// Leaving mid-hand sets GiveUp and goes through the give-up path, which is logged as a
			// loss.
			if (TwentyOneCtrl.IsPlayingHand())
			{
				//牌局中离开, 下注不退
				TwentyOneCtrl.GiveUp = true;
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.blackjack_game_lose, 1);
				GameCtrl.GetInstance().TwentyOneGameGiveUp();
			}
			else
			{
				GameCtrl.GetInstance().TwentyOneGameOverLeave();
			}
		}
		else if (button == buttonAdd.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			// Example with the defaults: 480 + 50 clamps to 500, and 50 - 50 clamps back to 50.
			curBet = Mathf.Clamp(curBet + addNum, minBet, maxBet);
			UpdateBet();
		}
		else if (button == buttonSub.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			curBet = Mathf.Clamp(curBet - addNum, minBet, maxBet);
			UpdateBet();
		}
		else if (button == buttonDeal.gameObject)
		{
			// A failed Pay has already opened the currency shop, so the hand is simply not dealt.
			if (!Pay(curBet))
			{
				return;
			}
			AudioController.GetInstance().PlaySound(AudioName.game_jack_bet, 1);
			lResult.text = string.Empty;
			lWinNum.text = string.Empty;
			TwentyOneCtrl.Deal(curBet);
			AudioController.GetInstance().PlaySound(AudioName.game_jack_fapai, 1);
			AfterAction();
		}
		else if (button == buttonInsurance.gameObject)
		{
			// Insurance costs half the bet with integer division: a bet of 150 costs 75, and a bet
			// of 75 costs 37. If payment fails, take is false and insurance is declined rather
			// than retried.
			bool take = Pay(TwentyOneCtrl.betNumber / 2);
			if (take)
			{
				AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.blackjack_game_insurance, 1);
			}
			TwentyOneCtrl.Insurance(take);
			AfterAction();
		}
		else if (button == buttonNoInsurance.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			TwentyOneCtrl.Insurance(false);
			AfterAction();
		}
		else if (button == buttonHit.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.game_jack_flip, 1);
			TwentyOneCtrl.Hit();
			AfterAction();
		}
		else if (button == buttonStand.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1);
			TwentyOneCtrl.Stand();
			AfterAction();
		}
		else if (button == buttonDouble.gameObject)
		{
			// Doubling costs another full betNumber; without the funds the hand is left unchanged.
			if (!Pay(TwentyOneCtrl.betNumber))
			{
				return;
			}
			AudioController.GetInstance().PlaySound(AudioName.game_jack_flip, 1);
			TwentyOneCtrl.Double();
			AfterAction();
		}
	}

	//扣除下注, 不够时打开商店
	bool Pay(int number)
	{
		// Only Gem uses the gem balance; every other PriceType falls through to gold. Nothing is
		// deducted on a shortfall.
		switch (priceType)
		{
		case PriceType.Gem:
			if (GameDataSave.Gem < number)
			{
				uiTwentyOne.CommonButtonClicked(UICommonButtons.GemAdd);
				return false;
			}
			GameDataSave.AddGem(-number);
			break;
		default:
			if (GameDataSave.Gold < number)
			{
				uiTwentyOne.CommonButtonClicked(UICommonButtons.GoldAdd);
				return false;
			}
			GameDataSave.AddGold(-number);
			break;
		}
		UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		return true;
	}

	void UpdateBet()
	{
		lBetNum.text = curBet.ToString();
	}

	//每次操作后刷新牌桌, 牌局结束时结算
	void AfterAction()
	{
		// FinishHand runs after any action that leaves the phase at Finished.
		bool finish = TwentyOneCtrl.phase == TwentyOnePhase.Finished;
		uiTwentyOne.UpdateScore(finish);
		uiTwentyOne.SetWindowState(TwentyOneCtrl.GetWindowState());
		if (finish)
		{
			FinishHand();
		}
	}

	void FinishHand()
	{
		// profit is the net gain: with a bet of 100, insurance of 50 and a winNumber of 200, cost
		// is 150 and profit is 50.
		int cost = TwentyOneCtrl.betNumber + TwentyOneCtrl.insuranceNumber;
		int profit = TwentyOneCtrl.winNumber - cost;
		if (profit > 0 && priceType == PriceType.Gold && GameCtrl.GetInstance() != null)
		{
			float moreGold = GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.GetMoreGold;
			// The bonus applies only to positive gold profit: GetMoreGold 0.2 on a profit of 50
			// adds (int)10, making winNumber 210 and profit 60.
			if (moreGold > float.Epsilon)
			{
				int more = (int)(moreGold * profit);
				TwentyOneCtrl.winNumber += more;
				profit += more;
			}
		}
		// Pay already deducted the stakes, so the whole winNumber, stake included, is credited; a
		// winNumber of zero credits nothing.
		if (TwentyOneCtrl.winNumber > 0)
		{
			if (priceType == PriceType.Gem)
				GameDataSave.AddGem(TwentyOneCtrl.winNumber);
			else
				GameDataSave.AddGold(TwentyOneCtrl.winNumber);
			UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();
		}
		lWinNum.text = TwentyOneCtrl.winNumber.ToString();

		// These counters rise for every finished hand, win or lose.
		DailyMissionLoader.GetDailyMissionRealtimeData().hasPlayBlackjack++;
		UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
		AchievementLoader.GetAchievementRealtimeData().play_blackjack_num++;

		// Only Blackjack and Win count as wins; a Push plays the lose sound and sends no win
		// message.
		bool win = false;
		switch (TwentyOneCtrl.result)
		{
		case TwentyOneResult.Blackjack:
			win = true;
			lResult.text = "黑杰克!";
			uiTwentyOne.ShowBlackjack();
			AchievementLoader.GetAchievementRealtimeData().get_blackjack_num++;
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.blackjack_game_win, 1);
			break;
		case TwentyOneResult.Win:
			win = true;
			lResult.text = "你赢了!";
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.blackjack_game_win, 1);
			break;
		case TwentyOneResult.Push:
			lResult.text = "平局";
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.blackjack_game_push, 1);
			break;
		case TwentyOneResult.Bust:
			lResult.text = "爆牌";
			uiTwentyOne.ShowBust();
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.blackjack_game_lose, 1);
			break;
		default:
			lResult.text = "你输了";
			AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.blackjack_game_lose, 1);
			break;
		}
		AudioController.GetInstance().PlaySound(win ? AudioName.win : AudioName.lose, 1.0f);

		// Positive profit, bonus included, goes to the mission's win tally whether the bet was in
		// gold or gems.
		if (MissionCtrl.GetInstance() != null && profit > 0)
		{
			MissionCtrl.GetInstance().m_dMissionSpecialData.AddWinGoldNumber(profit);
		}
		if (win && GameCtrl.GetInstance() != null)
		{
			// The win is sent to the current mission entity as a small-game win of type TwentyOne.
			MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),
				FSMMessageType.Mission_SmallGameWin, MiniGameType.TwentyOne);
		}
	}
}
