using UnityEngine;

// 掉在地上的物品（敌人、动物死后掉的皮、子弹、血瓶……，预制体 MyString.DropItemPrefab）：
// 同一物体上的 ColliderSender(DropItem) 在玩家走到旁边时捡起来（MissionCtrl.PlayerNearDropItem）
public class DropItemCtrl : MonoBehaviour
{
	public int GoodIDs = -1;	// GoodsOriData ID，<0 表示什么也没有
	public int GoodNum = 0;		// 数量
	public int ID = -1;			// 小地图上这个掉落物提示的ID
}
