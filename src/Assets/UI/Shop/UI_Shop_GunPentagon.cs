/*
 * Builds a fan mesh from a list of ratios and returns the RenderTexture from renderToTexture. The
 * static Instance is the first component to wake and is cleared when that one is destroyed.
 * GeneratePentagon activates the object, and DestroyPentagon clears the mesh, frees the texture
 * and deactivates it again, so the two are used as a pair.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 枪械属性五边形: 按五个0~1的比例(威力, 弹夹, 换弹, 射速, 射程)生成五边形网格, 由摄像机渲染成贴图给商店显示
/// </summary>
public class UI_Shop_GunPentagon : MonoBehaviour
{
	static private UI_Shop_GunPentagon instance;
	static public UI_Shop_GunPentagon Instance
	{
		get { return instance; }
	}
	
	public MeshFilter pentagonMesh;
	public RenderToTexture renderToTexture;
	
	//比例为1时顶点到中心的距离
	public float radius = 1f;
	
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}
	
	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
	
	public RenderTexture GeneratePentagon(List<float> ratios)
	{
		gameObject.SetActiveRecursively(true);
		
		int count = ratios.Count;
		Vector3[] vertices = new Vector3[count + 1];
		int[] triangles = new int[count * 3];
		vertices[0] = Vector3.zero;
		// Vertex i sits at 90 - 360*i/count degrees; for 5 ratios that is 90, 18, -54, -126 and
		// -198, top first then clockwise.
		for (int i = 0; i < count; i++)
		{
			//第一个顶点朝上, 顺时针排列
			float angle = (90f - 360f * i / count) * Mathf.Deg2Rad;
			// Each ratio is clamped to 0..1, so no vertex lies beyond radius.
			float r = radius * Mathf.Clamp01(ratios[i]);
			vertices[i + 1] = new Vector3(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r, 0f);
			
			triangles[i * 3] = 0;
			triangles[i * 3 + 1] = i + 1;
			// (i + 1) % count + 1 wraps to vertex 1, so for count 5 the last triangle is 0, 5, 1
			// and closes the fan.
			triangles[i * 3 + 2] = (i + 1) % count + 1;
		}
		
		Mesh mesh = pentagonMesh.mesh;
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		
		return renderToTexture.GetRenderTexture();
	}
	
	public void DestroyPentagon()
	{
		pentagonMesh.mesh.Clear();
		renderToTexture.DestroyTexture();
		gameObject.SetActiveRecursively(false);
	}
}
