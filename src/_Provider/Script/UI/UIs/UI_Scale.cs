/*
 * Scales the items of a UI_Character list by their distance from the scroll panel's clip center
 * along the scroll axis. Items at the center show at scaleCenter and shrink toward scaleMin
 * further out. UpdateParas, run at Start, finds the parent UIPanel and destroys this component if
 * there is none. It also sets maxOffset to childsInvolved cell widths or heights, following the
 * scroll view's movement. Each Update recomputes every item's scale.
 */
using UnityEngine;

/// <summary>
/// 放在Grid上，用于计算每个格子自己与Panel中心距离来判断是否替换自己的大小
/// </summary>
public class UIScale : MonoBehaviour
{
    public UI_Character uiCharacter;
    public UIScrollView uiScrollView;
    public UIGrid uiGrid;
    /// <summary>
    /// 中间的格子放大倍数
    /// </summary>
    public Vector3 scaleCenter = new Vector3(1, 1, 1);
    /// <summary>
    /// 最小的格子的缩小倍数
    /// </summary>
    public Vector3 scaleMin = new Vector3(0.3f, 0.3f, 0.3f);
    /// <summary>
    /// 中间物体的透明度
    /// </summary>
    public float alphaCenter = 1;
    /// <summary>
    /// 边上物体的透明度
    /// </summary>
    public float alphaMin = 0.3f;
    /// <summary>
    /// 一个参与运算物体的个数
    /// </summary>
    public int childsInvolved = 2;
    /// <summary>
    /// 两个参与运算物体之间最大的偏移量
    /// </summary>
    private float maxOffset;
    /// <summary>
    /// 拖拽方向,如果是左右拖拽为真，上下拖拽为否
    /// </summary>
    private bool scrollViewIsHorizontal;
    private UIPanel mPanel; 
    private Transform dt;

    // Use this for initialization
	void Start()
	{
		UpdateParas();
	}
	
	// Update is called once per frame
	void Update()
	{
		SetPositionAndScale();
	}
    void SetPositionAndScale()
    {
        // The clip offset is divided by the grid's scale to bring it into the same units as the
        // items' localPosition values.
        Vector3 topPostion = new Vector3(mPanel.clipOffset.x / uiGrid.transform.localScale.x, (mPanel.clipOffset.y) / uiGrid.transform.localScale.y, 0);

        // Runs over all items every frame, so items added to animalItems are picked up without
        // further calls.
        for (int i = 0, imax = uiCharacter.animalItems.Count; i < imax; ++i)
        {
            float distance;
            if (scrollViewIsHorizontal == false)//如果是竖直拖拽的话上下偏移量
            {
                distance = (Mathf.Abs(topPostion.y - uiCharacter.animalItems[i].transform.localPosition.y));
            }
            else//左右拖拽
            {
                distance = (Mathf.Abs(topPostion.x - uiCharacter.animalItems[i].transform.localPosition.x));
            }
            // Example: cellWidth 200 and childsInvolved 2 give maxOffset 400; a distance of 100
            // gives ratio 0.75, and any distance of 400 or more gives scaleMin.
            float ratio = 1 - distance / maxOffset;//占比用以确定大小缩放的倍数
            if (ratio > 0)
            {
                // Continuing the example, x is 0.3 + 0.7 × 0.75 = 0.825; x uses the x components
                // of the two scales and y uses their z components.
                uiCharacter.animalItems[i].transform.localScale = new Vector3(scaleMin.x + (scaleCenter.x - scaleMin.x) * ratio, scaleMin.z + (scaleCenter.z - scaleMin.z) * ratio);
            }
			else
            {
                uiCharacter.animalItems[i].transform.localScale = scaleMin;
            }
        }
    }
    /// <summary>
    /// 对扫描的几个参数赋值管理
    /// </summary>
	public void UpdateParas()
	{
		if (mPanel == null)
		{
			mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		}
		// Panel-based objects don't work without a panel
		if (mPanel == null)
		{
			Debug.LogWarning(GetType() + " requires " + typeof(UIPanel) + " on a parent object in order to work", this);
			// Destroy takes effect at the end of the frame, so the rest of this method still runs.
			Destroy(this);
		}

		if (mPanel != null) dt = mPanel.cachedTransform;
        // Only a horizontal scroll view measures along x; every other movement mode uses cell
        // height and the y axis.
        if (uiScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            //childsInvolved:一个参与运算物体的个数(2个)
            maxOffset = uiGrid.cellWidth * childsInvolved;
            scrollViewIsHorizontal = true;
        }
        else
        {
            maxOffset = uiGrid.cellHeight * childsInvolved;
            scrollViewIsHorizontal = false;
        }
	}
}
