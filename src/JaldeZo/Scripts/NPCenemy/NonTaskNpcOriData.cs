using UnityEngine;

/// <summary>
/// Field names match the CSV headers; ParseData skips columns with no matching field.
/// </summary>
public class NonTaskNpcOriData
{
	public int ID;								//生物ID
	public string name;							//生物名称
	public string animal_type;						//所属类型（牛科、猪科…人类）
	public AnimalType animalType;
	public string scene_pos_type;					//出现的地点类型
	public ScenePosType scenePosType;

	public int max_blood;						//最大血量
	public int gun_ID;				//枪的ID（0表示不带枪，1－10表示左轮手枪，101－110表示步枪）
	public int attack;							//枪的攻击
	public float range;				//枪攻击范围
	public int bullet_num;							//弹夹枪数量
	public float hit_rate;					//命中率
	public float shoot_time;			//射击间隔

	public int horse_ID;						//马ID（0表示不骑马）
	public float walk_speed;				//走路速度

	public float run_speed;					//跑步速度

	public int must_pick;						//盗取物品为必得物品
	public int item_drop;						//死亡后掉落物品

	/// <summary>
	/// Needed for Activator.CreateInstance.
	/// </summary>
	public NonTaskNpcOriData ()
    {
	}
}
