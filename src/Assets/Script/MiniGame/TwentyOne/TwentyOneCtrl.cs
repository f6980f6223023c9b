/*
 * Runs one hand of blackjack as static state that moves through TwentyOnePhase. Deal shuffles a
 * fresh 52-card deck and deals two cards each, alternating player then dealer. If the dealer shows
 * an ace, the hand waits in Insurance until Insurance is called; otherwise CheckBlackjack either
 * settles at once or opens Playing. Hit, Stand and Double then draw cards, and every ending path
 * goes through Settle, which sets result and the amount to pay back and moves to Finished. Cards
 * are integers 0–51: the value mod 13 is the rank and the value divided by 13 picks the suit.
 */
using UnityEngine;
using System.Collections.Generic;

//二十一点一局的阶段
public enum TwentyOnePhase
{
	Bet,			//下注
	Insurance,		//庄家明牌是 A, 询问是否买保险
	Playing,		//玩家要牌/停牌/加倍
	Finished,		//本局结束, 显示结果
}

//二十一点一局的结果
public enum TwentyOneResult
{
	Null,
	Blackjack,		//玩家黑杰克, 赔 3:2
	Win,			//赢, 赔 1:1
	Push,			//平, 退回下注
	Lose,			//输
	Bust,			//玩家爆牌
}

//二十一点(一副牌, 庄家 17 点停牌, 黑杰克赔 3:2, 保险赔 2:1)
public class TwentyOneCtrl
{
	public static PriceType priceType = PriceType.Gold;
	public static int betNumber;			//本局下注(加倍后为两倍)
	public static int insuranceNumber;		//保险金额
	public static int winNumber;			//本局返还的金额(含本金)
	public static bool GiveUp;
	public static TwentyOnePhase phase = TwentyOnePhase.Bet;
	public static TwentyOneResult result = TwentyOneResult.Null;

	public static List<int> playerCards = new List<int>();
	public static List<int> dealerCards = new List<int>();
	static List<int> deck = new List<int>();

	static readonly string[] CardNames = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
	static readonly string[] SuitNames = { "S", "H", "C", "D" };

	//进入牌桌
	public static void InitTO()
	{
		GiveUp = false;
		betNumber = 0;
		insuranceNumber = 0;
		winNumber = 0;
		phase = TwentyOnePhase.Bet;
		result = TwentyOneResult.Null;
		playerCards.Clear();
		dealerCards.Clear();
	}

	public static bool IsPlayingHand()
	{
		return phase == TwentyOnePhase.Insurance || phase == TwentyOnePhase.Playing;
	}

	//下注并发牌(下注已在调用前从玩家扣除)
	public static void Deal(int bet)
	{
		betNumber = bet;
		insuranceNumber = 0;
		winNumber = 0;
		result = TwentyOneResult.Null;
		playerCards.Clear();
		dealerCards.Clear();
		Shuffle();

		playerCards.Add(Draw());
		dealerCards.Add(Draw());
		playerCards.Add(Draw());
		dealerCards.Add(Draw());

		// dealerCards[0] is the face-up card, and index 1 is the hole card that GetCardsText
		// hides.
		if (GetRank(dealerCards[0]) == 0)
		{
			phase = TwentyOnePhase.Insurance;
		}
		else
		{
			CheckBlackjack();
		}
	}

	//是否买保险(下注的一半, 已在调用前扣除)
	public static void Insurance(bool take)
	{
		insuranceNumber = take ? betNumber / 2 : 0;
		CheckBlackjack();
	}

	public static void Hit()
	{
		playerCards.Add(Draw());
		int score = GetScore(playerCards);
		// A bust settles straight away without the dealer drawing any cards.
		if (score > 21)
		{
			Settle();
		}
		else if (score == 21)
		{
			Stand();
		}
	}

	public static void Stand()
	{
		while (GetScore(dealerCards) < 17)
		{
			dealerCards.Add(Draw());
		}
		Settle();
	}

	public static bool CanDouble()
	{
		return phase == TwentyOnePhase.Playing && playerCards.Count == 2;
	}

	//加倍(再扣一份下注, 已在调用前扣除): 只要一张牌然后停牌
	public static void Double()
	{
		// betNumber doubles before Settle runs, so every payout uses the doubled stake: a bet of
		// 100 becomes 200, and a win then returns 400.
		betNumber *= 2;
		playerCards.Add(Draw());
		if (GetScore(playerCards) > 21)
			Settle();
		else
			Stand();
	}

