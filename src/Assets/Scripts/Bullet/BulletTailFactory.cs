/*
 * Pools enemy tracers. GenerateEnemyBulletTail takes the most recently freed one or instantiates a
 * prefab, asks GetBulletTail for a path end on or beside the player, and launches it. Recycle and
 * DestroyAllBulletTail return tracers to the idle list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletTailFactory : MonoInstance<BulletTailFactory>
{
	public BulletTailCtrl BulletTailPrefab;
	List<BulletTailCtrl> usingList = new List<BulletTailCtrl>();
	List<BulletTailCtrl> UnusedList = new List<BulletTailCtrl>();

	public static BulletTailFactory GetInstance()
    {
        return instance;
    }
	
	public void GenerateEnemyBulletTail(Vector3 startPos, Player player, bool isHit)
	{
		gameObject.SetActive(true);
		BulletTailCtrl bulletTailCtrl = null;
		if(UnusedList.Count > 0) {
			bulletTailCtrl = UnusedList[UnusedList.Count -1];
			UnusedList.RemoveAt(UnusedList.Count-1);
		} else {
			bulletTailCtrl = Instantiate(BulletTailPrefab) as BulletTailCtrl;
		}

		bulletTailCtrl.gameObject.SetActiveRecursively(true);
		bulletTailCtrl.transform.parent = this.transform;
		bulletTailCtrl.transform.localPosition = Vector3.zero;
		bulletTailCtrl.transform.localRotation = Quaternion.identity;
		bulletTailCtrl.transform.localScale = Vector3.one;

		Vector3 start = startPos;
		Vector3 to = Vector3.zero;
		GetBulletTail(startPos, player, isHit, ref start, ref to);

		bulletTailCtrl.SetBulletTail (start, to, this, isHit);
		usingList.Add(bulletTailCtrl);
	}

	/// <summary>
	/// startPos is a copy, so flattening its y affects only the distance test, and start keeps the
	/// shooter's real height. Within 2 units horizontally (squared 4), both ends are zeroed.
	/// </summary>
	public void GetBulletTail(Vector3 startPos, Player player, bool isHit, ref Vector3 start, ref Vector3 to) {
		Vector3 upPos = player.UpperArm.position;
		upPos.y = 0;
		startPos.y = 0;
		if((upPos - startPos).sqrMagnitude <= 4f) {
			start = Vector3.zero;
			to = Vector3.zero;
			return;
		}

		Vector3 endPos = player.Neck.position;
		float random = UnityEngine.Random.Range(0, 1f);
		// Hit weights: Head 20%, Neck 20%, UpperArm 40%, each leg 10%.
		if(isHit == true) { //命中
			if(random < 0.2f) {
				endPos = player.Head.position;
			} else if(random < 0.4f) {
				endPos = player.Neck.position;
			} else if(random < 0.8f) {
				endPos = player.UpperArm.position;
			} else if(random < 0.9f) {
				endPos = player.LLeg.position;
			} else {
				endPos = player.RLeg.position;
			}
			to = endPos;
		} else { //未命中
			float yOffset = UnityEngine.Random.Range(0.5f, 2.5f) - 1.3f; //-0.8 ~ 1.2
			Vector3 dirPos = player.UpperArm.position - startPos;
			dirPos.y = 0;

			// The -dirPos value is always overwritten: a miss lands on a random side,
			// perpendicular to the shooter-to-player line.
			Vector3 dir = -dirPos;
			if(UnityEngine.Random.Range(0f, 1f) < 0.5f){
				dir = new Vector3(-dirPos.z, 0, dirPos.x);
			} else {
				dir = new Vector3(dirPos.z, 0, -dirPos.x);
			}

			float distantToTarget = UnityEngine.Random.Range(0.5f, 1);
			// Example: shooter at the origin, UpperArm at (0,1.2,10), left side chosen gives dir
			// (-1,0,0); with distance 0.75 and yOffset 0.4, the end is (-0.75,1.6,10).
			endPos = dir.normalized * distantToTarget + player.UpperArm.position;
			endPos.y += yOffset;
			to = endPos;
		}
	}

	public void Recycle(BulletTailCtrl bulletTailCtrl)
	{
		bulletTailCtrl.gameObject.SetActiveRecursively(false);
		usingList.Remove(bulletTailCtrl);
		UnusedList.Add(bulletTailCtrl);
	}
	
	public void DestroyAllBulletTail()
	{
		while(usingList.Count > 0)
		{
			usingList[0].gameObject.SetActiveRecursively(false);
			UnusedList.Add(usingList[0]);
			usingList.RemoveAt(0);
		}
	}
}
