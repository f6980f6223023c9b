/*
 * Turns a shown model around Y in step with horizontal drags, along with an optional second
 * object. SetCtrlPlayer must run first, or drags do nothing.
 */
using UnityEngine;

/// <summary>
/// 商店/人物界面中用手指左右拖动旋转展示的模型(可同时带一个跟随旋转的物体, 如坐骑上的人)
/// </summary>
public class MyRotateAndMoveObject : MonoBehaviour
{
	//拖动一个像素转的角度
	public float rotateSpeed = 0.5f;
	
	private GameObject ctrlObject;
	private GameObject followObject;
	
	public void SetCtrlPlayer(GameObject _ctrlObject, GameObject _followObject)
	{
		ctrlObject = _ctrlObject;
		followObject = _followObject;
	}
	
	public void OnDrag(Vector2 delta)
	{
		// Dragging right turns negatively; e.g. 40 pixels at 0.5 gives -20 degrees on both
		// objects.
		float angle = -delta.x * rotateSpeed;
		if (ctrlObject != null)
		{
			ctrlObject.transform.Rotate(0f, angle, 0f);
		}
		if (followObject != null)
		{
			followObject.transform.Rotate(0f, angle, 0f);
		}
	}
}
