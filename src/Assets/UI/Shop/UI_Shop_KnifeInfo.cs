/*
 * Shows a knife's name from KnifeLoader and turns the owned marker on only when the knife's
 * realtime data says it is owned.
 */
using UnityEngine;

/// <summary>
/// 商店武器页选中刀时的说明(刀没有五边形属性图): 名称和是否已拥有
/// </summary>
public class UI_Shop_KnifeInfo : MonoBehaviour
{
	public UILabel lName;
	public GameObject objectOwned;
	
	public void Show(int knifeID)
	{
		gameObject.SetActiveRecursively(true);
		lName.text = KnifeLoader.GetKnifeOriData(knifeID).name;
		objectOwned.SetActiveRecursively(KnifeLoader.GetKnifeRealtimeData(knifeID).own);
	}
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
