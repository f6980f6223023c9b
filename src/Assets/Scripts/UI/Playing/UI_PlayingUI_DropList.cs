/*
 * Pools drop-item notices under this object. GenerateDropItem takes the most recently recycled
 * item or instantiates the prefab, resets it under this transform and starts its animation. Each
 * item calls Recycle when its animation ends.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 挂在掉落物品UI List 对象上的脚本
/// </summary>
public class UI_PlayingUI_DropList : MonoBehaviour
{
    public UI_PlayingUI_DropItem DropItemPrefab;

    #region list管理对象

    private List<UI_PlayingUI_DropItem> usingList = new List<UI_PlayingUI_DropItem>();
    private List<UI_PlayingUI_DropItem> UnusedList = new List<UI_PlayingUI_DropItem>();

    #endregion

    #region InMethod

    public void GenerateDropItem(DropGoodsType dropType, int num)
    {
        gameObject.active = true;

        //从回收列表中检索，无则实例化
        UI_PlayingUI_DropItem dropItem = null;
        if (UnusedList.Count > 0)
        {
            // Takes from the end of the list, so the last item recycled is the first one reused.
            dropItem = UnusedList[UnusedList.Count - 1];
            UnusedList.RemoveAt(UnusedList.Count - 1);
        }
        else
        {
            dropItem = (Instantiate(DropItemPrefab) as UI_PlayingUI_DropItem);
        }

        //激活
        dropItem.gameObject.SetActiveRecursively(true);

        //设置父物体
        dropItem.transform.parent = transform;
        // Clears whatever transform a reused or new item had; GeneraItem then moves it to the
        // tween start.
        dropItem.transform.localPosition = Vector3.zero;
        dropItem.transform.localRotation = Quaternion.identity;
        dropItem.transform.localScale = Vector3.one;

        dropItem.GeneraItem(dropType, num);

        //添加到正在使用列表
        usingList.Add(dropItem);
    }

    public void Recycle(UI_PlayingUI_DropItem item)
    {
        if (usingList.Contains(item))
        {
            usingList.Remove(item);
        }

        // No check against UnusedList here, so recycling the same item twice adds two entries.
        UnusedList.Add(item);
    }

    #endregion
}
