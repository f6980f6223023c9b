/*
 * Draws a route as one child object per pair of neighbouring points. CreateEdge first clears the
 * previous route. It then centres each child between its two points, turns it toward the second
 * point and sets its Z scale to their distance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 小地图上的寻路路线: 每两个相邻路点之间一段线段(子物体, 位于两点中间, 朝向下一点, z方向拉伸到两点距离)
/// </summary>
public class PathLine : MonoBehaviour
{
	public float edgeWidth = 2f;
	
	private List<GameObject> edges = new List<GameObject>();
	
	public void CreateEdge(Vector3 origin, Vector3[] path)
	{
		ClearEdge();
		
		transform.position = origin;
		
		for (int i = 0; i + 1 < path.Length; i++)
		{
			Vector3 from = path[i];
			Vector3 to = path[i + 1];
			
			GameObject edge = new GameObject("Edge" + i);
			edge.layer = gameObject.layer;
			edge.transform.parent = transform;
			// Positions are set in world space. For example, points (0,0,0) and (0,0,4) give a
			// child at (0,0,2) with Z scale 4.
			edge.transform.position = (from + to) * 0.5f;
			// LookRotation needs a non-zero vector, so a zero-length segment keeps the default
			// rotation.
			if (to != from)
			{
				edge.transform.rotation = Quaternion.LookRotation(to - from);
			}
			edge.transform.localScale = new Vector3(edgeWidth, 1f, Vector3.Distance(from, to));
			edges.Add(edge);
		}
	}
	
	public void ClearEdge()
	{
		for (int i = 0; i < edges.Count; i++)
		{
			Destroy(edges[i]);
		}
		edges.Clear();
	}
}
