public class MyPlayerRealtimeData 
{
	public int max_blood;		// 最大血量
	public int current_blood;	// 当前血量
	public bool isUsingGun;
	
	/// <summary>
	/// -1 means none; MyPlayerLoader only marks IDs of 0 or more as owned.
	/// </summary>
	public int gun_kind_ID = -1;		// 枪支类型
	public int pistol_ID = -1;	// 手枪ID
	public int long_gun_ID = -1;// 长枪ID
	
	public int knife_ID;// 刀子ID.
	
	public int head_ID;	// 帽子
	public int body_ID;	// 上衣
	public int pant_ID;	// 裤子
	
	public int horse_ID;	// 马匹
	
	public MyPlayerRealtimeData ()
    {
	}
}
