/*
 * InitMiniGame initialises each mini game whose position controller is in the scene and puts a
 * trigger component on its reception point. Only the horse-ride trigger is kept, so it can be
 * switched together with the horse-ride effect. Effect toggles may come before setup: the wanted
 * state is kept in horseRideEnable. It is applied only together with hasInit, so the effect and
 * trigger turn on only after InitMiniGame has run.
 */
using UnityEngine;

//场景中的小游戏: 教学结束后初始化各小游戏, 在各小游戏受理的位置放上触发区域(走近时显示进入按钮), 控制小游戏的特效
public class MiniGameCtrl : MonoInstance<MiniGameCtrl>
{
	public GameObject HorseRideEffect;		//骑马比赛的特效(有到达目的地的任务时隐藏)
	public float TriggerDistance = 2.5f;	//离小游戏位置多近显示进入按钮

	ColliderSender horseRideSender;
	bool hasInit = false;
	bool horseRideEnable = true;

	public static MiniGameCtrl GetInstance()
	{
		return instance;
	}

	//教学结束后(或进入场景时)初始化场景里的小游戏
	public void InitMiniGame()
	{
		// Each controller is optional; if one is missing, only that game is skipped.
		if (QuickDrawPosCtrl.GetInstance() != null)
		{
			QuickDrawPosCtrl.GetInstance().Init();
			AddSender(ColliderType.QuickDraw, QuickDrawPosCtrl.GetInstance().GetMissionReceivePos());
		}
		if (ShootPracticePosCtrl.GetInstance() != null)
		{
			AddSender(ColliderType.ShootingPractice, ShootPracticePosCtrl.GetInstance().GetSpMissionPos());
		}
		if (ShootTargetCtrl.GetInstance() != null)
		{
			ShootTargetCtrl.GetInstance().InitTarget();
		}
		if (HorseRidePosCtrl.GetInstance() != null)
		{
			horseRideSender = AddSender(ColliderType.HorseRide, HorseRidePosCtrl.GetInstance().GetMissionReceivePos());
		}
		if (DartPosCtrl.GetInstance() != null)
		{
			DartPosCtrl.GetInstance().SetCameraActive(false);
			DartPosCtrl.GetInstance().ResetDartPrefab();
			AddSender(ColliderType.Dart, DartPosCtrl.GetInstance().GetMissionReceivePos());
		}
		if (TwentyOnePosCtrl.GetInstance() != null)
		{
			AddSender(ColliderType.TwentyOne, TwentyOnePosCtrl.GetInstance().GetMissionReceivePos());
		}

		// hasInit is set before the remembered horse-ride state is applied again, so that state
		// takes effect now.
		hasInit = true;
		SetEffectActive(Effects.HorseRideEffect, horseRideEnable);
	}

	public void EnableEffect(Effects effect)
	{
		SetEffectActive(effect, true);
	}

	public void DisableEffect(Effects effect)
	{
		SetEffectActive(effect, false);
	}

	void SetEffectActive(Effects effect, bool enable)
	{
		switch (effect)
		{
		case Effects.HorseRideEffect:
			horseRideEnable = enable;
			if (HorseRideEffect != null)
			{
				if (HorseRidePosCtrl.GetInstance() != null && HorseRidePosCtrl.GetInstance().GetMissionReceivePos() != null)
				{
					// The effect is moved to the horse-ride reception point each time it is
					// toggled.
					HorseRideEffect.transform.position = HorseRidePosCtrl.GetInstance().GetMissionReceivePos().position;
				}
				// Before InitMiniGame, the effect and trigger stay off whatever enable says.
				HorseRideEffect.SetActiveRecursively(enable && hasInit);
			}
			//有到达目的地的任务时不能开始骑马比赛
			if (horseRideSender != null)
			{
				horseRideSender.enabled = enable && hasInit;
			}
			break;
		}
	}

	//小游戏受理位置上的触发区域
	ColliderSender AddSender(ColliderType type, Transform pos)
	{
		if (pos == null)
		{
			return null;
		}
		// An existing ColliderSender is reused with its own radius; only a newly added one gets
		// TriggerDistance.
		ColliderSender sender = pos.GetComponent<ColliderSender>();
		if (sender == null)
		{
			sender = pos.gameObject.AddComponent<ColliderSender>();
			sender.radius = TriggerDistance;
		}
		// Type, follow point and enabled are set on every call, so running InitMiniGame again
		// turns each trigger back on. The horse-ride trigger is then set again by SetEffectActive.
		sender.collideType = type;
		sender.followPoint = pos;
		sender.enabled = true;
		return sender;
	}
}
