using UnityEngine;

/// <summary>
/// No constructor is declared, so the compiler's default parameterless one applies.
/// </summary>
public class VipDailyBonusOriData
{
    public int ID;              //ID
    public int vip_level;       //VIP等级
	public int item1_id;		//每日礼包物品1ID
	public int item1_num;		//每日礼包物品1数量
}
