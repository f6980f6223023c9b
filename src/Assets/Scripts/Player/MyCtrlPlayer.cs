/*
 * Player-controlled cowboy and his horse. Each frame MyCtrlPlayer runs its own state machine, then
 * the horse's sprint budget (HorseTimeCtrl, only when riding), then the horse's own update.
 * MyCtrlPlayerData carries the timers, flags and bonus values (PropertyAdd) that its states and
 * methods share. The class mounts and dismounts the cowboy, and it prepares and restores
 * mini-games by swapping weapons. For combat, UpdateShoot drives aiming, reloading and fire rate,
 * and ShootOnce raycasts and hands the hit collider to HitCollider. KnifeAttack picks enemies in a
 * cone, and both paths end in HurtPlayer, which subtracts blood, updates mission stats and sends
 * BeHit or Die telegrams.
 */
using UnityEngine;

//衣服、VIP、药品给主角加的属性
public class PropertyAdd
{
	public int FreeContinueTimes;	//每天免费复活的次数
	public int HpIncrease;			//加的血量上限
	public float AllDamageUp;		//伤害加成
	public float defence;			//防御(减少受到的伤害的比例)
	public float GetMoreGold;		//多得金币的比例
	public float MoveSpeedUp;		//移动速度加成

	/// <summary>
	/// Zeroes all six bonuses.
	/// </summary>
	public void ClearAllData()
	{
		FreeContinueTimes = 0;
		HpIncrease = 0;
		AllDamageUp = 0f;
		defence = 0f;
		GetMoreGold = 0f;
		MoveSpeedUp = 0f;
	}
}

//马的冲刺时间：冲刺时用掉，不冲刺时慢慢恢复，用完了要等全部恢复才能再冲刺
public class HorseTimeCtrl
{
	private MyCtrlPlayer m_pCtrlPlayer;
	private float m_fMaxSprintTime;
	private float m_fRecoverTime;
	private float m_fLeftTime;
	private bool m_bExhausted;

	/// <summary>
	/// Must be called before MyUpdate can do anything, since MyUpdate returns while the player is
	/// null or the max sprint time is not positive. The budget starts full.
	/// </summary>
	public void InitHorseParam(MyCtrlPlayer ctrlPlayer, HorseOriData horseData)
	{
		m_pCtrlPlayer = ctrlPlayer;
		m_fMaxSprintTime = horseData.max_run_time;
		m_fRecoverTime = horseData.max_run_recover_time;
		Recover();
	}

	//冲刺时间加满
	public void Recover()
	{
		m_fLeftTime = m_fMaxSprintTime;
		m_bExhausted = false;
		SetCanSprint(true);
		ShowSprint();
	}

	/// <summary>
	/// The budget drains one second per second only while sprinting and not exhausted; otherwise it
	/// refills at max/recover per second. For example, with max 5 s and recover 10 s, 5 s of
	/// sprinting exhausts it. CanSprint then stays false while it refills at 0.5 per second and
	/// returns only after the full 10 s.
	/// </summary>
	public void MyUpdate(bool sprinting)
	{
		if (m_pCtrlPlayer == null || m_fMaxSprintTime <= 0f)
		{
			return;
		}
		// While exhausted, holding sprint still lets the budget refill, because the else branch
		// runs.
		if (sprinting && !m_bExhausted)
		{
			m_fLeftTime -= Time.deltaTime;
			if (m_fLeftTime <= 0f)
			{
				m_fLeftTime = 0f;
				m_bExhausted = true;
				SetCanSprint(false);
			}
		}
		else if (m_fLeftTime < m_fMaxSprintTime)
		{
			// A non-positive recover time falls back to refilling the whole budget in one second.
			float recoverSpeed = m_fRecoverTime > 0f ? m_fMaxSprintTime / m_fRecoverTime : m_fMaxSprintTime;
			m_fLeftTime = Mathf.Min(m_fMaxSprintTime, m_fLeftTime + recoverSpeed * Time.deltaTime);
			if (m_bExhausted && m_fLeftTime >= m_fMaxSprintTime)
			{
				m_bExhausted = false;
				SetCanSprint(true);
			}
		}
		ShowSprint();
	}

	private void SetCanSprint(bool canSprint)
	{
		if (m_pCtrlPlayer != null)
		{
			m_pCtrlPlayer.myHorse.m_dPlayerData.m_dMoveParam.m_dMaxSpeed.CanSprint = canSprint;
		}
	}

	private void ShowSprint()
	{
		// The 0–1 ratio feeds both UI bars; for example, 2.5 s left of 5 s shows half.
		float length = m_fMaxSprintTime > 0f ? m_fLeftTime / m_fMaxSprintTime : 0f;
		UI_Manage.GetInstance().uiPlayingUICreator.SetCurrentHorseSprint(length);
		UI_Manage.GetInstance().uiHorseRideCreator.SetCurrentHorseSprint(length);
	}
}

//主角状态机的数据
public class MyCtrlPlayerData
{
	//小游戏的子状态
	public QuickDrawStates curQDStates = QuickDrawStates.Null;
	public DartStates curDartStates = DartStates.Null;
	public HorseRideStates curHRStates = HorseRideStates.Null;

	public PropertyAdd m_dPropertyAdd = new PropertyAdd();
	public FlexibleTimeRegulator m_tTimeRegulator = new FlexibleTimeRegulator();
	public HorseTimeCtrl m_tHorseTimeCtrl = new HorseTimeCtrl();

	//玩家按了装子弹
	public bool ReadyToReloadBullets;

