/*
 * Pools shell casings by type. GenerateBulletShell reuses an idle shell of the right kind or
 * instantiates a prefab, then places it under the factory and launches it sideways from the
 * shooter's heading. Recycle and DestroyAllBulletShell deactivate shells and move them back to the
 * idle list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletShellFactory : MonoInstance<BulletShellFactory>
{
	public BulletShellCtrl BulletShellPistolPrefab;
	public BulletShellCtrl BulletShellShotgunPrefab;
	List<BulletShellCtrl> usingList = new List<BulletShellCtrl>();
	List<BulletShellCtrl> UnusedList = new List<BulletShellCtrl>();

	public static BulletShellFactory GetInstance()
    {
        return instance;
    }

	public void GenerateBulletShell(BulletType bulletType, Vector3 startPos, Vector3 heading)
	{
		gameObject.SetActive(true);
		BulletShellType type = BulletShellType.BulletPistol;
		// Only Shotgun gets shotgun casings; every other BulletType uses the pistol casing.
		switch(bulletType) {
		case BulletType.Shotgun:
			type = BulletShellType.BullestShotgun;
			break;
		default:
			type = BulletShellType.BulletPistol;
			break;
		}

		BulletShellCtrl bulletShellCtrl = null;
		for(int i=0; i<UnusedList.Count; i++) {
			if(UnusedList[i].bulletShellType == type) {
				bulletShellCtrl = UnusedList[i];
				UnusedList.RemoveAt(i);
				break;
			}
		}

		if(bulletShellCtrl == null) {
			switch(type) {
			case BulletShellType.BulletPistol:
				bulletShellCtrl = Instantiate(BulletShellPistolPrefab) as BulletShellCtrl;
				break;
			case BulletShellType.BullestShotgun:
				bulletShellCtrl = Instantiate(BulletShellShotgunPrefab) as BulletShellCtrl;
				break;
			}
		}

		// Resetting the local transform clears rotation or scale left from earlier use;
		// SetRunningDir then sets the world position.
		bulletShellCtrl.gameObject.SetActiveRecursively(true);
		bulletShellCtrl.transform.parent = this.transform;
		bulletShellCtrl.transform.localPosition = Vector3.zero;
		bulletShellCtrl.transform.localRotation = Quaternion.identity;
		bulletShellCtrl.transform.localScale = Vector3.one;

		bulletShellCtrl.SetRunningDir(this, startPos, GetBulletShellDir(heading));
		usingList.Add(bulletShellCtrl);
	}

	public Vector3 GetBulletShellDir(Vector3 heading) {
		// Rotates heading 90° clockwise about Y, ejecting to the right: heading (0,0,1) gives
		// (1,0,0).
		Vector3 dir = new Vector3(heading.z, 0, -heading.x);
		return dir.normalized;
	}

	public void Recycle(BulletShellCtrl bulletShellCtrl)
	{
		bulletShellCtrl.gameObject.SetActiveRecursively(false);
		usingList.Remove(bulletShellCtrl);
		UnusedList.Add(bulletShellCtrl);
	}

	/// <summary>
	/// Nothing is destroyed here: every active shell is deactivated and returned to the idle list.
	/// </summary>
	public void DestroyAllBulletShell()
	{
		while(usingList.Count > 0)
		{
			usingList[0].gameObject.SetActiveRecursively(false);
			UnusedList.Add(usingList[0]);
			usingList.RemoveAt(0);
		}
	}
}
