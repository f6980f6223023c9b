/// <summary>
/// 武器射击类型的生物状态机
/// </summary>
/// 
public enum CommonGunShootStates
{
	
	/// <summary>
	/// Init is 0, so a newly declared state field starts at Init.
	/// </summary>
	Init,
	ArriveDesReadyToShoot,//在update中判断是否到达目的地
	IsTakingGuns_BeforeMount,//拔枪中，在动画播放的事件回调中修改状态,目前涉及：1，对方射击角色，2，角色射击对方
	IsTakingGuns_AfterMount,//拔枪中，在动画播放的事件回调中修改状态,目前涉及：1，对方射击角色，2，角色射击对方
	GunOnHandsAimed,//瞄准
	ReadyToReloadBullet,//等待播放装子弹动画
	ReloadBullets,//上子弹
	
	GunOnReadToShoot_BeforeShoot1,// 最后一句话射击前1秒瞄准开枪
	GunOnReadToShoot_BeforeShoot2,// 最后一句话射击前0.5秒开枪
	GunOnReadToShoot_AfterShoot,// 最后一句话射击后1秒后里面回到原点
	RunToShootPos,
	Avoiding,
	RunToEscapePos
}
