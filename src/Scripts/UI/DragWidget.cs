/*
 * Forwards NGUI drag and press events on this object to optional delegates, and does nothing while
 * a delegate is unset.
 */
using UnityEngine;

//接收拖动和按下的区域, 交给设置的委托处理
public class DragWidget : MonoBehaviour
{
	public delegate void OnDragDelegate(Vector2 delta);
	public delegate void OnPressDelegate(bool isPressed);
	
	public OnDragDelegate DragDelegate;
	public OnPressDelegate PressDelegate;
	
	void OnDrag(Vector2 delta)
	{
		if (DragDelegate != null)
			DragDelegate(delta);
	}
	
	void OnPress(bool isPressed)
	{
		if (PressDelegate != null)
			PressDelegate(isPressed);
	}
}