	//牌桌窗口的状态
	public static TwentyOneWindowState GetWindowState()
	{
		return new TwentyOneWindowState(phase, CanDouble(), phase == TwentyOnePhase.Insurance);
	}

	//最好的点数: A 算 11 不爆时按 11
	public static int GetScore(List<int> cards)
	{
		int sum = 0;
		bool hasAce = false;
		for (int i = 0; i < cards.Count; i++)
		{
			int rank = GetRank(cards[i]);
			if (rank == 0)
			{
				hasAce = true;
				sum += 1;
			}
			else
			{
				sum += Mathf.Min(rank + 1, 10);
			}
		}
		// Aces are first counted as 1, and at most one is raised to 11. A,7 gives 8 then 18, A,A,9
		// gives 11 then 21, and A,9,5 stays 15.
		if (hasAce && sum + 10 <= 21)
		{
			sum += 10;
		}
		return sum;
	}

	public static bool IsBlackjack(List<int> cards)
	{
		return cards.Count == 2 && GetScore(cards) == 21;
	}

	//牌面文字, hideHole 时庄家的第二张牌盖着
	public static string GetCardsText(List<int> cards, bool hideHole)
	{
		string text = string.Empty;
		for (int i = 0; i < cards.Count; i++)
		{
			if (i > 0)
				text += " ";
			if (hideHole && i == 1)
				text += "??";
			else
				text += CardNames[GetRank(cards[i])] + SuitNames[cards[i] / 13];
		}
		return text;
	}

	static void CheckBlackjack()
	{
		if (IsBlackjack(playerCards) || IsBlackjack(dealerCards))
		{
			Settle();
		}
		else
		{
			phase = TwentyOnePhase.Playing;
		}
	}

	//结算, 计算返还金额
	static void Settle()
	{
		int playerScore = GetScore(playerCards);
		int dealerScore = GetScore(dealerCards);
		bool playerBJ = IsBlackjack(playerCards);
		bool dealerBJ = IsBlackjack(dealerCards);

		if (playerScore > 21)
		{
			result = TwentyOneResult.Bust;
			winNumber = 0;
		}
		else if (playerBJ && !dealerBJ)
		{
			result = TwentyOneResult.Blackjack;
			// This uses integer arithmetic: a bet of 100 returns 250, but a bet of 5 returns 5 + 7
			// = 12 because 15 / 2 truncates.
			winNumber = betNumber + betNumber * 3 / 2;
		}
		else if (dealerBJ && !playerBJ)
		{
			result = TwentyOneResult.Lose;
			winNumber = 0;
		}
		else if (dealerScore > 21 || playerScore > dealerScore)
		{
			result = TwentyOneResult.Win;
			winNumber = betNumber * 2;
		}
		else if (playerScore == dealerScore)
		{
			result = TwentyOneResult.Push;
			winNumber = betNumber;
		}
		else
		{
			result = TwentyOneResult.Lose;
			winNumber = 0;
		}

		if (dealerBJ && insuranceNumber > 0)
		{
			// Insurance returns its own stake plus 2:1, so 50 placed on a 100 bet adds 150 on top
			// of whatever the main bet paid.
			winNumber += insuranceNumber * 3;
		}
		phase = TwentyOnePhase.Finished;
	}

	static void Shuffle()
	{
		deck.Clear();
		for (int i = 0; i < 52; i++)
		{
			deck.Add(i);
		}
		// This is a Fisher–Yates shuffle: each position, working back from the end, swaps with a
		// random position at or before it.
		for (int i = deck.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int temp = deck[i];
			deck[i] = deck[j];
			deck[j] = temp;
		}
	}

	static int Draw()
	{
		// When the deck runs out, a full new 52-card deck is shuffled in, whatever cards are
		// already on the table.
		if (deck.Count == 0)
		{
			Shuffle();
		}
		int card = deck[deck.Count - 1];
		deck.RemoveAt(deck.Count - 1);
		return card;
	}

	//0 = A, 1..9 = 2..10, 10..12 = J Q K
	static int GetRank(int card)
	{
		return card % 13;
	}
}
