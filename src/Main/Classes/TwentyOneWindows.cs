//二十一点界面的子窗口
public enum TwentyOneWindows
{
	Null,
	Ready2Enter,		//进入游戏的说明
	Playing_Bet,		//牌桌(下注, 发牌, 要牌...)
}

//牌桌窗口当前可以做的操作
public class TwentyOneWindowState
{
	public TwentyOnePhase phase;
	public bool canDouble;			//可以加倍
	public bool canInsurance;		//庄家明牌是 A, 可以买保险

	public TwentyOneWindowState(TwentyOnePhase _phase, bool _canDouble, bool _canInsurance)
	{
		phase = _phase;
		canDouble = _canDouble;
		canInsurance = _canInsurance;
	}
}
