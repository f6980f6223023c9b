/*
 * Scales this object's transform down uniformly when the screen is narrower than the design
 * aspect, and keeps it at scale 1 otherwise.
 */
using UnityEngine;

/// <summary>
/// 按屏幕宽高比缩放界面根节点: 屏幕比设计分辨率窄时整体缩小, 让两侧的按钮不被裁掉
/// </summary>
public class ScreenAdaptorRoot : MonoBehaviour
{
	public float designWidth = 960f;
	public float designHeight = 640f;
	
	public void Adjust()
	{
		float screenAspect = (float)Screen.width / Screen.height;
		float designAspect = designWidth / designHeight;
		// For example, a 4:3 screen has an aspect of 1.333, and 960x640 has 1.5, so the scale is
		// 0.889.
		float scale = screenAspect < designAspect ? screenAspect / designAspect : 1f;
		transform.localScale = new Vector3(scale, scale, 1f);
	}
}
