/*
 * Drives the dart game at its scene spot. Each frame, Update checks for a finished throw, moves
 * any dart in flight, then moves the dart camera. A throw is taken only while the player's dart
 * state is TouchingScreen and the touch has ended. The swipe measured from DartCtrl's begin
 * position either fails for being too short or becomes a point on the board, which is stored in
 * DartCtrl.shootTarget before a DartFlying message goes out. The hand dart is hidden, and a copy
 * flies to that point over FlyTime and stays listed until ResetDartPrefab destroys it. GetScore
 * turns a landing point into points, and camTimer at -1 means the camera is idle.
 */
using UnityEngine;
using System.Collections.Generic;

//酒吧里飞镖游戏的位置、镖盘和飞镖相机
public class DartPosCtrl : MonoInstance<DartPosCtrl>
{
	public Transform MissionReceivePos;		//受理任务(开始游戏)的位置
	public Transform PlayerPos;				//玩家投掷时的站位

	public Camera CamDart;					//飞镖相机
	public Transform CamNormalPos;			//相机平时的位置
	public Transform CamTargetPos;			//相机飞近镖盘时的位置

	public Transform DartBoard;				//镖盘中心, 盘面为本地 XY 平面, up 指向 20 分
	public float BoardRadius = 0.17f;		//镖盘半径(双倍环外沿)

	public Transform DartStartPos;			//飞镖出手位置
	public GameObject DartPrefab;			//手里的飞镖
	public GameObject HintTouch;			//"向上滑动投掷"的提示
	public GameObject TargetHintPlane;		//落点提示

	public float IdealSwipe = 0.4f;			//正中镖盘时上滑的距离(屏幕高度的比例)
	public float MinSwipe = 0.05f;			//最少上滑距离, 不足算投掷失败
	public float FlyTime = 0.3f;			//飞镖飞行时间
	public float CamFlyTime = 1.0f;			//相机飞行时间

	//镖盘上从 20 开始顺时针的分区
	static readonly int[] BoardNumbers = { 20, 1, 18, 4, 13, 6, 10, 15, 2, 17, 3, 19, 7, 16, 8, 11, 14, 9, 12, 5 };

	List<GameObject> listThrownDarts = new List<GameObject>();
	GameObject flyingDart;
	Vector3 flyFrom;
	Vector3 flyTo;
	float flyTimer;

	Transform camFrom;
	Transform camTo;
	float camTimer = -1f;

	public static DartPosCtrl GetInstance()
	{
		return instance;
	}

	//获取受理任务的位置
	public bool GetMissionReceivePos(ref Vector3 pos)
	{
		if (MissionReceivePos == null)
		{
			return false;
		}
		pos = MissionReceivePos.position;
		return true;
	}

	public Transform GetMissionReceivePos()
	{
		return MissionReceivePos;
	}

	//飞镖相机开关, 打开时回到平时的位置
	public void SetCameraActive(bool enable)
	{
		if (CamDart == null)
		{
			return;
		}
		CamDart.gameObject.SetActiveRecursively(enable);
		CamDart.enabled = enable;
		// Any camera flight in progress is cancelled, so toggling the camera leaves it still.
		camTimer = -1f;
		if (enable && CamNormalPos != null)
		{
			CamDart.transform.position = CamNormalPos.position;
			CamDart.transform.rotation = CamNormalPos.rotation;
		}
	}

	//准备投掷: 飞镖回到手上, 显示滑动提示
	public void SetCurrentHint()
	{
		ResetCurrentDart();
		if (HintTouch != null)
		{
			HintTouch.SetActiveRecursively(true);
		}
	}

	public void ClearTargetHintPlane()
	{
		if (TargetHintPlane != null)
		{
			TargetHintPlane.SetActiveRecursively(false);
		}
	}

	public void PlayCamFly2Target()
	{
		StartCamFly(CamNormalPos, CamTargetPos);
	}

	public void PlayCamBack2Normal()
	{
		StartCamFly(CamTargetPos, CamNormalPos);
	}

	//清掉镖盘上的飞镖, 飞镖回到出手位置
	public void ResetDartPrefab()
	{
		for (int i = 0; i < listThrownDarts.Count; i++)
		{
			if (listThrownDarts[i] != null)
			{
				Destroy(listThrownDarts[i]);
			}
		}
		listThrownDarts.Clear();
		flyingDart = null;
		ClearTargetHintPlane();
		ResetCurrentDart();
	}

	//手上的飞镖回到出手位置
	public void ResetCurrentDart()
	{
		if (DartPrefab != null && DartStartPos != null)
		{
			DartPrefab.transform.position = DartStartPos.position;
			DartPrefab.transform.rotation = DartStartPos.rotation;
			DartPrefab.SetActiveRecursively(true);
		}
	}

