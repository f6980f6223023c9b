//飞镖比赛的两方
public enum TeamColor
{
	Red,
	Blue,
}
