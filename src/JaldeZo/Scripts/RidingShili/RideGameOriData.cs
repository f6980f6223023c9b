using UnityEngine;

public class RideGameOriData
{
	public int ID;									//ID
	public string scene;		//场景
    public GameScenes gameScene;
	public float gold_time;				//金牌时间
	public float silver_time;				//银色时间
	public float bronze_time;					//铜色时间
	public float gold_reward;					//金牌奖励
	public float silver_reward;				//银牌奖励
	public float bronze_reward;				//铜牌奖励
	public float lost;				//失败奖励

	/// <summary>
	/// Kept for ParseData, which creates rows with Activator.CreateInstance.
	/// </summary>
	public RideGameOriData ()
    {
	}
}
