/*
 * Owns one RenderTexture for renderCamera. Init creates it once at the configured size and points
 * the camera at it, and GetRenderTexture creates it on first use. DestroyTexture detaches the
 * camera and frees the texture, so the next Init builds a new one.
 */
using UnityEngine;

/// <summary>
/// 让摄像机渲染到一张RenderTexture上, 供UI的UITexture显示(小地图, 大地图, 商店模型)
/// </summary>
public class RenderToTexture : MonoBehaviour
{
	public Camera renderCamera;
	
	/// <summary>
	/// Size and depth are read only when the texture is created. Changes made later take effect
	/// after DestroyTexture.
	/// </summary>
	public int textureWidth = 512;
	public int textureHeight = 512;
	public int textureDepth = 16;
	
	private RenderTexture renderTexture;
	
	//生成贴图并交给摄像机
	public void Init()
	{
		if (renderTexture == null)
		{
			renderTexture = new RenderTexture(textureWidth, textureHeight, textureDepth);
			renderTexture.Create();
		}
		renderCamera.targetTexture = renderTexture;
	}
	
	public RenderTexture GetRenderTexture()
	{
		if (renderTexture == null)
		{
			Init();
		}
		return renderTexture;
	}
	
	//释放贴图, 摄像机不再渲染到它
	public void DestroyTexture()
	{
		if (renderTexture == null)
			return;
		
		if (renderCamera.targetTexture == renderTexture)
		{
			renderCamera.targetTexture = null;
		}
		renderTexture.Release();
		Destroy(renderTexture);
		renderTexture = null;
	}
}
