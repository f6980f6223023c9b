/*
 * Shows a supplied RenderTexture on its UITexture and passes drag deltas received on this widget
 * to UI_Shop_Model.Instance.
 */
using UnityEngine;

public class UI_Shop_ModelUI : MonoBehaviour
{
	public UITexture uiTexture;
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void Show(RenderTexture texture)
	{
		gameObject.SetActiveRecursively(true);
		uiTexture.mainTexture = texture;
	}
	
	
	void OnDrag(Vector2 delta)
	{
        UI_Shop_Model.Instance.OnDrag(delta);
	}
}
