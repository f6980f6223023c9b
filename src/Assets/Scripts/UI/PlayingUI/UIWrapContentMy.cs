/*
 * A wrapping scroll list. Start sorts the children along the scroll axis, spaces them itemSize
 * apart, and with mFirstTime still true initialises every child once. Afterwards, LateUpdate
 * re-wraps whenever the panel's clip offset changes. Any child farther than half the list length
 * from the panel center jumps to the opposite end, and onInitializeItem then receives its slot and
 * its real index so the caller can refill it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 无限循环列表(NGUI UIWrapContent 的改写): 子物体按 itemSize 排开, 滚出面板一侧的子物体移到另一侧,
/// 并通过 onInitializeItem 让使用者按真实序号刷新其内容
/// </summary>
public class UIWrapContentMy : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public OnInitializeItem onInitializeItem;

    Transform mTrans;
    UIPanel mPanel;
    UIScrollView mScroll;
    bool mHorizontal = false;
    /// <summary>
    /// True only during Start's first WrapContent, so every child is initialised once even if none
    /// needs moving.
    /// </summary>
    bool mFirstTime = true;
    Vector2 mLastClipOffset;
    List<Transform> mChildren = new List<Transform>();

    void Start()
    {
        SortBasedOnScrollMovement();
        WrapContent();
        mFirstTime = false;
    }

    //面板被拖动(裁剪偏移改变)时重新排布
    void LateUpdate()
    {
        if (mPanel != null && mPanel.clipOffset != mLastClipOffset)
        {
            WrapContent();
        }
    }

    //按滚动方向排序子物体并重置其位置
    public void SortBasedOnScrollMovement()
    {
        // Without a usable panel and scroll view, mChildren stays empty and WrapContent does
        // nothing.
        if (!CacheScrollView()) return;

        List<Transform> children = new List<Transform>();
        for (int i = 0; i < mTrans.childCount; ++i)
        {
            children.Add(mTrans.GetChild(i));
        }
        //位置相同的子物体保持原来的顺序
        mChildren = mHorizontal ? children.OrderBy(t => t.localPosition.x).ToList()
                                : children.OrderByDescending(t => t.localPosition.y).ToList();

        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            // For example, with itemSize 100 a vertical list places its children at y 0, -100,
            // -200 and so on.
            t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
        }
    }

    bool CacheScrollView()
    {
        mTrans = transform;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (mPanel == null) return false;
        mScroll = mPanel.GetComponent<UIScrollView>();
        if (mScroll == null) return false;
        if (mScroll.movement == UIScrollView.Movement.Horizontal) mHorizontal = true;
        else if (mScroll.movement == UIScrollView.Movement.Vertical) mHorizontal = false;
        else return false;
        return true;
    }

    //把离面板中心超过半个列表长度的子物体移到另一端
    public void WrapContent()
    {
        if (mPanel == null || mChildren.Count == 0) return;
        mLastClipOffset = mPanel.clipOffset;

        // Half the total length of the list: six children of 100 give 300.
        float extents = itemSize * mChildren.Count * 0.5f;
        Vector4 clip = mPanel.finalClipRegion;
        // The clip region's center, converted from panel space into this object's local space so
        // it can be compared with child positions.
        Vector3 center = mTrans.InverseTransformPoint(mPanel.cachedTransform.TransformPoint(new Vector3(clip.x, clip.y, 0f)));

        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            Vector3 pos = t.localPosition;
            float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;

            if (distance < -extents || distance > extents)
            {
                // A child 350 behind the center, past the 300 extent, moves forward by 600 to 250,
                // i.e. to the far end of the list.
                float move = distance < -extents ? extents * 2f : -extents * 2f;
                if (mHorizontal) pos.x += move; else pos.y += move;
                t.localPosition = pos;
                UpdateItem(t, i);
            }
            else if (mFirstTime)
            {
                UpdateItem(t, i);
            }
        }
    }

    void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null)
        {
            // The real index comes from the position, so in a vertical list it is zero or
            // negative; y = -200 gives -2.
            int realIndex = mHorizontal ? Mathf.RoundToInt(item.localPosition.x / itemSize)
                                        : Mathf.RoundToInt(item.localPosition.y / itemSize);
            onInitializeItem(item.gameObject, index, realIndex);
        }
    }
}
