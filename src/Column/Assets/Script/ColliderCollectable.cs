/*
 * Hit marks the collectable as destroyed and saves that first, then adds the whisky, shows the
 * drop, sends this ID to the mission entity, and destroys the object.
 */
using UnityEngine;

// 收集品（威士忌酒瓶，预制体 MyString.CollectableBottlePrefab）：被玩家的子弹打中就碎掉，
// 记下已收集（不再出现），背包里加一瓶，并告诉任务（找东西的任务等的就是这个瓶子）
public class ColliderCollectable : MonoBehaviour
{
	public int ID;		// CollectableOriData.ID

	public void Hit()
	{
		CollectableLoader.GetCollectableRealtimeData(ID).destroy = true;
		CollectableLoader.SaveCollectableRealtimeData();

		MissionCtrl.AddPlayerGoods(DropGoodsType.WHISKY, 1);
		UI_Manage.GetInstance().ui_PlayingUIDropList.GenerateDropItem(DropGoodsType.WHISKY, 1);

		MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),
			FSMMessageType.Mission_HitCollectableBottle, ID);

		Destroy(gameObject);
	}
}
