/*
 * Keeps a camera behind and above a target, placing it each LateUpdate from yaw, pitch, distance
 * and height. Init must run first, because LateUpdate does nothing until both transforms are set.
 * SetOrbitParam starts a linear blend of distance and height toward a preset, and OnDrag changes
 * yaw and pitch directly. While no press is held, yaw turns toward the player's aim target or, if
 * enabled, the target's facing.
 */
using UnityEngine;

//环绕目标的摄像机：手指拖动转动摄像机，跟随目标，按CameraTBOrbitPos切换距离和高度
public class CameraTBOrbit : MonoBehaviour
{
	//摄像机朝向跟着主角的朝向转(赛马)
	public bool EnableFollowPlayerLook = false;

	//拖动一个像素转的角度
	private const float DragSpeed = 0.25f;
	private const float MinPitch = -10f;
	private const float MaxPitch = 60f;
	//跟随主角朝向、转向瞄准目标的速度(度/秒)
	private const float FollowSpeed = 120f;

	private Transform m_tCamera;
	private Transform m_tTarget;
	private float m_fYaw;
	private float m_fPitch = 15f;
	private float m_fDistance = 4.5f;
	private float m_fHeight = 1.7f;

	//切换设置时从哪里到哪里
	private float m_fFromDistance, m_fToDistance = 4.5f;
	private float m_fFromHeight, m_fToHeight = 1.7f;
	private float m_fTransitionTime;
	private float m_fTransitionLeft;
	private bool m_bPressing;

	//摄像机放在position处看着target
	public void Init(Transform cameraTransform, Transform target, Vector3 position)
	{
		m_tCamera = cameraTransform;
		m_tTarget = target;
		Vector3 dir = GetLookAtPoint() - position;
		if (dir.sqrMagnitude > 0.0001f)
		{
			Vector3 euler = Quaternion.LookRotation(dir).eulerAngles;
			m_fYaw = euler.y;
			// DeltaAngle maps the 0..360 Euler x into -180..180. An angle of 350 becomes -10,
			// inside the range, instead of clamping to 60.
			m_fPitch = Mathf.Clamp(Mathf.DeltaAngle(0f, euler.x), MinPitch, MaxPitch);
		}
		UpdateCamera();
	}

	public void SetRotation(Quaternion rotation)
	{
		Vector3 euler = rotation.eulerAngles;
		m_fYaw = euler.y;
		m_fPitch = Mathf.Clamp(Mathf.DeltaAngle(0f, euler.x), MinPitch, MaxPitch);
	}

	//time秒内换到pos的距离和高度
	public void SetOrbitParam(CameraTBOrbitPos pos, float time)
	{
		m_fFromDistance = m_fDistance;
		m_fFromHeight = m_fHeight;
		switch (pos)
		{
			case CameraTBOrbitPos.Null:
				// Null sets the end values to the current ones, so the transition holds still for
				// its duration.
				m_fToDistance = m_fDistance;
				m_fToHeight = m_fHeight;
				break;
			case CameraTBOrbitPos.RunWithoutHorse:
				SetTo(4.5f, 1.7f);
				break;
			case CameraTBOrbitPos.RunWithoutHorse2On:
			case CameraTBOrbitPos.RunWithHorse2Off:
				SetTo(5.5f, 2.2f);
				break;
			case CameraTBOrbitPos.RunWithoutHorse2Die:
				SetTo(3.5f, 1.0f);
				break;
			case CameraTBOrbitPos.RunWithHorse:
				SetTo(6.5f, 2.6f);
				break;
			case CameraTBOrbitPos.RunWithHorse2Die:
				SetTo(4.5f, 1.2f);
				break;
			case CameraTBOrbitPos.MiniGame_HorseRide:
				SetTo(7.5f, 2.8f);
				break;
			case CameraTBOrbitPos.MiniGame_QuickDraw:
				SetTo(4.0f, 1.6f);
				break;
			case CameraTBOrbitPos.MiniGame_ShootPractice:
				SetTo(3.0f, 1.8f);
				break;
			case CameraTBOrbitPos.MiniGame_Dart:
			case CameraTBOrbitPos.MiniGame_TwentyOne:
				SetTo(2.5f, 1.6f);
				break;
			case CameraTBOrbitPos.PlayWakeUpAni:
				SetTo(3.0f, 1.0f);
				break;
			default:
				SetTo(6.0f, 2.0f);
				break;
		}
		m_fTransitionTime = time;
		m_fTransitionLeft = time;
		// A zero or negative time applies the preset at once. LateUpdate then skips the blend,
		// because m_fTransitionLeft is not above zero, and never divides by that time.
		if (time <= 0f)
		{
			m_fDistance = m_fToDistance;
			m_fHeight = m_fToHeight;
		}
	}