	//开枪的间隔、没开枪多久收枪、装子弹的时间、动作的时间
	public FlexibleTimeRegulator m_tShootRegulator = new FlexibleTimeRegulator();
	public FlexibleTimeRegulator m_tPullInRegulator = new FlexibleTimeRegulator();
	public FlexibleTimeRegulator m_tReloadRegulator = new FlexibleTimeRegulator();
	public FlexibleTimeRegulator m_tActionRegulator = new FlexibleTimeRegulator();
	public bool IsReloading;
	public bool IsGunOut;
	public bool HasHit;		//这一下刀已经砍过了
	public int Step;		//当前状态里进行到的步骤
}

//玩家控制的主角：牛仔和他的马
public class MyCtrlPlayer : PlayerBase
{
	//FSM
	private StateMachine<MyCtrlPlayer> m_pStateMachine = null;

	/// <summary>
	/// ctrlPlayer is the cowboy's model and myHorse is his horse model; position and rotation
	/// queries choose between them by the riding flag.
	/// </summary>
	public Player ctrlPlayer;
	public Player myHorse;
	public MyCtrlPlayerData m_dMyCtrlPlayerData = new MyCtrlPlayerData();

	//开枪瞄准的目标、摄像机看着的目标
	public Transform AimTargetPlayer;
	public Transform AimTargetForCamera;

	//牛仔原来的父物体(下马后回到这里)
	private Transform m_tPlayerParent;
	//小游戏时收起来的武器
	private GameObject m_gSavedGunR;
	private GameObject m_gSavedGunL;
	private GameObject m_gSavedGunM;
	private GameObject m_gSavedKnife;
	/// <summary>
	/// Horse yaw from the previous turn check or from mounting, used to measure how far the horse
	/// turned.
	/// </summary>
	private float m_fLastHorseYaw;

	//构造函数
	public MyCtrlPlayer(Player player, Player horse, State<MyCtrlPlayer> initState) :
	base(PlayerBaseType.Cowboy, player)
	{
		ctrlPlayer = player;
		myHorse = horse;
		// The cowboy's parent is captured here, before any mounting reparents him, so
		// SetPlayerOffHorse can restore it.
		m_tPlayerParent = player.transform.parent;
		m_dPlayerBaseData.m_dProperty.modelType = ModelBonesType.Cowboy;
		// The horse is initialised before this player's machine is built and entered.
		horse.InitPlayer(PlayerBaseType.Horse);

		//FSM
		m_pStateMachine = new StateMachine<MyCtrlPlayer>(this);
		m_pStateMachine.SetCurrentState(initState);
		m_pStateMachine.SetPreviousState(initState);
		m_pStateMachine.SetGlobalState(MyCtrlPlayerStates.GlobalPlayerState.Instance);
		// Current and previous start as the initial state, and its Enter runs once here.
		m_pStateMachine.GetCurrentState().Enter(this);
	}

	//更新自己和马的状态机，骑马时马的冲刺时间
	public override void MyUpdate()
	{
		// Per frame, the own state machine runs first, then the sprint budget. The budget runs
		// only while riding and drains only when the sprint button is held and the horse is
		// moving. Last comes the horse's own update, so the horse is updated from here.
		if (m_pStateMachine != null)
		{
			m_pStateMachine.Update();
		}
		if (IsOnHorse())
		{
			m_dMyCtrlPlayerData.m_tHorseTimeCtrl.MyUpdate(InputPool.buttonHorseSprint && myHorse.IsMoving());
		}
		if (myHorse.m_player != null)
		{
			myHorse.m_player.MyUpdate();
		}
	}

	//处理消息；BeControlled(交给玩家控制)时按是否在马上开始跑
	public override bool HandleMessage(Telegram msg)
	{
		// BeControlled is a fallback: it switches state only when the state machine did not handle
		// the message.
		if (m_pStateMachine.HandleMessage(msg))
		{
			return true;
		}
		if (msg.msg == FSMMessageType.BeControlled)
		{
			if (GameCtrl.GetInstance().GetIsOnHorse())
			{
				m_pStateMachine.ChangeState(MyCtrlPlayerStates.RunWithHorseState.Instance);
			}
			else
			{
				m_pStateMachine.ChangeState(MyCtrlPlayerStates.RunWithoutHorseState.Instance);
			}
			return true;
		}
		return false;
	}

	//获取FSM状态机
	public StateMachine<MyCtrlPlayer> GetFSM()
	{
		return m_pStateMachine;
	}

	public override void RecoverPreviousState()
	{
		m_pStateMachine.RevertToPreviousState();
	}

	//主角的位置(骑马时是马的位置)
	public Vector3 GetPosition()
	{
		return IsOnHorse() ? myHorse.GetPosition() : ctrlPlayer.GetPosition();
	}

	public Quaternion GetRotation()
	{
		return IsOnHorse() ? myHorse.GetRotation() : ctrlPlayer.GetRotation();
	}

	private bool IsOnHorse()
	{
		return GameCtrl.GetInstance() != null && GameCtrl.GetInstance().GetIsOnHorse();
	}

	#region 骑马
	//有马，不在酒吧里
	public bool CanRideHorse()
	{
		// Besides the existing conditions, the horse root must exist, the phone must not be rated
		// very bad, and the player must be alive.
		return myHorse.Root != null
			&& !GameSystemSetting.IsVeryBadPhone()
			&& GameSceneCtrl.GetCurrentScene() != GameScenes.Bar
			&& !GameCtrl.GetInstance().GetIsPlayerDead();
	}

