/// <summary>
/// Lists what daily missions count: mini-games, missions, kills, chest tiers, spending.
/// </summary>
public enum DailyMissionType
{
	//每周任务
	play_shoot,
	play_draw,
	play_rider,
	play_darts,
	play_blackjack,
	complete_main,
	complete_side,
	kill_enemy,
	kill_zombie,
	kill_monster,
	open_wooden,
	open_bronze,
	open_silver,
	open_golden,
	spend_gold,
	spend_gem,
	
}
