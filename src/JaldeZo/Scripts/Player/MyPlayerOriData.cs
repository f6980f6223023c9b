/// <summary>
/// Single-row player defaults. First install copies them into MyPlayerRealtimeData, with blood
/// going to both max and current.
/// </summary>
public class MyPlayerOriData 
{
	public string name;		// 名称
	public int blood;		// 血量
	
	public int gun_ID;		// 枪支类型
	public int pistol_ID;			// 手枪ID
	public int long_gun_ID;		// 长枪ID
	
	public int knife_ID;	// 刀子类型
	
	public int head_ID;	// 帽子
	public int body_ID;	// 上衣
	public int pant_ID;	// 裤子
	
	public int horse_ID;	// 马匹
	
	public float walk_speed;	// 走路速度

	public float run_speed;		// 跑的速度
	
	public float acc;			// 加速度
	public float dec;			// 减速度
	

	public MyPlayerOriData ()
    {
	}
}
