using UnityEngine;

public class ShootGameOriData
{
	public int ID;									//游戏ID
	/// <summary>
	/// Stored as an int column, not a bool; ParseData reads it with Int32.Parse.
	/// </summary>
	public int can_move;					//是否可以移动
	public float sum_time;				//总时间
	public float wait_min_time;			//等待时的最小时间（秒）
	public float wait_max_time;					//等待时的最大时间（秒）
	public float hold_min_time;				//停留时的最小时间（秒）
	public float hold_max_time;				//停留时的最大时间（秒）
	public float move_time;				//移动时间（秒）
	public int score;				//射中一个获得积分
	public float reward;			//奖励

	public ShootGameOriData ()
    {
	}
}