	//马放到pos处，牛仔骑上去
	public void InitPlayerHorseRide(Transform pos)
	{
		Vector3 position = pos.position;
		float rotationY = pos.rotation.eulerAngles.y;

		myHorse.SetActive(true);
		// Navigation is switched off for the teleport and back on afterwards.
		myHorse.SetNavMesEnable(false);
		myHorse.SetPosition(position);
		myHorse.SetRotation(rotationY);
		myHorse.SetNavMesEnable(true);
		myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
		//摄像机转到起点朝向的后面(马起跑时转向摄像机的方向)
		Transform cam = GameCtrl.GetInstance().cameraCtrl.MainCamera.transform;
		// The camera keeps its pitch and takes the start point's yaw with zero roll.
		GameCtrl.GetInstance().cameraCtrl.SetRotation(Quaternion.Euler(cam.eulerAngles.x, rotationY, 0f));

		ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
		ctrlPlayer.SetNavMesEnable(false);
		// The cowboy is parented to the horse's HumanHangParent when present, else to the horse
		// root, at zero local offset and rotation, so he moves with the horse.
		ctrlPlayer.transform.parent = myHorse.HumanHangParent != null ? myHorse.HumanHangParent : myHorse.transform;
		ctrlPlayer.transform.localPosition = Vector3.zero;
		ctrlPlayer.transform.localRotation = Quaternion.identity;
		ctrlPlayer.MountGunToFoot();

		if (ctrlPlayer.animationCtrl != null && ctrlPlayer.animationCtrl.charactorHolder != null)
		{
			ctrlPlayer.animationCtrl.StopAnimationLayer1();
			ctrlPlayer.animationCtrl.PlayAnimation(1f, 0f, AnimationType.horseRideIdle01, true);
		}
		if (myHorse.animationCtrl != null && myHorse.animationCtrl.charactorHolder != null)
		{
			myHorse.animationCtrl.StopAnimationLayer1();
			myHorse.animationCtrl.PlayAnimation(1f, 0f, AnimationType.horseRideIdle01_horse, true);
		}

		// The link goes both ways: this player records the horse, and the horse's base records the
		// cowboy.
		SetMyHorseOrRider(myHorse);
		if (myHorse.m_player != null)
		{
			myHorse.m_player.SetMyHorseOrRider(ctrlPlayer);
		}
		// The yaw baseline is reset so the first turn check measures from the mounting direction,
		// not a stale value.
		m_fLastHorseYaw = myHorse.GetRotation().eulerAngles.y;
		GameCtrl.GetInstance().SetIsOnHorse(true);
		GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithHorse, 1.0f);
	}

	//牛仔从马的左边下来，马停在原地
	public void SetPlayerOffHorse()
	{
		// The drop point is one unit to the horse's left (opposite transform.right), and
		// SampleNavMesh then moves it onto the nav mesh.
		Vector3 pos = myHorse.GetPosition() - myHorse.transform.right * 1.0f;
		MathfVec.SampleNavMesh(ref pos, GameCtrl.NavMeshAllMask);

		// The riding flag is not cleared here; PrepareMiniGame and FallOffDeadHorse call
		// SetIsOnHorse(false) themselves.
		ctrlPlayer.transform.parent = m_tPlayerParent;
		ctrlPlayer.transform.rotation = Quaternion.Euler(0f, myHorse.GetRotation().eulerAngles.y, 0f);
		ctrlPlayer.SetNavMesEnable(true);
		ctrlPlayer.SetPosition(pos);
		ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);

		myHorse.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
		if (myHorse.bridgeRenderer != null)
		{
			myHorse.bridgeRenderer.SetTransform(null, null);
		}
		// Horse input is cleared so held horse buttons do not carry over.
		InputPool.ClearHorseButtons();
	}

	//骑马时牛仔和马随马的转弯做动作
	public void PlayPlayHorseTurnAni(bool isIdle)
	{
		float yaw = myHorse.GetRotation().eulerAngles.y;
		// DeltaAngle gives the shortest signed change in -180..180, so a wrap such as 359° to 2°
		// reads +3° (a right turn) instead of -357°.
		float delta = Mathf.DeltaAngle(m_fLastHorseYaw, yaw);
		// The baseline is updated before the null guard, so tracking stays current even when
		// nothing can be played.
		m_fLastHorseYaw = yaw;
		if (ctrlPlayer.animationCtrl == null || ctrlPlayer.animationCtrl.charactorHolder == null
			|| myHorse.animationCtrl == null || myHorse.animationCtrl.charactorHolder == null)
		{
			return;
		}

		AnimationType riderAni = AnimationType.Null;
		AnimationType horseAni = AnimationType.Null;
		// Turns under 0.5° per call count as straight; a negative delta is left, a positive one is
		// right.
		if (delta < -0.5f)
		{
			riderAni = isIdle ? AnimationType.horseTurnLeft_idle : AnimationType.horseTurnLeft;
			horseAni = isIdle ? AnimationType.horseTurnLeft_horse_idle : AnimationType.horseTurnLeftHead_horse;
		}
		else if (delta > 0.5f)
		{
			riderAni = isIdle ? AnimationType.horseTurnRight_idle : AnimationType.horseTurnRight;
			horseAni = isIdle ? AnimationType.horseTurnRight_horse_idle : AnimationType.horseTurnRightHead_horse;
		}

		if (riderAni == AnimationType.Null)
		{
			// When not turning, the transition idle starts once; it is skipped if layer 1 has no
			// animation or already plays it.
			if (ctrlPlayer.animationCtrl.GetCurrentAnimationTypeLayer1() != AnimationType.Null
				&& ctrlPlayer.animationCtrl.GetCurrentAnimationTypeLayer1() != AnimationType.horseIdleForTransition)
			{
				ctrlPlayer.animationCtrl.PlayAnimation(1f, 0.2f, AnimationType.horseIdleForTransition, true);
				myHorse.animationCtrl.PlayAnimation(1f, 0.2f, AnimationType.IdleForTransitionHead_horse, true);
			}
			return;
		}
		// The pair restarts only when the rider's layer-1 clip changes, so holding a turn does not
		// restart it each call.
		if (ctrlPlayer.animationCtrl.GetCurrentAnimationTypeLayer1() != riderAni)
		{
			ctrlPlayer.animationCtrl.PlayAnimation(1f, 0.2f, riderAni, true);
			myHorse.animationCtrl.PlayAnimation(1f, 0.2f, horseAni, true);
		}
	}

	//牛仔骑马时的动作跟着马的动作
	public void UpdateRiderAnimation()
	{
		if (ctrlPlayer.animationCtrl == null || ctrlPlayer.animationCtrl.charactorHolder == null
			|| myHorse.animationCtrl == null || myHorse.animationCtrl.charactorHolder == null)
		{
			return;
		}
		AnimationType riderAni;
		// Any other horse clip maps to the rider's ride idle.
		switch (myHorse.animationCtrl.GetCurrentAnimationType())
		{
			case AnimationType.horseWalk_horse:
				riderAni = AnimationType.horseWalk;
				break;
			case AnimationType.horseRun_horse:
				riderAni = AnimationType.horseRun;
				break;
			case AnimationType.horseRush_horse:
				riderAni = AnimationType.horseRush;
				break;
			default:
				riderAni = AnimationType.horseRideIdle01;
				break;
		}
		// The rider clip is replayed only when it differs, so it is not restarted every frame.
		if (ctrlPlayer.animationCtrl.GetCurrentAnimationType() != riderAni)
		{
			ctrlPlayer.animationCtrl.PlayAnimation(1f, 0.2f, riderAni, true);
		}
	}
	#endregion

	#region 小游戏
	//进入小游戏前：下马，马走开，站住
	private void PrepareMiniGame()
	{
		// The cowboy dismounts first, then the flag is cleared. The horse is hidden even when the
		// player was on foot, and all input is cleared.
		if (IsOnHorse())
		{
			SetPlayerOffHorse();
			GameCtrl.GetInstance().SetIsOnHorse(false);
		}
		myHorse.SetActive(false);
		ctrlPlayer.SetCurrentMoveStates(CommonMoveStates.MoveType.Idle, null);
		ctrlPlayer.MountGunToFoot();
		GameCtrl.GetInstance().SetIsHoldingGun(false);
		InputPool.ClearAll();
	}

	//快速开枪：站到开始的位置，换上比赛用的手枪
	public void InitPlayerQuickDraw()
	{
		PrepareMiniGame();

		Transform start = QuickDrawPosCtrl.GetInstance().PlayerStartPos;
		// The same navigation off/on pattern as mounting wraps the teleport.
		ctrlPlayer.SetNavMesEnable(false);
		ctrlPlayer.SetPosition(start.position);
		ctrlPlayer.SetRotation(start.rotation.eulerAngles.y);
		ctrlPlayer.SetNavMesEnable(true);
		ctrlPlayer.PlayQdIdle();

		// Weapons are stashed before GenereQdGun, so the stored references are the player's own.
		SaveWeapons();
		GameCtrl.GetInstance().GenereQdGun();
	}

	public void RecoverPlayerQuickDraw()
	{
		QuickDrawPosCtrl.GetInstance().FinishGame();
		// Weapons are restored after FinishGame.
		RecoverWeapons();
		ctrlPlayer.PlayIdle();
	}

	//飞镖：站住看飞镖靶
	public void InitPlayerDart()
	{
		PrepareMiniGame();
		ctrlPlayer.PlayIdle();
	}

	public void RecoverPlayerDart()
	{
		DartPosCtrl.GetInstance().SetCameraActive(false);
		ctrlPlayer.PlayIdle();
	}

	//赛马结束：马的冲刺时间加满，摄像机不再跟着马的朝向
	public void RecoverPlayerHorseRide()
	{
		// The sprint budget is refilled so the next ride starts full.
		m_dMyCtrlPlayerData.m_tHorseTimeCtrl.Recover();
		GameCtrl.GetInstance().cameraCtrl.cameraTBOrbit.EnableFollowPlayerLook = false;
		UpdateRiderAnimation();
	}

	//收起自己的武器
	private void SaveWeapons()
	{
		m_gSavedGunR = ctrlPlayer.gunR;
		m_gSavedGunL = ctrlPlayer.gunL;
		m_gSavedGunM = ctrlPlayer.gunM;
		m_gSavedKnife = ctrlPlayer.knife;
		// The saved objects are hidden and the fields nulled, so during the mini-game ctrlPlayer
		// holds none of its own weapons.
		SetWeaponActive(false);
		ctrlPlayer.gunR = null;
		ctrlPlayer.gunL = null;
		ctrlPlayer.gunM = null;
		ctrlPlayer.knife = null;
	}

	//换回自己的武器
	private void RecoverWeapons()
	{
		// A right gun that is not the saved one is destroyed before the saved one is put back.
		if (ctrlPlayer.gunR != null && ctrlPlayer.gunR != m_gSavedGunR)
		{
			Object.Destroy(ctrlPlayer.gunR);
		}
		ctrlPlayer.gunR = m_gSavedGunR;
		ctrlPlayer.gunL = m_gSavedGunL;
		ctrlPlayer.gunM = m_gSavedGunM;
		ctrlPlayer.knife = m_gSavedKnife;
		SetWeaponActive(true);
		if (ctrlPlayer.knife != null)
		{
			// SetWeaponActive just showed everything, so the knife is hidden again immediately.
			ctrlPlayer.knife.SetActiveRecursively(false);
		}

		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		// The current gun type comes from realtime data: the gun's type when a gun is in use with
		// an id of 0 or more, otherwise Knife.
		if (data.isUsingGun && data.gun_kind_ID >= 0)
		{
			ctrlPlayer.SetCurrentGunType((GunType)GunLoader.GetGunOriData(data.gun_kind_ID).gun_type);
		}
		else
		{
			ctrlPlayer.SetCurrentGunType(GunType.Knife);
		}
		ctrlPlayer.MountGunToFoot();
		ctrlPlayer.MountKnifeToRightHand();
		ctrlPlayer.UpdateBullets();
	}

	private void SetWeaponActive(bool active)
	{
		GameObject[] weapons = { ctrlPlayer.gunR, ctrlPlayer.gunL, ctrlPlayer.gunM, ctrlPlayer.knife };
		for (int i = 0; i < weapons.Length; i++)
		{
			if (weapons[i] != null)
			{
				weapons[i].SetActiveRecursively(active);
			}
		}
	}
	#endregion

	#region 开枪
	//枪声
	public void PlayGunShootEffect(int gunID)
	{
		GunOriData gunData = GunLoader.GetGunOriData(gunID);
		// Shotgun and rifle bullets get their own sound; every other bullet type plays the pistol
		// sound.
		switch ((BulletType)BulletLoader.GetBulletOriData(gunData.bullet_ID).bullet_type)
		{
			case BulletType.Shotgun:
				AudioController.GetInstance().PlaySound(AudioName.shoot_shotgun, 1.0f);
				break;
			case BulletType.Rilfe:
				AudioController.GetInstance().PlaySound(AudioName.shoot_rifle, 1.0f);
				break;
			default:
				AudioController.GetInstance().PlaySound(AudioName.shoot_pistol, 1.0f);
				break;
		}
	}

	//没有目标或目标已经死了、不见了、跑远了时，找前面最近的敌人
	public void UpdateAimTarget()
	{
		// The current target is kept while it is an active Player with a base, positive blood, and
		// within HeadLookMaxLength (compared squared); otherwise a new one is searched.
		if (AimTargetPlayer != null)
		{
			Player target = FindPlayer(AimTargetPlayer);
			if (target != null && target.IsActive() && target.m_player != null
				&& target.m_player.m_dPlayerBaseData.m_dProperty.m_dCurrentBlood > 0
				&& (target.GetPosition() - ctrlPlayer.GetPosition()).sqrMagnitude <= ParamData.HeadLookMaxLength * ParamData.HeadLookMaxLength)
			{
				return;
			}
		}
		Player enemy = FindAimEnemy();
		// The target is the enemy's UpperArm transform, and the camera target follows the same
		// transform; both become null when no enemy is found.
		AimTargetPlayer = enemy != null ? enemy.UpperArm : null;
		AimTargetForCamera = AimTargetPlayer;
	}

	//前面最近的、还活着的、打得到的(任务人物不挨枪)AI
	private Player FindAimEnemy()
	{
		Player enemy = null;
		// Starting at the maximum length squared limits the search to that radius, and each match
		// shrinks it. With enemies 5 and 3 units ahead, the 3-unit one wins; at equal distances,
		// the later one in the list replaces the earlier.
		float minLenSQ = ParamData.HeadLookMaxLength * ParamData.HeadLookMaxLength;
		Vector3 heading = ctrlPlayer.Heading();
		System.Collections.Generic.List<PlayerBase> list = GameCtrl.GetInstance().GetEnermyActiveList();
		for (int i = 0; i < list.Count; i++)
		{
			Player p = list[i].m_dPlayer;
			// Mission-layer characters and characters with no blood are never picked.
			if (p == null || p.gameObject.layer == GameCtrl.missionPlayerLayer
				|| list[i].m_dPlayerBaseData.m_dProperty.m_dCurrentBlood <= 0)
			{
				continue;
			}
			Vector3 dir = p.GetPosition() - ctrlPlayer.GetPosition();
			dir.y = 0;
			// The positive dot product keeps only enemies in the front half (under 90° from
			// heading), with the offset measured on the horizontal plane.
			if (dir.sqrMagnitude <= minLenSQ && Vector3.Dot(dir.normalized, heading) > 0)
			{
				minLenSQ = dir.sqrMagnitude;
				enemy = p;
			}
		}
		return enemy;
	}

	//枪的动作：拔枪、收枪、开枪、装子弹(骑马时用马上的拔枪收枪动作)
	private enum GunAction
	{
		PullOut,
		PullIn,
		Shoot,
		Reload,
	}

	/// <summary>
	/// Guns other than right and double fall through to the rifle clips. The on-horse flag changes
	/// only the draw, holster and right-hand shoot clips, and reload ignores it.
	/// </summary>
	private AnimationType GetGunAnimation(GunAction action, bool onHorse)
	{
		GunType gunType = ctrlPlayer.GetCurrentGunType();
		switch (action)
		{
			case GunAction.PullOut:
				if (gunType == GunType.RightGun)
					return onHorse ? AnimationType.rightHandsPullOut_02 : AnimationType.rightHandsPullOut_01;
				if (gunType == GunType.DoubleGun)
					return onHorse ? AnimationType.bothHandsPullOut_02 : AnimationType.bothHandsPullOut_01;
				return onHorse ? AnimationType.rifePullgun_02 : AnimationType.rifePullgun_01;
			case GunAction.PullIn:
				if (gunType == GunType.RightGun)
					return onHorse ? AnimationType.rightHandsPullIn_02 : AnimationType.rightHandsPullIn_01;
				if (gunType == GunType.DoubleGun)
					return onHorse ? AnimationType.bothHandsPullIn_02 : AnimationType.bothHandsPullIn_01;
				return onHorse ? AnimationType.rifePullIngun_02 : AnimationType.rifePullIngun_01;
			case GunAction.Shoot:
				if (gunType == GunType.RightGun)
					return onHorse ? AnimationType.rightHandShoot_game : AnimationType.rightHandShoot;
				if (gunType == GunType.DoubleGun)
					return AnimationType.bothHandsShootFront;
				// Shotgun long guns get the _S shoot clip; all other long guns get the _R one.
				return gunType == GunType.LongGunShotgun ? AnimationType.rifeShootFront_S : AnimationType.rifeShootFront_R;
			default:
				if (gunType == GunType.RightGun)
					return AnimationType.rightHandReload;
				if (gunType == GunType.DoubleGun)
					return AnimationType.bothHandsReload;
				return AnimationType.rifeReload_R;
		}
	}

	private void PlayUpperAnimation(AnimationType type)
	{
		if (ctrlPlayer.animationCtrl != null && ctrlPlayer.animationCtrl.charactorHolder != null)
		{
			ctrlPlayer.animationCtrl.PlayAnimation(1f, 0.1f, type, true);
		}
	}

	private BulletType GetUsingBulletType()
	{
		// Bullet type is read from the base gun data of the gun in use, not from the owned-level
		// data used for fire rate and damage.
		GunOriData gunData = GunLoader.GetGunOriData(MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID);
		return (BulletType)BulletLoader.GetBulletOriData(gunData.bullet_ID).bullet_type;
	}

	//拔出枪，拿着枪
	public void PullOutGun(bool onHorse)
	{
		MyCtrlPlayerData data = m_dMyCtrlPlayerData;
		data.IsGunOut = true;
		ctrlPlayer.MountGunToHand();
		PlayUpperAnimation(GetGunAnimation(GunAction.PullOut, onHorse));
		AudioController.GetInstance().PlaySound(GetUsingBulletType() == BulletType.Pistol ?
			AudioName.player_draw_pistol : AudioName.player_draw_shotgun, 1.0f);
		GameCtrl.GetInstance().SetIsHoldingGun(true);
		// Shooting is held off for 0.2 s after drawing, and the holster timer starts so an idle
		// gun is put away after the ParamData pull-in time.
		data.m_tShootRegulator.ResetPeriodTime(0.2f);
		data.m_tPullInRegulator.ResetPeriodTime(onHorse ? ParamData.PullInGunFromAimOnHorse : ParamData.PullInGunFromAim);
	}

	//收起枪
	public void PullInGun(bool onHorse)
	{
		MyCtrlPlayerData data = m_dMyCtrlPlayerData;
		// Returns early if the gun is not out, so repeated calls do not replay the holster
		// animation or sound.
		if (!data.IsGunOut)
		{
			return;
		}
		data.IsGunOut = false;
		ctrlPlayer.MountGunToFoot();
		PlayUpperAnimation(GetGunAnimation(GunAction.PullIn, onHorse));
		AudioController.GetInstance().PlaySound(GetUsingBulletType() == BulletType.Pistol ?
			AudioName.player_hold_pistol : AudioName.player_hold_shotgun, 1.0f);
		GameCtrl.GetInstance().SetIsHoldingGun(false);
	}

	//装子弹：玩家按了装子弹或弹夹空了时开始，装的过程中返回true
	public bool UpdateReload()
	{
		MyCtrlPlayerData data = m_dMyCtrlPlayerData;
		// While a reload runs, this returns true until the timer ends. Then the clip is refilled,
		// the buttons are updated, and false is returned that frame.
		if (data.IsReloading)
		{
			if (!data.m_tReloadRegulator.IsTimeEnd())
			{
				return true;
			}
			data.m_tReloadRegulator.DisableRegulator();
			data.IsReloading = false;
			ctrlPlayer.ReloadBullets();
			UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
			return false;
		}
		bool reload = data.ReadyToReloadBullets || ctrlPlayer.GetClipBullets() <= 0;
		// The button request is consumed on every call, even when the reload cannot start.
		data.ReadyToReloadBullets = false;
		// A reload needs a request or an empty clip, a gun in use, and CanReloadBullets.
		if (!reload || !MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun || !ctrlPlayer.CanReloadBullets())
		{
			return false;
		}
		data.IsReloading = true;
		GunOriData gunData = GunLoader.GetOwnedGunLevelData(MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID);
		// Reload time comes from the owned gun's level data.
		data.m_tReloadRegulator.ResetPeriodTime(gunData.reload_time);
		if (data.IsGunOut)
		{
			// The reload clip plays only with the gun out, and always in its on-foot version.
			PlayUpperAnimation(GetGunAnimation(GunAction.Reload, false));
		}
		switch (GetUsingBulletType())
		{
			case BulletType.Shotgun:
				AudioController.GetInstance().PlaySound(AudioName.reload_shotgun, 1.0f);
				break;
			case BulletType.Rilfe:
				AudioController.GetInstance().PlaySound(AudioName.reload_rifle, 1.0f);
				break;
			default:
				AudioController.GetInstance().PlaySound(AudioName.reload_pistol, 1.0f);
				break;
		}
		return true;
	}

	//拿着枪时：按着开枪键就按枪的射速开枪，一段时间不开枪返回false(该收枪了)
	public bool UpdateShoot(bool onHorse)
	{
		MyCtrlPlayerData data = m_dMyCtrlPlayerData;
		// Aim is refreshed first. Then an active reload returns true and pushes back the holster
		// timer, so the gun stays out while reloading.
		UpdateAimTarget();
		if (UpdateReload())
		{
			data.m_tPullInRegulator.ResetPeriodTime(onHorse ? ParamData.PullInGunFromAimOnHorse : ParamData.PullInGunFromAim);
			return true;
		}
		// Without a gun in use or bullets for the gun type, this returns false, which means the
		// gun should be put away.
		if (!MyPlayerLoader.GetMyPlayerRealtimeData().isUsingGun || !ctrlPlayer.HasBulletsGunType())
		{
			return false;
		}
		if (InputPool.buttonShootClicked || InputPool.buttonShootPressing)
		{
			data.m_tPullInRegulator.ResetPeriodTime(onHorse ? ParamData.PullInGunFromAimOnHorse : ParamData.PullInGunFromAim);
			if (data.m_tShootRegulator.IsTimeEnd() && ctrlPlayer.GetClipBullets() > 0)
			{
				// Clearing the click means a tap fires once, while holding the button keeps firing
				// at the gun's rate.
				InputPool.buttonShootClicked = false;
				if (!onHorse && AimTargetPlayer != null)
				{
					// The cowboy turns to face the target before firing only when on foot.
					ctrlPlayer.SetRotation(AimTargetPlayer.position - ctrlPlayer.GetPosition());
				}
				PlayUpperAnimation(GetGunAnimation(GunAction.Shoot, onHorse));
				ShootOnce();
				GunOriData gunData = GunLoader.GetOwnedGunLevelData(MyPlayerLoader.GetMyPlayerRealtimeData().gun_kind_ID);
				// The fire interval is the gun's shoot_time with a 0.1 s floor, so at most ten
				// shots per second; for example, shoot_time 0.05 still waits 0.1 s.
				data.m_tShootRegulator.ResetPeriodTime(Mathf.Max(0.1f, gunData.shoot_time));
			}
			return true;
		}
		// Without input, this keeps returning true until the holster timer ends.
		return !data.m_tPullInRegulator.IsTimeEnd();
	}

	//同时播放牛仔和马的动作，返回牛仔动作的时间
	public float PlayRiderAndHorseAnimation(AnimationType rider, AnimationType horse)
	{
		// Returns 0 when the cowboy has no animation holder; layer 1 is stopped before each clip.
		float time = 0f;
		if (ctrlPlayer.animationCtrl != null && ctrlPlayer.animationCtrl.charactorHolder != null)
		{
			ctrlPlayer.animationCtrl.StopAnimationLayer1();
			ctrlPlayer.animationCtrl.PlayAnimation(1f, 0.1f, rider, true);
			time = ctrlPlayer.animationCtrl.GetAnimationTime(rider);
		}
		if (myHorse.animationCtrl != null && myHorse.animationCtrl.charactorHolder != null)
		{
			myHorse.animationCtrl.StopAnimationLayer1();
			myHorse.animationCtrl.PlayAnimation(1f, 0.1f, horse, true);
		}
		return time;
	}

	//马死了：牛仔摔下来，换一匹新马
	public void FallOffDeadHorse()
	{
		// The order is: holster as on horse, dismount, clear the flag, report the horse's death,
		// and send BeingRide to the horse's base. Then the cowboy goes idle on foot with the foot
		// camera and state.
		PullInGun(true);
		SetPlayerOffHorse();
		GameCtrl.GetInstance().SetIsOnHorse(false);
		GameCtrl.GetInstance().MyHorseDie();
		if (myHorse.m_player != null)
		{
			MessageDispatcher.Instance.DispatchMsg(ID(), myHorse.m_player.ID(), FSMMessageType.BeingRide);
		}
		ctrlPlayer.MountGunToFoot();
		ctrlPlayer.PlayIdle();
		GameCtrl.GetInstance().cameraCtrl.SetTarget(CameraTBOrbitPos.RunWithoutHorse, 1.0f);
		m_pStateMachine.ChangeState(MyCtrlPlayerStates.RunWithoutHorseState.Instance);
	}

	//开一枪：用掉一颗子弹，向瞄准的目标(没有目标时向摄像机看的方向)打过去
	public void ShootOnce()
	{
		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		GunOriData gunData = GunLoader.GetOwnedGunLevelData(data.gun_kind_ID);
		ctrlPlayer.UseOneBullet();
		UI_Manage.GetInstance().uiPlayingUICreator.CheckShootAndReloadButton();
		PlayGunShootEffect(data.gun_kind_ID);
		// AddHitSumNum runs for every shot, hit or miss.
		MissionCtrl.GetInstance().m_dMissionSpecialData.AddHitSumNum();

		// Shots start at the upper arm, or 1.4 units above the position when there is no upper
		// arm.
		Vector3 origin = ctrlPlayer.UpperArm != null ? ctrlPlayer.UpperArm.position : ctrlPlayer.GetPosition() + Vector3.up * 1.4f;
		Vector3 dir;
		if (AimTargetPlayer != null)
		{
			//瞄准上臂；和敌人打中主角时一样(BulletTailFactory)，五枪里有一枪打向头
			Player target = FindPlayer(AimTargetPlayer);
			// Random.value < 0.2 sends about one shot in five to the head collider's center when
			// the target has one; the rest go to the aimed upper arm.
			bool toHead = target != null && target.headBoxCollider != null && Random.value < 0.2f;
			dir = (toHead ? target.headBoxCollider.bounds.center : AimTargetPlayer.position) - origin;
		}
		else
		{
			Camera cam = GameCtrl.GetInstance().cameraCtrl.MainCamera;
			// Without a target, the shot follows the camera's forward, or the cowboy's heading
			// when there is no camera.
			dir = cam != null ? cam.transform.forward : ctrlPlayer.Heading();
		}

		RaycastHit hit;
		// Only the first collider on GunHitLayer within gun_range is hit; a miss does nothing
		// more.
		if (Physics.Raycast(origin, dir, out hit, gunData.gun_range, GameCtrl.GunHitLayer))
		{
			BulletType bulletType = (BulletType)BulletLoader.GetBulletOriData(gunData.bullet_ID).bullet_type;
			HitCollider(hit.collider, hit.point, gunData.gun_atk, bulletType);
		}
	}

	private void HitCollider(Collider collider, Vector3 point, int attack, BulletType bulletType)
	{
		// Checked in order: collectable, shooting-practice target, then a character found up the
		// parent chain; the first match ends the method.
		ColliderCollectable collectable = collider.GetComponent<ColliderCollectable>();
		if (collectable != null)
		{
			collectable.Hit();
			return;
		}
		ShootTargetCollider shootTarget = collider.GetComponent<ShootTargetCollider>();
		if (shootTarget != null)
		{
			GameCtrl.GetInstance().ShootPracticeGunHit(shootTarget);
			return;
		}
		Player target = FindPlayer(collider.transform);
		if (target == null)
		{
			return;
		}
		bool isHead = collider == target.headBoxCollider;
		MissionSpecialData specialData = MissionCtrl.GetInstance().m_dMissionSpecialData;
		specialData.AddHitNum(isHead);
		specialData.SetCurHitGunType(bulletType);
		if (isHead)
		{
			UI_Manage.GetInstance().uiPlayingUICreator.ShowHeadshoot();
		}
		// Head hits multiply attack by GunHitHeadHurtRadio; for example, attack 40 with a ratio of
		// 2 gives 80 before the bonus in HurtPlayer.
		float damage = attack * (isHead ? ParamData.GunHitHeadHurtRadio : 1f);
		HurtPlayer(target, isHead ? ColliderBodyParts.Head : ColliderBodyParts.Body, damage, point, false);
	}

	//刀砍：前面刀够得着的敌人都受伤
	public void KnifeAttack()
	{
		// The knife-use flag and the swing sound happen even when nothing is hit.
		MissionCtrl.GetInstance().m_dMissionSpecialData.SetHasUsedKnife();
		AudioController.GetInstance().PlaySound(AudioName.player_knife_swing, 1.0f);
		int attack = KnifeAttackPower();
		float rangeSq = ParamData.knifeAttakRange * ParamData.knifeAttakRange;
		Vector3 myPos = ctrlPlayer.GetPosition();
		Vector3 heading = ctrlPlayer.Heading();
		// Heading and offsets are flattened, so height differences do not matter. Vector3.Angle
		// returns 0–180°, so knifeAttakAngle acts as the half-angle of the cone.
		heading.y = 0f;
		System.Collections.Generic.List<PlayerBase> enemies = GameCtrl.GetInstance().GetEnermyActiveList();
		for (int i = enemies.Count - 1; i >= 0; i--)
		{
			Player enemy = enemies[i].m_dPlayer;
			if (enemy == null)
			{
				continue;
			}
			Vector3 dir = enemy.GetPosition() - myPos;
			dir.y = 0f;
			// A dead enemy in range still gets the stab sound, and HurtPlayer then ignores it.
			if (dir.sqrMagnitude <= rangeSq && Vector3.Angle(heading, dir) <= ParamData.knifeAttakAngle)
			{
				AudioController.GetInstance().PlaySound(AudioName.player_knife_stab, 1.0f);
				Vector3 point = enemy.UpperArm != null ? enemy.UpperArm.position : enemy.GetPosition();
				HurtPlayer(enemy, ColliderBodyParts.Body, attack, point, true);
			}
		}
	}

	//刀的攻击力：当前的刀在刀子数据里的攻击，没有时和主角的手枪一样
	private int KnifeAttackPower()
	{
		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		// Attack comes from the player's pistol when pistol_ID is 0 or more, otherwise from gun_ID
		// in the player's base data.
		int gunID = data.pistol_ID >= 0 ? data.pistol_ID : MyPlayerLoader.GetMyPlayerOriData().gun_ID;
		return GunLoader.GetGunOriData(gunID).gun_atk;
	}

	//打中人物：扣血，血条，溅血，通知它被打中
	private void HurtPlayer(Player target, ColliderBodyParts part, float damage, Vector3 point, bool byKnife)
	{
		// The cowboy, his horse, objects without a base, and targets already at zero blood are all
		// ignored.
		if (target == ctrlPlayer || target == myHorse || target.m_player == null)
		{
			return;
		}
		PlayerProperty property = target.m_player.m_dPlayerBaseData.m_dProperty;
		if (property.m_dCurrentBlood <= 0)
		{
			return;
		}
		// Full blood is recorded before damage, so a kill from full counts as a one-shot kill.
		bool fullBlood = property.m_dCurrentBlood >= property.m_dMaxBlood;
		// Damage is scaled by 1 + AllDamageUp, rounded, and kept at least 1: 30 with a 0.2 bonus
		// gives 36, and 0.3 rounds to 0 so it becomes 1.
		int hurt = Mathf.Max(1, Mathf.RoundToInt(damage * (1f + m_dMyCtrlPlayerData.m_dPropertyAdd.AllDamageUp)));
		// Blood is clamped at 0.
		property.m_dCurrentBlood = Mathf.Max(0, property.m_dCurrentBlood - hurt);
		if (target.Neck != null)
		{
			UI_Manage.GetInstance().uiPlayingUIBloods.SetCurrentBlood(target.Neck, property.m_dCurrentBlood, property.m_dMaxBlood);
		}
		GunParticalEffectsCtrl.GetInstance().PlayEffect(Effects.GunHitBlood,
			new EffectParam(point, Vector3.zero, 1f, null, ScenePosType.Null, false));

		if (property.m_dCurrentBlood <= 0)
		{
			MissionSpecialData specialData = MissionCtrl.GetInstance().m_dMissionSpecialData;
			// The kill count is given whether the player was riding, and knife kills are counted
			// separately.
			specialData.AddKillEnemyNum(IsOnHorse());
			if (fullBlood)
			{
				specialData.SetKillEnemyOneShoot(true);
			}
			if (byKnife)
			{
				specialData.AddKnifeKillNum();
			}
		}
		//马的状态机只在收到Die时死去(再让骑手落马)
		bool horseDies = target.m_player is Horse && property.m_dCurrentBlood <= 0;
		// The body part goes with the telegram as an int.
		MessageDispatcher.Instance.DispatchMsg(ID(), target.m_player.ID(), horseDies ? FSMMessageType.Die : FSMMessageType.BeHit, (int)part);
	}

	//碰撞体所属的人物
	private static Player FindPlayer(Transform t)
	{
		// Walks up from the transform and returns the first Player found, or null past the root.
		while (t != null)
		{
			Player player = t.GetComponent<Player>();
			if (player != null)
			{
				return player;
			}
			t = t.parent;
		}
		return null;
	}
	#endregion
}
