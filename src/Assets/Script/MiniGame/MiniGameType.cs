//小游戏种类(任务表 mission_small_game 的 mini_game_type 列按名字解析)
public enum MiniGameType
{
	ShootPractice,
	QuickDraw,
	HorseRide,
	Dart,
	TwentyOne,
}