	//一镖的分数: 落点在镖盘上的环和分区
	public int GetScore(Vector3 hitPoint)
	{
		if (DartBoard == null || BoardRadius <= 0f)
		{
			return 0;
		}
		Vector3 offset = hitPoint - DartBoard.position;
		float x = Vector3.Dot(offset, DartBoard.right);
		float y = Vector3.Dot(offset, DartBoard.up);
		// r is the distance from the centre within the board's plane, as a fraction of
		// BoardRadius; any offset along the board's normal is ignored.
		float r = Mathf.Sqrt(x * x + y * y) / BoardRadius;

		//标准镖盘各环占半径的比例
		if (r > 1f) return 0;
		if (r <= 0.037f) return 50;
		if (r <= 0.094f) return 25;

		float angle = Mathf.Atan2(x, y) * Mathf.Rad2Deg;
		// The angle runs clockwise from the 20 wedge, and adding 9 degrees centres each 18-degree
		// wedge: 5 degrees lands in 20 and 10 degrees lands in 1. The modulo only guards the
		// index.
		int sector = (int)(Mathf.Repeat(angle + 9f, 360f) / 18f) % BoardNumbers.Length;
		int number = BoardNumbers[sector];

		// For example, r = 0.6 in the 20 wedge is a treble, worth 60, and r = 0.97 is a double,
		// worth 40. Anything else between the bull and the rim scores the plain number.
		if (r >= 0.582f && r <= 0.629f) return number * 3;
		if (r >= 0.953f) return number * 2;
		return number;
	}

	//由滑动计算落点: 左右偏移决定横向, 上滑长短决定高低
	public Vector3 GetHitPoint(Vector2 swipe)
	{
		if (DartBoard == null)
		{
			return Vector3.zero;
		}
		float dx = swipe.x / Screen.width;
		float dy = swipe.y / Screen.height - IdealSwipe;
		// With the default radius of 0.17 the scale is 0.85. A straight swipe of exactly
		// IdealSwipe of the screen height hits the centre, and one 0.1 longer lands 0.085 up (r =
		// 0.5). A sideways drift of 0.2 of the screen width reaches the rim.
		float scale = BoardRadius * 5f;
		return DartBoard.position + DartBoard.right * (dx * scale) + DartBoard.up * (dy * scale);
	}

	void StartCamFly(Transform from, Transform to)
	{
		if (CamDart == null || from == null || to == null)
		{
			return;
		}
		camFrom = from;
		camTo = to;
		camTimer = 0f;
	}

	void Update()
	{
		UpdateThrow();
		UpdateFlyingDart();
		UpdateCamera();
	}

	//玩家按住屏幕后松开: 上滑足够就投出, 否则投掷失败
	void UpdateThrow()
	{
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		if (gameCtrl == null || gameCtrl.m_pCtrlPlayer == null)
		{
			return;
		}
		MyCtrlPlayer player = gameCtrl.m_pCtrlPlayer;
		if (player.m_dMyCtrlPlayerData.curDartStates != DartStates.TouchingScreen || !InputPool.IsTouchEnd)
		{
			return;
		}
		InputPool.ClearDartScreen();
		if (HintTouch != null)
		{
			HintTouch.SetActiveRecursively(false);
		}

		Vector2 swipe = InputPool.TouchScreenPos - DartCtrl.GetDartBeginPos();
		// The swipe must rise by at least MinSwipe of the screen height: with a 1000 px screen and
		// 0.05, anything under 50 px upward is a failed throw.
		if (swipe.y < MinSwipe * Screen.height)
		{
			MessageDispatcher.Instance.DispatchMsg(-1, player.ID(), FSMMessageType.MyCtrl_DartShootFailed);
			return;
		}

		DartCtrl.shootTarget = GetHitPoint(swipe);
		ThrowDart(DartCtrl.shootTarget);
		MessageDispatcher.Instance.DispatchMsg(-1, player.ID(), FSMMessageType.MyCtrl_DartFlying);
	}

	void ThrowDart(Vector3 target)
	{
		// Without a start position the dart starts at the target, so it appears there at once.
		Vector3 from = DartStartPos != null ? DartStartPos.position : target;
		if (DartPrefab != null)
		{
			flyingDart = Instantiate(DartPrefab, from, DartPrefab.transform.rotation) as GameObject;
			DartPrefab.SetActiveRecursively(false);
			listThrownDarts.Add(flyingDart);
		}
		flyFrom = from;
		flyTo = target;
		flyTimer = 0f;
	}

	void UpdateFlyingDart()
	{
		if (flyingDart == null)
		{
			return;
		}
		flyTimer += Time.deltaTime;
		// Dividing by at least 0.01 keeps a zero FlyTime from dividing by zero. With FlyTime 0.3
		// the dart is halfway after 0.15 s.
		float t = Mathf.Clamp01(flyTimer / Mathf.Max(FlyTime, 0.01f));
		flyingDart.transform.position = Vector3.Lerp(flyFrom, flyTo, t);
		if (t >= 1f)
		{
			flyingDart = null;
			if (TargetHintPlane != null)
			{
				TargetHintPlane.transform.position = flyTo;
				TargetHintPlane.SetActiveRecursively(true);
			}
		}
	}

	void UpdateCamera()
	{
		if (camTimer < 0f || CamDart == null)
		{
			return;
		}
		camTimer += Time.deltaTime;
		float t = Mathf.Clamp01(camTimer / Mathf.Max(CamFlyTime, 0.01f));
		// Interpolates between the two anchor transforms as they are at that moment, position
		// linearly and rotation spherically, then goes idle when t reaches 1.
		CamDart.transform.position = Vector3.Lerp(camFrom.position, camTo.position, t);
		CamDart.transform.rotation = Quaternion.Slerp(camFrom.rotation, camTo.rotation, t);
		if (t >= 1f)
		{
			camTimer = -1f;
		}
	}
}
