using UnityEngine;

public enum AnimalSkinMapType {
	/// <summary>
	/// Null is 0 and the rest count up from 1, so WHISKY is 15.
	/// </summary>
	Null=0,
	FoxSkin,//狐狸
	DeerSkin,//鹿
	WolfSkin,//狼
	BearSkin,//熊
	JaguarSkin,//猎豹
	
	BloodVial,//小血液
	BigBloodVial,//大血液
	
	PistolAmmo,//左轮的弹药
	ShotgunAmmo,//霰弹枪的弹药
	RifleAmmo,//步枪的弹药
	
	GunPart1,//自动步枪的零件
	GunPart2,
	GunPart3,
	GunPart4,
	
	WHISKY//威士忌
}
