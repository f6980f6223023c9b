/*
 * Turns press and drag events on this object into a stick position clamped to the unit circle. It
 * reports start on press, holding once per frame while pressed, and end on release, hide or
 * disable. Each callback gets the previous and current positions. Update copies the current
 * position to previous after calling holding, so holding pairs last frame's value with this
 * frame's.
 */
using UnityEngine;

//移动摇杆: 按下, 拖动, 松开
public class UI_Joystick : MonoBehaviour
{
	//preJoystickPos: 上一帧摇杆位置, joystickPos: 当前位置(摇杆半径为1)
	public delegate void JoystickLisener(Vector2 preJoystickPos, Vector2 joystickPos);
	
	//摇杆半径(屏幕像素)
	public float radius = 100f;
	
	JoystickLisener joystickStart;
	JoystickLisener joystickHolding;
	JoystickLisener joystickEnd;
	
	bool joystickEnable = true;
	bool isPressing = false;
	Vector2 dragOffset = Vector2.zero;
	Vector2 preJoystickPos = Vector2.zero;
	Vector2 joystickPos = Vector2.zero;
	
	void Update()
	{
		if (isPressing && joystickHolding != null) {
			joystickHolding(preJoystickPos, joystickPos);
		}
		preJoystickPos = joystickPos;
	}
	
	public void Show()
	{
		gameObject.SetActiveRecursively(true);
		joystickEnable = true;
	}
	
	public void Hide()
	{
		EndJoystick();
		gameObject.SetActiveRecursively(false);
	}
	
	public void SetJoystickStart(JoystickLisener lisener)
	{
		joystickStart = lisener;
	}
	
	public void SetJoystickHolding(JoystickLisener lisener)
	{
		joystickHolding = lisener;
	}
	
	public void SetJoystickEnd(JoystickLisener lisener)
	{
		joystickEnd = lisener;
	}
	
	//摇杆不再响应, 正在按着的立即松开
	public void DisableJoystick()
	{
		EndJoystick();
		joystickEnable = false;
	}
	
	void OnPress(bool isPressed)
	{
		if (!joystickEnable)
			return;
		if (isPressed) {
			isPressing = true;
			dragOffset = Vector2.zero;
			preJoystickPos = Vector2.zero;
			joystickPos = Vector2.zero;
			if (joystickStart != null)
				joystickStart(preJoystickPos, joystickPos);
		}
		else {
			EndJoystick();
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		if (!joystickEnable || !isPressing)
			return;
		dragOffset += delta;
		// Accumulated drag in pixels is divided by the radius and clamped: with radius 100, a drag
		// of (300, 0) gives (1, 0) and (50, 0) gives (0.5, 0).
		joystickPos = Vector2.ClampMagnitude(dragOffset / radius, 1f);
	}
	
	void EndJoystick()
	{
		// This guard makes repeat calls from Hide, DisableJoystick and release report end only
		// once per press.
		if (!isPressing)
			return;
		isPressing = false;
		if (joystickEnd != null)
			joystickEnd(preJoystickPos, joystickPos);
		dragOffset = Vector2.zero;
		joystickPos = Vector2.zero;
	}
}
