/*
 * Flies one bullet tracer from a start point toward a target at constant speed, returning it to
 * BulletTailFactory when its timer ends.
 */
using UnityEngine;
using System.Collections;

public class BulletTailCtrl : MonoBehaviour {

	public TrailRenderer trailRenderer;
	
	private BulletTailFactory bulletFactory;
	private Vector3 from;
	private Vector3 to;
	private Vector3 velocity;
	private float hitSpeed = 70;
	private float notHitSpeed = 70;
	private FlexibleTimeRegulator m_TimeRegulator = new FlexibleTimeRegulator();
	private float time = 0.12f;
	
	public void SetBulletTail(Vector3 _from, Vector3 _to, BulletTailFactory _bulletFactory, bool isHit)
	{
		bulletFactory = _bulletFactory;
		if(isHit == true) {
			velocity = (_to - _from).normalized * hitSpeed;
			// A hit lives exactly as long as its flight, so it is recycled on reaching the target:
			// 14 units at 70 per second gives 0.2 s.
			m_TimeRegulator.ResetPeriodTime((_to - _from).magnitude / hitSpeed);
		} else {
			velocity = (_to - _from).normalized * notHitSpeed;
			m_TimeRegulator.ResetPeriodTime(3f);
		}

		transform.position = _from;
		StopAllCoroutines();
		StartCoroutine("WaitingToShow");
	}
	
	IEnumerator WaitingToShow()
	{
		// Zero trail time for one frame keeps the jump to _from from being drawn as a streak.
		trailRenderer.time = 0;
		yield return null;
		trailRenderer.time = time;
	}
	
	void Update()
	{
		transform.position += velocity * Time.deltaTime;
		
		if(m_TimeRegulator.IsTimeEnd()){
			m_TimeRegulator.DisableRegulator();
			PoolRecycle();
		}
	}
	
	void PoolRecycle()
	{
		bulletFactory.Recycle(this);
	}
}
