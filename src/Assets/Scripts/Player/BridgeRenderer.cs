/*
 * Each LateUpdate, after animation has posed the bones, it redraws the reins as a four-point
 * world-space line: left hand, left bit, right bit, right hand. The horse is the first Player
 * found by walking up from this object. SetTransform supplies the hands, and a missing hand falls
 * back to HumanHangParent.
 */
using UnityEngine;

//马的缰绳：从马嚼子连到骑手的两只手；没有骑手的手时缰绳垂到马鞍上
public class BridgeRenderer : MonoBehaviour
{
	private Transform m_tLeftHand;
	private Transform m_tRightHand;

	//缰绳两端现在的位置(世界坐标)：0、1是马嚼子左右，2、3是左右手
	private Vector3[] points = new Vector3[4];

	private LineRenderer m_lineRenderer;

	/// <summary>
	/// Passing null detaches a hand; that rein end then drops to HumanHangParent.
	/// </summary>
	public void SetTransform(Transform leftHand, Transform rightHand)
	{
		m_tLeftHand = leftHand;
		m_tRightHand = rightHand;
	}

	void LateUpdate()
	{
		Player horse = GetHorse();
		if (horse == null || horse.Root == null)
		{
			return;
		}
		BonesReference bones = horse.Root.GetComponent<BonesReference>();
		// The bit points come from BonesReference on the horse's Root. Without one, both ends use
		// the horse's Head.
		Transform left = bones != null && bones.LBrideTransform != null ? bones.LBrideTransform : horse.Head;
		Transform right = bones != null && bones.RBrideTransform != null ? bones.RBrideTransform : horse.Head;
		points[0] = left.position;
		points[1] = right.position;
		points[2] = m_tLeftHand != null ? m_tLeftHand.position : horse.HumanHangParent.position;
		points[3] = m_tRightHand != null ? m_tRightHand.position : horse.HumanHangParent.position;
		transform.position = (points[0] + points[1] + points[2] + points[3]) * 0.25f;
		if (m_lineRenderer == null)
		{
			m_lineRenderer = GetComponent<LineRenderer>();
			if (m_lineRenderer == null)
			{
				m_lineRenderer = gameObject.AddComponent<LineRenderer>();
			}
			m_lineRenderer.useWorldSpace = true;
			// The LineRenderer is set up once, with four vertices because the line runs from hand
			// to bit to bit to hand.
			m_lineRenderer.SetVertexCount(4);
		}
		// This order forms a U, so the two reins join across the mouth.
		m_lineRenderer.SetPosition(0, points[2]);
		m_lineRenderer.SetPosition(1, points[0]);
		m_lineRenderer.SetPosition(2, points[1]);
		m_lineRenderer.SetPosition(3, points[3]);
	}

	private Player GetHorse()
	{
		// The search starts at this object itself, so the component may sit on the horse or on any
		// child of it.
		Transform t = transform;
		while (t != null)
		{
			Player player = t.GetComponent<Player>();
			if (player != null)
			{
				return player;
			}
			t = t.parent;
		}
		return null;
	}
}
