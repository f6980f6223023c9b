/*
 * Holds full-screen drag input for camera rotation. Show(area) hides all children, activates the
 * widget for the chosen area and clears its drag delegate. The setter methods then attach drag or
 * press handlers to that area's widget.
 */
using UnityEngine;

public class UI_ForCameraRotate : MonoBehaviour
{
	public DragWidget	fullscreen;
	/// <summary>
	/// Remembered by Show(area). The one-argument setters apply to it, so they act on the enum's
	/// default value until Show(area) has run.
	/// </summary>
	CameraDragArea		currentArea;
	public void Show(){
		gameObject.SetActiveRecursively(true);
	}
	public void Show(CameraDragArea area)
	{
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		switch(area){
		case CameraDragArea.Fullscreen:
			fullscreen.gameObject.SetActiveRecursively(true);
			fullscreen.DragDelegate = null;
			break;
		}
		currentArea = area;
	}
	
	public void SetDragDelegegate(DragWidget.OnDragDelegate para){
		SetDragDelegegate(currentArea,para);
	}
	
	public void SetDragDelegegate(CameraDragArea area, DragWidget.OnDragDelegate para)
	{
		switch(area){
		case CameraDragArea.Fullscreen:
			fullscreen.DragDelegate = para;
			break;
		}
	}
	
	public void SetPressDelegegate(DragWidget.OnPressDelegate para)
	{
		SetPressDelegegate(currentArea,para);
	}
	
	public void SetPressDelegegate(CameraDragArea area,DragWidget.OnPressDelegate para)
	{
		switch(area){
		case CameraDragArea.Fullscreen:
			fullscreen.PressDelegate = para;
			break;
		}
	}
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
