/*
 * Builds a small mesh at startup and hands it, with the configured material, to this object's mesh
 * filter and renderer. Start passes five ratios of 0.5 to DrawPentagon. DrawPentagon returns
 * without changes when either point array or the ratio list has fewer than five entries. Otherwise
 * it fills five vertices, sets five UVs and three triangles that fan out from vertex 0, and
 * recalculates normals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class UIPentagon : MonoBehaviour
{
    public MeshFilter meshFilter;
    public MeshRenderer meshRender;

    public Material material;
    public Transform[] largePoints;
    public Transform[] smallPoints;

	// Use this for initialization
	void Start ()
	{
        List<float> list = new List<float>();
        for (int i = 0; i < 5; i++)
        {
            list.Add(0.5f);
        }
        DrawPentagon(list);
	}

    /// <summary>
    /// 绘制攻防图
    /// </summary>
    /// <param name="radios">5个点的比例,个数不少于5</param>
    public void DrawPentagon(List<float> radios)
    {
        if (largePoints.Length < 5 || smallPoints.Length < 5 || radios.Count < 5)
        {
            return;
        }
        Mesh mesh = new Mesh();
        mesh.name = "Pentagon";
        // The array length follows largePoints, so any entries past index 4 keep their default
        // position at the origin.
        Vector3[] newVertices = new Vector3[largePoints.Length];

        for (int i = 0; i < 5; i++)
        {
            // Each coordinate is drawn from Random.Range(0, i), so vertex 0 always sits at the
            // origin and vertex 4 can reach up to (4, 4).
            newVertices[i] = new Vector3(UnityEngine.Random.Range(0f, (float) i), UnityEngine.Random.Range(0f, (float) i),
                0);
        }

        mesh.vertices = newVertices;
        mesh.uv = new Vector2[]
        {
            new Vector2(0, 0),
            new Vector2(0, 1),
            new Vector2(1, 0),
            new Vector2(1, 1),
            new Vector2(1, 0)
        };

        // The three triangles (0,1,2), (0,2,3) and (0,3,4) share vertex 0 and together cover all
        // five vertices.
        mesh.triangles = new int[]
        {
            0, 1, 2, 
            0, 2, 3,
            0, 3, 4 
        };
        mesh.RecalculateNormals();

        // Every call builds a fresh Mesh and replaces the shared mesh on the filter.
        meshFilter.sharedMesh = mesh;
        meshRender.sharedMaterial = material;
    }
}
