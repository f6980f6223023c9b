/// <summary>
/// Enumerates achievement progress states and the statistics achievements track, such as kills,
/// currency earned or spent, mini-game results and owned items.
/// </summary>
public enum AchievementState
{
	NotFinish,
	CanReward,
	Complete
}

public enum AchievementType
{
	kill_man,
	kill_zombie,
	kill_monster,
	earn_gold,
	earn_gem,
	spend_gold,
	spend_gem,
	
	open_chest_num,
	
	//稀有度最多的物品
	own_gun_num,
	own_knife_num,
	own_suit_num,//衣服
	own_horse_num,
	
	finish_main_mission_id,//完成的主线任务ID
	finish_side_mission_id,//支线任务ID
	
	//威士忌数量
	collect_whisky_num,
	play_shoot_num,
	finish_shoot_in_10_round,//射击练习在10秒内完成的次数
	play_draw_num,
	finish_draw_than_5_round,//快速拔枪低于5秒完成的次数
	play_ride_num,
	get_ride_gold_num,
	play_dart_num,
	finish_dart_in_2_round,//飞镖游戏两轮内完成次数
	play_blackjack_num,
	get_blackjack_num,
	kill_animal,
	upgrade_gun_max_level_num,
	/// <summary>
	/// Members take implicit values from zero, so inserting one above shifts every later value.
	/// </summary>
	finish_guide,
}
