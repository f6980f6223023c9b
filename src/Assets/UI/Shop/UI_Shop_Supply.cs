/*
 * Fills current and maximum count labels for one supply item, reading both values from
 * GameDataSave. Show stores the supply type and ID, activates the panel and passes both to
 * UpdateState.
 */
using UnityEngine;

public class UI_Shop_Supply : MonoBehaviour
{
	public UILabel lCurNum;
	
	public UILabel lMaxNum;
	
	private SupplyType supplyType = SupplyType.Blood;
	
	private int ID;
	
	public void Show(SupplyType _supplyType, int _ID)
	{
		supplyType = _supplyType;
		ID = _ID;
		gameObject.SetActiveRecursively(true);
		UpdateState(supplyType, ID);
	}
	
	public void UpdateState(SupplyType supplyType, int ID)
	{
		BulletOriData bulletOriData ;
		// For Blood, ID 0 reads the MinBlood counters and ID 1 reads the MaxBlood counters. For
		// Bullet, the ID is looked up in BulletLoader, and its bullet_type chooses the rifle,
		// shotgun or pistol counters. Any unmatched ID or type leaves both labels showing their
		// previous text.
		switch (supplyType)
		{
				case SupplyType.Blood:
					switch (ID)
					{
						case 0:
							lCurNum.text = GameDataSave.MinBloodCurNum.ToString();
							lMaxNum.text = GameDataSave.MinBloodMaxNum.ToString();
							break;
						case 1:
							lCurNum.text = GameDataSave.MaxBloodCurNum.ToString();
							lMaxNum.text = GameDataSave.MaxBloodMaxNum.ToString();
							break;
					}
					break;
			case SupplyType.Bullet:
					bulletOriData = BulletLoader.GetBulletOriData(ID);
					switch ((BulletType)bulletOriData.bullet_type)
					{
						case BulletType.Rilfe:
								lCurNum.text = GameDataSave.RilfeBullet.ToString();
								lMaxNum.text = GameDataSave.RilfeBulletMax.ToString();
							break;
						case BulletType.Shotgun:
								lCurNum.text = GameDataSave.ShotgunBullet.ToString();
								lMaxNum.text = GameDataSave.ShotgunBulletMax.ToString();
							break;
						case BulletType.Pistol:
								lCurNum.text = GameDataSave.PistolBullet.ToString();
								lMaxNum.text = GameDataSave.PistolBulletMax.ToString();
							break;
					}
					break;
		}
	}
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