	private void SetTo(float distance, float height)
	{
		m_fToDistance = distance;
		m_fToHeight = height;
	}

	//手指拖动转动摄像机
	public void OnDrag(Vector2 delta)
	{
		m_fYaw += delta.x * DragSpeed;
		m_fPitch = Mathf.Clamp(m_fPitch - delta.y * DragSpeed, MinPitch, MaxPitch);
	}

	public void OnPress(bool isPressed)
	{
		m_bPressing = isPressed;
	}

	void LateUpdate()
	{
		if (m_tTarget == null || m_tCamera == null)
		{
			return;
		}
		if (m_fTransitionLeft > 0f)
		{
			m_fTransitionLeft = Mathf.Max(0f, m_fTransitionLeft - Time.deltaTime);
			// t runs from 0 to 1. With time 0.5 and 0.1 s elapsed, 0.4 is left, so t is 0.2 and
			// distance is a fifth of the way to its target.
			float t = 1f - m_fTransitionLeft / m_fTransitionTime;
			m_fDistance = Mathf.Lerp(m_fFromDistance, m_fToDistance, t);
			m_fHeight = Mathf.Lerp(m_fFromHeight, m_fToHeight, t);
		}

		// A held press leaves yaw to OnDrag. Otherwise an aim target takes priority over following
		// the target's forward.
		if (!m_bPressing)
		{
			Transform aim = GameCtrl.GetInstance() != null && GameCtrl.GetInstance().m_pCtrlPlayer != null ?
				GameCtrl.GetInstance().m_pCtrlPlayer.AimTargetForCamera : null;
			if (aim != null)
			{
				TurnYawTo(aim.position - m_tTarget.position);
			}
			else if (EnableFollowPlayerLook)
			{
				TurnYawTo(m_tTarget.forward);
			}
		}
		UpdateCamera();
	}

	private void TurnYawTo(Vector3 dir)
	{
		dir.y = 0f;
		if (dir.sqrMagnitude < 0.0001f)
		{
			return;
		}
		float yaw = Quaternion.LookRotation(dir).eulerAngles.y;
		// DeltaAngle takes the shorter way round. Turning from 350 to 10 moves +20 rather than
		// -340, at most FollowSpeed degrees per second.
		m_fYaw = Mathf.MoveTowards(m_fYaw, m_fYaw + Mathf.DeltaAngle(m_fYaw, yaw), FollowSpeed * Time.deltaTime);
	}

	private Vector3 GetLookAtPoint()
	{
		return m_tTarget.position + Vector3.up * m_fHeight;
	}

	private void UpdateCamera()
	{
		if (m_tTarget == null || m_tCamera == null)
		{
			return;
		}
		Quaternion rotation = Quaternion.Euler(m_fPitch, m_fYaw, 0f);
		m_tCamera.rotation = rotation;
		// The camera sits m_fDistance back along its view direction from a point m_fHeight above
		// the target, so it always looks at that point.
		m_tCamera.position = GetLookAtPoint() - rotation * Vector3.forward * m_fDistance;
	}
}
