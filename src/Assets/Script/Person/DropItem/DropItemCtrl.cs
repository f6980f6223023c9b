using UnityEngine;

// 掉在地上的物品（敌人、动物死后掉的皮、子弹、血瓶……，预制体 MyString.DropItemPrefab）：
// 玩家走到旁边就捡起来（MissionCtrl.PlayerNearDropItem）
public class DropItemCtrl : MonoBehaviour
{
	public int GoodIDs = -1;	// GoodsOriData ID，<0 表示什么也没有
	public int GoodNum = 0;		// 数量
	public int ID = -1;			// 小地图上这个掉落物提示的ID

	private const float PickDistance = 1.5f;

	void Update()
	{
		GameCtrl gameCtrl = GameCtrl.GetInstance();
		if (gameCtrl == null || gameCtrl.m_pCtrlPlayer == null)
		{
			return;
		}
		Vector3 myPos = gameCtrl.m_pCtrlPlayer.GetPosition();
		Vector3 pos = transform.position;
		myPos.y = 0;
		pos.y = 0;
		if ((myPos - pos).sqrMagnitude <= PickDistance * PickDistance)
		{
			enabled = false;
			MissionCtrl.GetInstance().PlayerNearDropItem(gameObject, ColliderType.DropItem);
			if (!GameDataSave.HasPlayedTutorial)
			{
				MessageDispatcher.Instance.DispatchMsg(-1, gameCtrl.gameCtrlEntity.ID(), FSMMessageType.PickItem);//教程: 捡到了
			}
		}
	}
}
