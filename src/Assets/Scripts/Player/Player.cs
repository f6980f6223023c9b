/*
 * Drives one character in the scene on behalf of the state-machine entity in m_player, which
 * InitPlayer creates. It covers model bones, position, turning, movement animation, head look,
 * weapons and the main player's bullet counts. SetPlayerBones should run first: each bone it
 * cannot find falls back to the model root, and weapon mounts fall back to Root or this transform.
 * SetCurrentMoveStates chooses how the character moves, and MyUpdate advances that movement once
 * per frame while easing toward the rotation that RotateToDes, RotateToDir or joystick steering
 * set. LateUpdate then turns the head on top of the animated pose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//场景里的一个人物(牛仔、马、NPC、敌人、动物)：模型的骨骼挂点、移动、转向、动作、武器。
//驱动它的状态机实体是m_player(PlayerBase)
public class Player : MonoBehaviour
{
	//枪挂的位置
	public enum GunMountPos
	{
		DoubleFoots,	//两把手枪挂在两脚
		MiddleBack,		//长枪背在背上
		RightFoot,		//手枪挂在右脚
		RightHand,		//手枪拿在右手
	}

	/// <summary>
	/// Set by PlayerBase's constructor and null until an entity exists; GetAnimalType and the
	/// zombie animation choices check for null before reading its AI data.
	/// </summary>
	[NonSerialized]
	public PlayerBase m_player;
	/// <summary>
	/// PlayerData's constructor gives the steer data the same PlayerMaxSpeed object as
	/// m_dMoveParam, so changing the speed fields here also changes acceleration in UpdateRockCtrl.
	/// </summary>
	[NonSerialized]
	public PlayerData m_dPlayerData = new PlayerData();

	//马的缰绳
	public BridgeRenderer bridgeRenderer;

	[NonSerialized]
	public GameObject Shadow;

	//武器
	[NonSerialized]
	public GameObject gunR;
	/// <summary>
	/// gunL is used only for two pistols: it goes on the left foot when holstered and on the
	/// left-hand bone for DoubleGun.
	/// </summary>
	[NonSerialized]
	public GameObject gunL;
	/// <summary>
	/// The long gun goes on the back mount when holstered and on the front mount when a shotgun or
	/// rifle is drawn.
	/// </summary>
	[NonSerialized]
	public GameObject gunM;
	[NonSerialized]
	public GameObject knife;

	//碰撞区域(GameRegion.SetColliderRegion设置)
	[NonSerialized]
	public BoxCollider headBoxCollider;
	[NonSerialized]
	public BoxCollider bodyBoxCollider;
	/// <summary>
	/// DisableMoveCollider and EnableMoveCollider toggle this collider on its own;
	/// DisableAllCollider also turns off the head and body boxes.
	/// </summary>
	[NonSerialized]
	public Collider MoveCollider;

	//RotateToDes/RotateToDir是否随时间转过去
	[NonSerialized]
	public bool EnableTimeRotate = true;

	//骨骼
	[NonSerialized]
	public Transform Root;
	[NonSerialized]
	public Transform UpHalfBody;
	[NonSerialized]
	public Transform UpperArm;
	[NonSerialized]
	public Transform Neck;
	/// <summary>
	/// Equals Root when the model has no head bone, and UpdateLook skips in that case.
	/// </summary>
	[NonSerialized]
	public Transform Head;
	[NonSerialized]
	public Transform LLeg;
	[NonSerialized]
	public Transform RLeg;
	[NonSerialized]
	public Transform DrinkHands;
	[NonSerialized]
	public Transform HorseHeadTransform;
	[NonSerialized]
	public Transform HumanHangParent;
	[NonSerialized]
	public Transform Groom_show;

	//人物转身的速度(度/秒)
	private const float RotateSpeed = 540f;
	//到达目的地的距离
	private const float ArriveDistance = 0.3f;

	/// <summary>
	/// Added to the model if it is missing. While it is null, every gun and knife mount falls back
	/// to Root or this transform.
	/// </summary>
	private BonesReference m_dBones;
	/// <summary>
	/// Selects the idle, walk, run, talk, show and death clips. It stays Null until SetPlayerBones,
	/// and Null yields AnimationType.Null for idle, walk and run, so no move animation plays.
	/// </summary>
	private ModelBonesType m_eModelType = ModelBonesType.Null;
	private GunType m_eCurrentGunType = GunType.RightGun;

	private AnimationCtrl m_pAnimationCtrl;
	private NavMeshAgent m_pNavMeshAgent;

	//移动
	private CommonMoveStates.MoveType m_eMoveType = CommonMoveStates.MoveType.Idle;
	/// <summary>
	/// Read only while the move type is ArriveNoAnimation.
	/// </summary>
	private ArriveParam m_dArriveParam;
	private float m_fNavSpeed;
	private Vector3 m_vDestination;
	/// <summary>
	/// When false, IsArriveXZ reports arrival, so NavAgentMove does not count as moving until
	/// SetNavMesDestination sets a target.
	/// </summary>
	private bool m_bHasDestination;
	/// <summary>
	/// Joystick speed in units per second, ramped by the steer data and reset to 0 on every
	/// move-type change.
	/// </summary>
	private float m_fCurSpeed;
	/// <summary>
	/// Last non-zero joystick direction. It is kept after the stick is released, so the character
	/// slides along it while slowing to a stop.
	/// </summary>
	private Vector3 m_vMoveDir;
	/// <summary>
	/// -1 cannot match Time.frameCount, so the first MyUpdate call always runs.
	/// </summary>
	private int m_iLastMoveFrame = -1;

	//随时间转向
	private Quaternion m_qTargetRotation = Quaternion.identity;
	/// <summary>
	/// Cleared by both SetRotation overloads and by MyUpdate once the turn is within 0.5 degrees.
	/// </summary>
	private bool m_bRotating;

	//注视
	private bool m_bHeadLook;
	private bool m_bGunLook;
	/// <summary>
	/// UpdateLook does nothing while Time.time is below this.
	/// </summary>
	private float m_fLookDisableTime;
	/// <summary>
	/// Next Time.time at which the look target is searched again; SetHeadLookParam sets it to 0 to
	/// force a search on the next frame.
	/// </summary>
	private float m_fLookUpdateTime;
	private Player m_pLookTarget;

	/// <summary>
	/// Filled by FindSkinMeshRenders and rebuilt by SetShadowEnable whenever an entry has been
	/// destroyed.
	/// </summary>
	private List<SkinnedMeshRenderer> m_lSkinMeshRenders = new List<SkinnedMeshRenderer>();

	public AnimationCtrl animationCtrl
	{
		get
		{
			// Unity's null check is also true for a destroyed component, so the lookup runs again
			// in that case, and on every access while the component is absent.
			if (m_pAnimationCtrl == null)
			{
				m_pAnimationCtrl = GetComponent<AnimationCtrl>();
			}
			return m_pAnimationCtrl;
		}
	}

	public NavMeshAgent navMeshAgent
	{
		get
		{
			if (m_pNavMeshAgent == null)
			{
				m_pNavMeshAgent = GetComponent<NavMeshAgent>();
			}
			return m_pNavMeshAgent;
		}
	}

	#region 初始化
	//建立驱动人物的实体(实体的构造函数把自己设为m_player)，牛仔(决斗的对手)是持枪的敌对NPC
	public void InitPlayer(PlayerBaseType type)
	{
		// Cowboy, EnemyNPC and any other type without its own case fall to the default and get an
		// EnemyNPC entity; each entity starts in the Init state of its own type.
		switch (type)
		{
			case PlayerBaseType.Horse:
				new Horse(type, this, HorseStates.Init.Instance);
				break;
			case PlayerBaseType.Zombies:
				new Zombies(type, this, ZombiesStates.Init.Instance);
				break;
			case PlayerBaseType.Ogre:
				new Ogre(type, this, OgreStates.Init.Instance);
				break;
			case PlayerBaseType.Animal:
				new Animal(type, this, AnimalStates.Init.Instance);
				break;
			case PlayerBaseType.NonPermanentNpc:
				new NonPermanentNpc(type, this, NonPermanentNpcStates.Init.Instance);
				break;
			case PlayerBaseType.MissionPerson:
				new MissionPerson(type, this, MissionPersonStates.Init.Instance);
				break;
			default:
				new EnemyNPC(type, this, EnemyNPCStates.Init.Instance);
				break;
		}
	}

	//找到模型的骨骼挂点，没有的挂点用模型的根
	public void SetPlayerBones(Transform model, ModelBonesType type)
	{
		m_eModelType = type;
		m_dBones = model.GetComponent<BonesReference>();
		if (m_dBones == null)
		{
			m_dBones = model.gameObject.AddComponent<BonesReference>();
		}
		// The horse rig's root bone has a different name. InitBones runs only when that child
		// exists and receives the lower-cased type name, for example Horse gives "horse".
		string skeleton = type == ModelBonesType.Horse ? "horse:Bip001" : "Bip001";
		if (model.FindChild(skeleton) != null)
		{
			m_dBones.InitBones(model, type.ToString().ToLower());
		}
		// Assigned after any InitBones call, so it ends up as the passed model.
		m_dBones.Root = model;

		Root = model;
		// Must follow the Root assignment, because BoneOrRoot substitutes Root for each bone the
		// component left null. After this, every public bone field is non-null.
		UpHalfBody = BoneOrRoot(m_dBones.UpHalfBody);
		UpperArm = BoneOrRoot(m_dBones.UpperArm);
		Neck = BoneOrRoot(m_dBones.Neck);
		Head = BoneOrRoot(m_dBones.Head);
		LLeg = BoneOrRoot(m_dBones.LLeg);
		RLeg = BoneOrRoot(m_dBones.RLeg);
		// The drinking hands use the right-hand bone.
		DrinkHands = BoneOrRoot(m_dBones.RHand);
		HorseHeadTransform = BoneOrRoot(m_dBones.HorseHeadTransform);
		HumanHangParent = BoneOrRoot(m_dBones.HumanHangParent);
		Groom_show = BoneOrRoot(m_dBones.Groom_show);
	}

	private Transform BoneOrRoot(Transform bone)
	{
		return bone != null ? bone : Root;
	}

	/// <summary>
	/// Unlike BoneOrRoot, this also covers the case before SetPlayerBones, when Root is still null,
	/// by falling back to this GameObject's transform.
	/// </summary>
	private Transform Mount(Transform bone)
	{
		if (bone != null)
		{
			return bone;
		}
		return Root != null ? Root : transform;
	}

	private AnimalType GetAnimalType()
	{
		return m_player != null ? m_player.m_dPlayerBaseData.m_dAIdata.animalType : AnimalType.Null;
	}

	/// <summary>
	/// Every animation call is guarded by this. Without a controller, animations are skipped
	/// silently, the duel "finished" and "reached" queries return true, and the timed plays return
	/// 0.
	/// </summary>
	private bool HasAnimation()
	{
		return animationCtrl != null && animationCtrl.charactorHolder != null;
	}
	#endregion

	#region 位置与方向
	public Vector3 GetPosition()
	{
		return transform.position;
	}

	public void SetPosition(Vector3 pos)
	{
		// With an enabled agent the move goes through Warp, which relocates the agent together
		// with its transform; otherwise the transform is set directly.
		if (navMeshAgent != null && navMeshAgent.enabled)
		{
			navMeshAgent.Warp(pos);
		}
		else
		{
			transform.position = pos;
		}
	}

	public Quaternion GetRotation()
	{
		return transform.rotation;
	}

	//立即转到y角度
	public void SetRotation(float y)
	{
		transform.rotation = Quaternion.Euler(0f, y, 0f);
		// Clearing the pending timed turn keeps MyUpdate from rotating away from this immediate
		// rotation on the next frame.
		m_bRotating = false;
	}

	//立即转向dir
	public void SetRotation(Vector3 dir)
	{
		// Flattened to the ground plane. A vertical or zero direction (squared length of 0.0001 or
		// less) is ignored, leaving both the rotation and any pending turn as they are.
		dir.y = 0f;
		if (dir.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.LookRotation(dir);
			m_bRotating = false;
		}
	}

	//随时间转到y角度
	public void RotateToDes(float y)
	{
		// Only records the target; MyUpdate turns at 540 degrees per second, so a 180-degree turn
		// takes about 0.33 s. While EnableTimeRotate is false the target waits, neither applied
		// nor cleared.
		m_qTargetRotation = Quaternion.Euler(0f, y, 0f);
		m_bRotating = true;
	}

	//随时间转向dir
	public void RotateToDir(Vector3 dir)
	{
		dir.y = 0f;
		if (dir.sqrMagnitude > 0.0001f)
		{
			m_qTargetRotation = Quaternion.LookRotation(dir);
			m_bRotating = true;
		}
	}

	//转向摄像机看的方向
	public void RotateToCameraDir()
	{
		Camera cam = GetMainCamera();
		if (cam != null)
		{
			// Goes through RotateToDir, so a camera looking straight down produces no turn.
			RotateToDir(cam.transform.forward);
		}
	}

	public Vector3 Heading()
	{
		return transform.forward;
	}

	public void SetNavMesEnable(bool enable)
	{
		if (navMeshAgent != null)
		{
			navMeshAgent.enabled = enable;
		}
	}

	public void SetNavMesDestination(Vector3 pos)
	{
		// Call this after SetCurrentMoveStates(NavAgentMove), which clears the destination and
		// sets m_fNavSpeed. The destination is stored even with no enabled agent, so IsArriveXZ
		// still measures against it.
		m_vDestination = pos;
		m_bHasDestination = true;
		if (navMeshAgent != null && navMeshAgent.enabled)
		{
			navMeshAgent.speed = m_fNavSpeed;
			navMeshAgent.SetDestination(pos);
		}
	}

	//水平方向到达了目的地
	public bool IsArriveXZ()
	{
		if (!m_bHasDestination)
		{
			return true;
		}
		Vector3 pos = transform.position;
		Vector3 des = m_vDestination;
		pos.y = 0f;
		des.y = 0f;
		// Height is ignored. The squared horizontal distance is compared with 0.3 × 0.3 = 0.09, so
		// a point 0.25 away counts as arrived and one 0.35 away does not.
		return (pos - des).sqrMagnitude <= ArriveDistance * ArriveDistance;
	}

	public bool IsMoving()
	{
		// Joystick movement counts by speed, agent and arrive movement by distance to the
		// destination, and Idle never counts as moving.
		switch (m_eMoveType)
		{
			case CommonMoveStates.MoveType.RockCtrl:
				return m_fCurSpeed > 0.01f;
			case CommonMoveStates.MoveType.NavAgentMove:
			case CommonMoveStates.MoveType.ArriveNoAnimation:
				return !IsArriveXZ();
			default:
				return false;
		}
	}

	public void SetActive(bool active)
	{
		gameObject.SetActiveRecursively(active);
	}

	public bool IsActive()
	{
		return gameObject.active;
	}
	#endregion

	#region 移动
	//设置移动方式：NavAgentMove的参数是速度，ArriveNoAnimation的参数是ArriveParam；走着停下时换成站立动作
	public void SetCurrentMoveStates(CommonMoveStates.MoveType type, object param = null)
	{
		// Captured before the type changes. Only a switch to Idle from joystick or agent movement
		// restores the idle clip, so going Idle from ArriveNoAnimation leaves the current
		// animation playing.
		bool wasMoving = m_eMoveType == CommonMoveStates.MoveType.RockCtrl || m_eMoveType == CommonMoveStates.MoveType.NavAgentMove;
		// Clears any agent path, even when switching to NavAgentMove again, so a new destination
		// must be set afterwards.
		StopNav();
		m_fCurSpeed = 0f;
		m_eMoveType = type;
		switch (type)
		{
			case CommonMoveStates.MoveType.Idle:
				m_bHasDestination = false;
				if (wasMoving)
				{
					PlayMoveAnimation(GetIdleAnimation());
				}
				break;
			case CommonMoveStates.MoveType.RockCtrl:
				m_bHasDestination = false;
				break;
			case CommonMoveStates.MoveType.NavAgentMove:
				// Convert.ToSingle accepts any boxed number; without one the walk speed is used.
				// The clip is picked from this speed: with the default limits 1.5 and 4, a param
				// of 3 is above the 2.75 midpoint and plays run.
				m_fNavSpeed = param != null ? Convert.ToSingle(param) : m_dPlayerData.m_dMoveParam.m_dMaxSpeed.MaxWalkSpeed;
				m_bHasDestination = false;
				PlayMoveAnimation(GetSpeedAnimation(m_fNavSpeed));
				break;
			case CommonMoveStates.MoveType.ArriveNoAnimation:
				// A param that is not an ArriveParam becomes null. That leaves no destination, so
				// IsArriveXZ reports arrival and UpdateArrive does nothing.
				m_dArriveParam = param as ArriveParam;
				m_bHasDestination = m_dArriveParam != null;
				if (m_bHasDestination)
				{
					m_vDestination = m_dArriveParam.target;
				}
				break;
		}
	}

	private void StopNav()
	{
		if (navMeshAgent != null && navMeshAgent.enabled)
		{
			navMeshAgent.ResetPath();
		}
	}

	//本帧的移动与转向，只做一次
	public void MyUpdate()
	{
		// Update also calls this method, so the frame check keeps a second call in the same frame
		// from moving or turning the character twice.
		if (m_iLastMoveFrame == Time.frameCount)
		{
			return;
		}
		m_iLastMoveFrame = Time.frameCount;

		// NavAgentMove is not stepped here, because the agent moves the transform itself.
		switch (m_eMoveType)
		{
			case CommonMoveStates.MoveType.RockCtrl:
				UpdateRockCtrl();
				break;
			case CommonMoveStates.MoveType.ArriveNoAnimation:
				UpdateArrive();
				break;
		}

		if (m_bRotating && EnableTimeRotate)
		{
			// Each frame turns at most 540 × deltaTime degrees, which is 9 degrees at 60 fps. The
			// turn stops once within 0.5 degrees, without snapping the rest of the way.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, m_qTargetRotation, RotateSpeed * Time.deltaTime);
			if (Quaternion.Angle(transform.rotation, m_qTargetRotation) < 0.5f)
			{
				m_bRotating = false;
			}
		}
	}

	//主角和马由GameCtrl更新，其余的人物自己更新
	void Update()
	{
		MyUpdate();
	}

	/// <summary>
	/// Runs after animation has posed the bones, so the head rotation set by UpdateLook is not
	/// replaced by this frame's animation.
	/// </summary>
	void LateUpdate()
	{
		UpdateLook();
	}

	//摇杆控制：摇杆相对摄像机的方向走或跑，马按住冲刺键冲刺
	private void UpdateRockCtrl()
	{
		PlayerMaxSpeed maxSpeed = m_dPlayerData.m_dMoveParam.m_dMaxSpeed;
		// The stick offset counts only while it is touched; otherwise it is zero, targetSpeed
		// stays 0 and the character slows down along its last direction.
		Vector2 rock = InputPool.IsTouchingRock ? InputPool.RockTouchingPos : Vector2.zero;
		float targetSpeed = 0f;
		if (rock.sqrMagnitude > 0.0001f)
		{
			// The squared stick length against ParamData.RockerForRunSqr picks run or walk speed,
			// and the sprint button overrides both only when CanSprint is set.
			targetSpeed = rock.sqrMagnitude >= ParamData.RockerForRunSqr ? maxSpeed.MaxRunSpeed : maxSpeed.MaxWalkSpeed;
			if (maxSpeed.CanSprint && InputPool.buttonHorseSprint)
			{
				targetSpeed = maxSpeed.MaxSprintSpeed;
			}

			// Stick axes map onto the camera's flattened right and forward, or onto the world axes
			// with no camera; for example, stick (1, 0) moves toward the camera's right.
			Vector3 forward = Vector3.forward;
			Vector3 right = Vector3.right;
			Camera cam = GetMainCamera();
			if (cam != null)
			{
				forward = cam.transform.forward;
				right = cam.transform.right;
			}
			forward.y = 0f;
			right.y = 0f;
			Vector3 dir = right.normalized * rock.x + forward.normalized * rock.y;
			if (dir.sqrMagnitude > 0.0001f)
			{
				m_vMoveDir = dir.normalized;
				m_qTargetRotation = Quaternion.LookRotation(m_vMoveDir);
				m_bRotating = true;
			}
		}

		// For example, from 0 toward a run speed of 4 with NormalAcc 5, a 0.02 s frame adds 0.1,
		// so the character reaches full run in about 0.8 s.
		m_fCurSpeed = m_dPlayerData.steering.m_dSteerData.Accelerate(m_fCurSpeed, targetSpeed, Time.deltaTime);
		if (m_fCurSpeed > 0.01f)
		{
			Vector3 heading = m_vMoveDir.sqrMagnitude > 0.0001f ? m_vMoveDir : transform.forward;
			Vector3 pos = transform.position + heading * m_fCurSpeed * Time.deltaTime;
			// When MathfVec.SampleNavMesh returns false the step is discarded and speed drops to
			// 0; otherwise the position it leaves in pos is used.
			if (MathfVec.SampleNavMesh(ref pos, GameCtrl.NavMeshAllMask))
			{
				transform.position = pos;
			}
			else
			{
				m_fCurSpeed = 0f;
			}
		}
		// Runs every frame, so the idle, walk or run clip follows the speed as it ramps.
		PlayMoveAnimation(GetSpeedAnimation(m_fCurSpeed));
	}

	//直接移到ArriveParam的目标点，越近越慢
	private void UpdateArrive()
	{
		if (m_dArriveParam == null || IsArriveXZ())
		{
			return;
		}
		Vector3 toTarget = m_dArriveParam.target - transform.position;
		toTarget.y = 0f;
		float dist = toTarget.magnitude;
		// Speed is the smaller of the param speed and distance / (deceleration × 0.3), so it slows
		// near the target. For example, distance 1.2 with a deceleration value of 2 and speed 5
		// gives min(5, 2) = 2.
		float speed = Mathf.Min(m_dArriveParam.speed, dist / ((float)m_dArriveParam.deceleration * 0.3f));
		// A floor of 0.1 units per second keeps the last stretch moving. When a step would reach
		// the target, X and Z snap onto it and the current height is kept.
		float step = Mathf.Max(speed, 0.1f) * Time.deltaTime;
		Vector3 pos = transform.position;
		if (step >= dist)
		{
			pos.x = m_dArriveParam.target.x;
			pos.z = m_dArriveParam.target.z;
		}
		else
		{
			pos += toTarget / dist * step;
		}
		transform.position = pos;
	}

	private Camera GetMainCamera()
	{
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		if (gameCtrl != null && gameCtrl.cameraCtrl != null && gameCtrl.cameraCtrl.MainCamera != null)
		{
			return gameCtrl.cameraCtrl.MainCamera;
		}
		return Camera.main;
	}
	#endregion

	#region 动作
	private void PlayMoveAnimation(AnimationType type)
	{
		if (!HasAnimation() || type == AnimationType.Null)
		{
			return;
		}
		// PlayAnimation is called only when a different type is current or the clip has stopped,
		// so calling this every frame with the same type does not restart it.
		if (animationCtrl.GetCurrentAnimationType() != type || !animationCtrl.IsPlaying(type))
		{
			animationCtrl.PlayAnimation(1f, 0.2f, type, true);
		}
	}

	/// <summary>
	/// With the default limits 1.5 and 4: at most 0.01 gives idle, up to 2.75 gives walk, above
	/// that gives run, and above 4.01 with CanSprint gives horse rush for a horse or run for other
	/// models.
	/// </summary>
	private AnimationType GetSpeedAnimation(float speed)
	{
		PlayerMaxSpeed maxSpeed = m_dPlayerData.m_dMoveParam.m_dMaxSpeed;
		if (speed <= 0.01f)
		{
			return GetIdleAnimation();
		}
		if (maxSpeed.CanSprint && speed > maxSpeed.MaxRunSpeed + 0.01f)
		{
			return m_eModelType == ModelBonesType.Horse ? AnimationType.horseRush_horse : GetRunAnimation();
		}
		if (speed > (maxSpeed.MaxWalkSpeed + maxSpeed.MaxRunSpeed) * 0.5f)
		{
			return GetRunAnimation();
		}
		return GetWalkAnimation();
	}

	private AnimationType GetIdleAnimation()
	{
		switch (m_eModelType)
		{
			case ModelBonesType.Cowboy:
			case ModelBonesType.NPC:
				return AnimationType.Idle_01;
			case ModelBonesType.Horse:
				return AnimationType.horseRideIdle01_horse;
			case ModelBonesType.Lady:
				return LadyAnimation(AnimationType.idle01_bid, AnimationType.idle01_pro01, AnimationType.idle01_pro02);
			case ModelBonesType.Zombies:
				// Crawling zombies use the crawl clips for idle, walk, run and death; without an
				// entity the upright clips are used.
				return m_player != null && m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl ? AnimationType.crawlIdle : AnimationType.idle01;
			case ModelBonesType.Null:
				return AnimationType.Null;
			default:
				return AnimationType.idle01;
		}
	}

	private AnimationType GetWalkAnimation()
	{
		switch (m_eModelType)
		{
			case ModelBonesType.Horse:
				return AnimationType.horseWalk_horse;
			case ModelBonesType.Lady:
				return LadyAnimation(AnimationType.walk_bid, AnimationType.walk_pro01, AnimationType.walk_pro02);
			case ModelBonesType.Zombies:
				return m_player != null && m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl ? AnimationType.crawl : AnimationType.walk;
			case ModelBonesType.Null:
				return AnimationType.Null;
			default:
				return AnimationType.walk;
		}
	}

	private AnimationType GetRunAnimation()
	{
		switch (m_eModelType)
		{
			case ModelBonesType.Horse:
				return AnimationType.horseRun_horse;
			case ModelBonesType.Lady:
				return LadyAnimation(AnimationType.run_bid, AnimationType.run_pro01, AnimationType.run_pro02);
			case ModelBonesType.Zombies:
				return m_player != null && m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl ? AnimationType.crawl : AnimationType.run;
			case ModelBonesType.Null:
				return AnimationType.Null;
			default:
				return AnimationType.run;
		}
	}

	private AnimationType LadyAnimation(AnimationType bid, AnimationType pro01, AnimationType pro02)
	{
		// Pro01 and Pro02 get their own variants; every other animal type, including Null when
		// there is no entity, gets the first (bid) variant.
		switch (GetAnimalType())
		{
			case AnimalType.Pro01:
				return pro01;
			case AnimalType.Pro02:
				return pro02;
			default:
				return bid;
		}
	}

	/// <summary>
	/// Returns 0 when HasAnimation is false; otherwise it starts the clip and returns the time
	/// GetAnimationTime reports for it.
	/// </summary>
	private float PlayAndGetTime(AnimationType type)
	{
		if (!HasAnimation())
		{
			return 0f;
		}
		animationCtrl.PlayAnimation(1f, 0.2f, type, true);
		return animationCtrl.GetAnimationTime(type);
	}

	//基础的站立动作
	public void PlayIdle()
	{
		if (HasAnimation())
		{
			// Stopping layer 1 first leaves only the base idle; PlayMoveAnimation then does not
			// restart an idle clip that is already playing.
			animationCtrl.StopAnimationLayer1();
		}
		PlayMoveAnimation(GetIdleAnimation());
	}

	//站着时附加的小动作，返回动作时间
	public float PlayIdleAdd()
	{
		switch (m_eModelType)
		{
			case ModelBonesType.Horse:
				return PlayAndGetTime(AnimationType.horseRideIdle02_horse);
			case ModelBonesType.Lady:
				return PlayAndGetTime(LadyAnimation(AnimationType.idle02_bid, AnimationType.idle02_pro01, AnimationType.idle02_pro02));
			case ModelBonesType.Cowboy:
			case ModelBonesType.NPC:
				return PlayAndGetTime(AnimationType.idle02);
			default:
				// Model types without an extra idle replay their base idle and return its time.
				return PlayAndGetTime(GetIdleAnimation());
		}
	}

	//说话的动作，返回动作时间
	public float PlayTalkAni()
	{
		if (m_eModelType == ModelBonesType.Lady)
		{
			return PlayAndGetTime(LadyAnimation(AnimationType.talk_bid, AnimationType.talk_pro01, AnimationType.talk_pro02));
		}
		return PlayAndGetTime(AnimationType.talk);
	}

	//NPC的表演动作(铁匠打铁、马夫牵马、舞女跳舞...)，返回动作时间
	public float PlayNpcShow()
	{
		// A horse is checked before the animal type, so a horse always plays its groom show.
		if (m_eModelType == ModelBonesType.Horse)
		{
			return PlayAndGetTime(AnimationType.horseGroom_show);
		}
		switch (GetAnimalType())
		{
			case AnimalType.Blacksmith:
				return PlayAndGetTime(AnimationType.NPC_Blacksmith_show);
			case AnimalType.Groom:
				return PlayAndGetTime(AnimationType.NPC_Groom_show);
			case AnimalType.Sheriff:
				return PlayAndGetTime(AnimationType.NPC_Sheriff_show);
			case AnimalType.Shopowner:
				return PlayAndGetTime(AnimationType.NPC_Shopowner_show);
			case AnimalType.Pro01:
				return PlayAndGetTime(AnimationType.dance_pro01);
			case AnimalType.Pro02:
				return PlayAndGetTime(AnimationType.dance_pro02);
			default:
				return PlayAndGetTime(AnimationType.show);
		}
	}

	//上半身回到站立的过渡动作
	public void PlayLayerTopTransition()
	{
		if (!HasAnimation())
		{
			return;
		}
		switch (m_eModelType)
		{
			case ModelBonesType.Horse:
				animationCtrl.PlayAnimation(1f, 0.2f, AnimationType.IdleForTransitionHead_horse, true);
				break;
			case ModelBonesType.Lady:
				animationCtrl.PlayAnimation(1f, 0.2f, LadyAnimation(AnimationType.idle01_bid_ForTrasition,
					AnimationType.idle01_pro01_ForTrasition, AnimationType.idle01_pro02_ForTrasition), true);
				break;
			default:
				animationCtrl.PlayAnimation(1f, 0.2f, AnimationType.bothHandsIdle_01_ForTransition, true);
				break;
		}
	}

	//死亡动作，返回播放的动作
	public AnimationType PlayDieAnimation()
	{
		AnimationType die = AnimationType.die;
		switch (m_eModelType)
		{
			case ModelBonesType.Cowboy:
			case ModelBonesType.NPC:
				// Integer Random.Range excludes the upper bound, so index is 0, 1 or 2, each
				// giving one of three death clips. Model types not listed keep "die", and the
				// chosen type is returned even when nothing plays.
				int index = UnityEngine.Random.Range(0, 3);
				die = index == 0 ? AnimationType.die01 : (index == 1 ? AnimationType.die02 : AnimationType.die03);
				break;
			case ModelBonesType.Lady:
				die = LadyAnimation(AnimationType.die_bid, AnimationType.die_pro01, AnimationType.die_pro02);
				break;
			case ModelBonesType.Zombies:
				die = m_player != null && m_player.m_dPlayerBaseData.m_dAIdata.zombiesIsCrawl ? AnimationType.dieCrawl : AnimationType.die01;
				break;
			case ModelBonesType.Ogre:
			case ModelBonesType.OgreBoss:
				die = AnimationType.die01;
				break;
			case ModelBonesType.Horse:
				die = AnimationType.horseFallOff_horse;
				break;
		}
		if (HasAnimation())
		{
			animationCtrl.StopAnimationLayer1();
			animationCtrl.PlayAnimation(1f, 0.1f, die, true);
		}
		return die;
	}

	//马倒下，返回倒下的时间
	public float PlayHorseToDie()
	{
		if (!HasAnimation())
		{
			return 0f;
		}
		animationCtrl.StopAnimationLayer1();
		return PlayAndGetTime(AnimationType.horseFallOff_horse);
	}
	#endregion

	#region 快速开枪
	public void PlayQdIdle()
	{
		if (!HasAnimation())
		{
			return;
		}
		animationCtrl.StopAnimationLayer1();
		animationCtrl.PlayAnimation(1f, 0.2f, AnimationType.duelIdle01, true);
	}

	public void PlayQdMoveLeftAni(float speed)
	{
		if (HasAnimation())
		{
			animationCtrl.PlayAnimation(speed, 0.1f, AnimationType.duelMove_L, true);
		}
	}

	public void PlayQdMoveRightAni(float speed)
	{
		if (HasAnimation())
		{
			animationCtrl.PlayAnimation(speed, 0.1f, AnimationType.duelMove_R, true);
		}
	}

	public bool IsQdMoveLeftFinished()
	{
		// Done at 99% of the clip; with no animation controller these return true, so anything
		// waiting on them moves on.
		return !HasAnimation() || animationCtrl.IsAnimationFinish(AnimationType.duelMove_L, 0.99f);
	}

	public bool IsQdMoveRightFinished()
	{
		return !HasAnimation() || animationCtrl.IsAnimationFinish(AnimationType.duelMove_R, 0.99f);
	}

	public void PlayQdShootAni()
	{
		if (HasAnimation())
		{
			animationCtrl.PlayAnimation(1f, 0f, AnimationType.duelShoot, true);
		}
	}

	//拔枪、开枪、收枪的时刻
	public bool IsQdPullOutGunReach()
	{
		// Each of the four "reach" checks measures the single duelShoot clip against its own
		// normalized time, so PlayQdShootAni must have started that clip.
		return IsDuelShootReach(AnimationCtrl.QuickDrawPullOutTime);
	}

	public bool IsQdShootReach()
	{
		return IsDuelShootReach(AnimationCtrl.QuickDrawShootTime);
	}

	public bool IsQdPullInReach()
	{
		return IsDuelShootReach(AnimationCtrl.QuickDrawPullInTime);
	}

	public bool IsQdShootFinish()
	{
		return IsDuelShootReach(0.99f);
	}

	private bool IsDuelShootReach(float normalizedTime)
	{
		return !HasAnimation() || animationCtrl.IsAnimationFinish(AnimationType.duelShoot, normalizedTime);
	}

	public void PlayQdWin()
	{
		if (HasAnimation())
		{
			animationCtrl.PlayAnimation(1f, 0.2f, AnimationType.duelWin, true);
		}
	}

	public void PlayQdFailed()
	{
		if (HasAnimation())
		{
			animationCtrl.PlayAnimation(1f, 0.1f, AnimationType.duelFailed, true);
		}
	}

	public void QdPutGunOnFoot()
	{
		// Moves only gunR.
		SetGunMount(GunMountPos.RightFoot);
	}

	public void QdPutGunOnHand()
	{
		SetGunMount(GunMountPos.RightHand);
	}

	//快速开枪的对手左右移动时挂在移动物体下，结束后放回敌人的父物体下
	public void RecoverQdMoveLeftRightParent()
	{
		QuickDrawPosCtrl qdPosCtrl = QuickDrawPosCtrl.GetInstance();
		// Does nothing unless the character is currently a child of QuickDrawPosCtrl's moving
		// object.
		if (qdPosCtrl == null || qdPosCtrl.ObjectMove == null || transform.parent != qdPosCtrl.ObjectMove.transform)
		{
			return;
		}
		// World position and rotation are saved and written back after reparenting to the enemy
		// factory, so the character stays where the side move left it.
		Vector3 pos = transform.position;
		Quaternion rot = transform.rotation;
		transform.parent = GameCtrl.GetInstance().m_pEnemyFactory.transform;
		transform.position = pos;
		transform.rotation = rot;
		if (m_player != null)
		{
			m_player.m_dPlayerBaseData.isMoving = false;
		}
	}
	#endregion

	#region 注视
	//头看向附近的敌人
	public void SetHeadLookParam()
	{
		m_bHeadLook = true;
		// A zero update time makes the next UpdateLook search for a target at once.
		m_fLookUpdateTime = 0f;
	}

	//time秒内不注视
	public void DisableLook(LookType type, float time)
	{
		m_fLookDisableTime = Time.time + time;
		// Clearing the target keeps look off after the delay until the next scheduled search finds
		// a new one.
		m_pLookTarget = null;
	}

	//拿枪时枪口对准瞄准的目标
	public void InitGunLookParam()
	{
		// Enables the same head-turning path in UpdateLook as SetHeadLookParam, without forcing an
		// immediate search.
		m_bGunLook = true;
	}

	private void UpdateLook()
	{
		// Skips when neither look is on, when Head fell back to Root (turning it would rotate the
		// whole model), or during a DisableLook delay.
		if ((!m_bHeadLook && !m_bGunLook) || Head == null || Head == Root || Time.time < m_fLookDisableTime)
		{
			return;
		}
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		if (gameCtrl == null || gameCtrl.m_pEnemyFactory == null)
		{
			return;
		}
		if (Time.time >= m_fLookUpdateTime)
		{
			// The target is searched on a timer rather than every frame, using the running
			// interval while moving and the aim interval otherwise.
			m_fLookUpdateTime = Time.time + (IsMoving() ? ParamData.HeadLookRunUpdateTime : ParamData.AimTargetUpdateTime);
			m_pLookTarget = gameCtrl.GetHeadLookTarget(this);
		}
		if (m_pLookTarget == null || m_pLookTarget.Head == null)
		{
			return;
		}
		Vector3 dir = m_pLookTarget.Head.position - Head.position;
		// The head turns only when the target lies within half the allowed angle of the flat
		// heading; a max angle of 120 allows 60 degrees either side. Otherwise the animated head
		// pose is left alone.
		float maxAngle = IsMoving() ? ParamData.HeadLookRunMaxAngle : ParamData.HeadLookIdleMaxAngle;
		Vector3 flat = dir;
		flat.y = 0f;
		if (dir.sqrMagnitude > 0.0001f && Vector3.Angle(Heading(), flat) <= maxAngle * 0.5f)
		{
			Head.rotation = Quaternion.LookRotation(dir);
		}
	}
	#endregion

	#region 阴影、碰撞
	public void FindSkinMeshRenders()
	{
		m_lSkinMeshRenders.Clear();
		Transform model = Root != null ? Root : transform;
		// Passing true includes renderers on inactive children.
		m_lSkinMeshRenders.AddRange(model.GetComponentsInChildren<SkinnedMeshRenderer>(true));
	}

	//没有实时阴影时显示阴影片，有时人物的模型投射阴影
	public void SetShadowEnable(bool enable)
	{
		if (Shadow != null)
		{
			Shadow.SetActiveRecursively(enable);
		}
		// A destroyed renderer compares equal to null, which triggers a full rescan before the
		// flags are set.
		if (m_lSkinMeshRenders.Exists(r => r == null))
		{
			FindSkinMeshRenders();
		}
		// Model shadow casting needs both enable and the realtime-shadow setting, while the Shadow
		// object follows enable alone.
		bool realtime = enable && GameSystemSetting.ShouldShowRealtimeShadow();
		for (int i = 0; i < m_lSkinMeshRenders.Count; i++)
		{
			m_lSkinMeshRenders[i].castShadows = realtime;
		}
	}

	public void DisableMoveCollider()
	{
		if (MoveCollider != null)
		{
			MoveCollider.enabled = false;
		}
	}

	public void EnableMoveCollider()
	{
		if (MoveCollider != null)
		{
			MoveCollider.enabled = true;
		}
	}

	public void DisableAllCollider()
	{
		DisableMoveCollider();
		if (headBoxCollider != null)
		{
			headBoxCollider.enabled = false;
		}
		if (bodyBoxCollider != null)
		{
			bodyBoxCollider.enabled = false;
		}
	}
	#endregion

	#region 武器
	public void SetCurrentGunType(GunType type)
	{
		m_eCurrentGunType = type;
	}

	public GunType GetCurrentGunType()
	{
		return m_eCurrentGunType;
	}

	private void AttachTo(GameObject go, Transform parent)
	{
		// Null objects are ignored. The object is parented to the mount and zeroed locally, so its
		// pivot sits exactly on the mount point.
		if (go == null)
		{
			return;
		}
		go.transform.parent = Mount(parent);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
	}

	public void SetGunMount(GunMountPos pos)
	{
		// Without a BonesReference, every gun goes to Root or this transform through Mount.
		BonesReference bones = m_dBones;
		switch (pos)
		{
			case GunMountPos.DoubleFoots:
				AttachTo(gunR, bones != null ? bones.gunRightFoot : null);
				AttachTo(gunL, bones != null ? bones.gunLeftFoot : null);
				break;
			case GunMountPos.MiddleBack:
				AttachTo(gunM, bones != null ? bones.gunMiddleBack : null);
				break;
			case GunMountPos.RightFoot:
				AttachTo(gunR, bones != null ? bones.gunRightFoot : null);
				break;
			case GunMountPos.RightHand:
				AttachTo(gunR, bones != null ? bones.gunRightHand : null);
				break;
		}
	}

	//枪都收起来：手枪挂在脚上，长枪背在背上
	public void MountGunToFoot()
	{
		// Each call skips gun objects that are null, so only the guns this character has are
		// moved.
		SetGunMount(GunMountPos.DoubleFoots);
		SetGunMount(GunMountPos.MiddleBack);
	}

	//拿出当前的枪
	public void MountGunToHand()
	{
		// Types not listed, such as Knife, move nothing. DoubleGun places gunR through RightHand
		// and gunL on the left-hand bone, and long guns go to the front mount.
		switch (m_eCurrentGunType)
		{
			case GunType.RightGun:
				SetGunMount(GunMountPos.RightHand);
				break;
			case GunType.DoubleGun:
				SetGunMount(GunMountPos.RightHand);
				AttachTo(gunL, m_dBones != null ? m_dBones.gunLeftHand : null);
				break;
			case GunType.LongGunShotgun:
			case GunType.LongGunRilfe:
				AttachTo(gunM, m_dBones != null ? m_dBones.gunMiddleFront : null);
				break;
		}
	}

	public void MountKnifeToRightHand()
	{
		AttachTo(knife, m_dBones != null ? m_dBones.knifeHand : null);
	}

	//当前用的枪(主角)
	private GunOriData GetUsingGunData()
	{
		// Always reads the main player's realtime data. A knife or a negative gun ID means no gun:
		// GetClipBullets returns 0, IsBulletsClipFull true, UseOneBullet and ReloadBullets do
		// nothing, and UpdateBullets shows 0 and 0.
		MyPlayerRealtimeData data = MyPlayerLoader.GetMyPlayerRealtimeData();
		if (m_eCurrentGunType == GunType.Knife || data.gun_kind_ID < 0)
		{
			return null;
		}
		return GunLoader.GetGunOriData(data.gun_kind_ID);
	}

	private static BulletType GetBulletType(GunOriData gunData)
	{
		return (BulletType)BulletLoader.GetBulletOriData(gunData.bullet_ID).bullet_type;
	}

	//背包里这种子弹的数量
	private static int GetBagBullets(BulletType type)
	{
		// Bullet types not listed count as 0 in the bag, and SetBagBullets ignores them.
		switch (type)
		{
			case BulletType.Pistol:
				return GameDataSave.PistolBullet;
			case BulletType.Shotgun:
				return GameDataSave.ShotgunBullet;
			case BulletType.Rilfe:
				return GameDataSave.RilfeBullet;
			default:
				return 0;
		}
	}

	private static void SetBagBullets(BulletType type, int num)
	{
		switch (type)
		{
			case BulletType.Pistol:
				GameDataSave.PistolBullet = num;
				break;
			case BulletType.Shotgun:
				GameDataSave.ShotgunBullet = num;
				break;
			case BulletType.Rilfe:
				GameDataSave.RilfeBullet = num;
				break;
		}
	}

	//弹夹里的子弹
	public int GetClipBullets()
	{
		GunOriData gunData = GetUsingGunData();
		return gunData == null ? 0 : GunLoader.GetGunRealtimeData(gunData.ID).bulletsNum;
	}

	//打出一颗子弹
	public void UseOneBullet()
	{
		GunOriData gunData = GetUsingGunData();
		if (gunData == null)
		{
			return;
		}
		GunRealtimeData realData = GunLoader.GetGunRealtimeData(gunData.ID);
		// Clamped at 0, so firing with an empty clip leaves it at 0.
		realData.bulletsNum = Mathf.Max(0, realData.bulletsNum - 1);
		UpdateBullets();
	}

	//从背包里把弹夹装满
	public void ReloadBullets()
	{
		GunOriData gunData = GetUsingGunData();
		if (gunData == null)
		{
			return;
		}
		GunRealtimeData realData = GunLoader.GetGunRealtimeData(gunData.ID);
		BulletType bulletType = GetBulletType(gunData);
		int bag = GetBagBullets(bulletType);
		// Refill is the smaller of the free clip space and the bag count. For example, capacity 12
		// with 5 loaded and 4 in the bag gives min(7, 4) = 4, leaving 9 in the clip and 0 in the
		// bag; if the result is 0 or less, nothing moves but the UI still refreshes.
		int num = Mathf.Min(GunLoader.GetOwnedGunLevelData(gunData.ID).bullet_num - realData.bulletsNum, bag);
		if (num > 0)
		{
			realData.bulletsNum += num;
			SetBagBullets(bulletType, bag - num);
		}
		UpdateBullets();
	}

	//界面上显示弹夹和背包里的子弹
	public void UpdateBullets()
	{
		GunOriData gunData = GetUsingGunData();
		int current = 0;
		int lastSum = 0;
		if (gunData != null)
		{
			current = GunLoader.GetGunRealtimeData(gunData.ID).bulletsNum;
			lastSum = GetBagBullets(GetBulletType(gunData));
		}
		// current is the clip count and lastSum the bag count for the gun's bullet type.
		UI_Manage.GetInstance().uiPlayingUICreator.UpdateGunBullets(current, lastSum);
	}

	public bool IsBulletsClipFull()
	{
		GunOriData gunData = GetUsingGunData();
		// Full means the clip count is at or above the owned gun level's capacity; having no gun
		// also counts as full.
		return gunData == null || GunLoader.GetGunRealtimeData(gunData.ID).bulletsNum >= GunLoader.GetOwnedGunLevelData(gunData.ID).bullet_num;
	}

	//弹夹没满，背包里还有子弹
	public bool CanReloadBullets()
	{
		GunOriData gunData = GetUsingGunData();
		return gunData != null && !IsBulletsClipFull() && GetBagBullets(GetBulletType(gunData)) > 0;
	}

	//拿的是枪，弹夹或背包里还有子弹
	public bool HasBulletsGunType()
	{
		GunOriData gunData = GetUsingGunData();
		// True when either the clip or the bag still holds bullets for the current gun.
		return gunData != null
			&& (GunLoader.GetGunRealtimeData(gunData.ID).bulletsNum > 0 || GetBagBullets(GetBulletType(gunData)) > 0);
	}
	#endregion
}
