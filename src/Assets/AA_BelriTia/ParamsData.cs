/*
 * Game tuning values kept as public static floats. There is no instance state, so every reader of
 * ParamData sees the same values, and any assignment at runtime changes them for all callers at
 * once.
 */
using UnityEngine;

public class ParamData
{
	// 实时动态参数为:FrameUpdateTime,SeparationCoefficient
	// 其他参数属于配置参数

	static public float FrameUpdateTime				= 0.03f;  //攻击检测间隔  
	static public float SeparationCoefficient		= 0.9f;   //npc间分离的系数
	
	static public float RockerForWalkSqr			= 0.34809998f;
	static public float RockerForRunSqr				= 0.36f;
	static public float HeadLookIdleMaxAngle		= 110.0f;
	static public float HeadLookRunMaxAngle			= 100.0f;
	static public float HeadLookMaxLength			= 15.0f;
	static public float HeadLookRunUpdateTime		= 3.0f;
	static public float ShouldRotateAngleRunning	= 180 * 1.0f/360;
	static public float ShouldRotateAngleNotRun		= 180 * 1.0f/360;
	static public float PullInGunFromAim			= 2.5f;
	static public float PullInGunFromIdle			= 3.0f;
	static public float PullInKnifeTime				= 5.0f;
	static public float AimTargetUpdateTime			= 0.1f;
	static public float AimTargetUnfocesLoseTime	= 0.2f;
	static public float AimTargetCanNotShootLoseTime= 0.5f;
	static public float PullInGunFromAimOnHorse		= 3f;


	static public float knifeAttakRange	= 1.5f;
	static public float knifeAttakAngle	= 60f;
	static public float knifeAttackRangeAngle = 120f;
	/// <summary>
	/// Ratio value of 2.0f; the multiplication that applies it to damage happens where this field
	/// is read.
	/// </summary>
	static public float GunHitHeadHurtRadio	= 2.0f;
	
	static public float	QuickDrawMoveAngleR		= 12;
	static public float	QuickDrawMoveAngleL		= 12;
	static public float	QuickDrawMoveSpeedR		= 0.6f;
	static public float	QuickDrawMoveSpeedL		= 0.6f;
	static public float	QuickDrawAiMoveMaxAngle	= 60;
	static public float	QuickDrawMyMoveMaxAngle	= 60;
	
	
	
	
	
}
