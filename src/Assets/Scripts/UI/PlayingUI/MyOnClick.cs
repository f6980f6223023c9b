/*
 * A single click callback: NGUI's OnClick message calls the stored listener, unless this script is
 * disabled or no listener is set.
 */
using UnityEngine;

/// <summary>
/// 挂在可点击的UI物体上, 点击时回调设置的监听(禁用脚本即不响应点击)
/// </summary>
public class MyOnClick : MonoBehaviour
{
    public delegate void OnClickedListener();

    private OnClickedListener onClickedListener;

    public void SetOnClickedListener(OnClickedListener listener)
    {
        // Replaces any earlier listener, so only one listener is ever called.
        onClickedListener = listener;
    }

    void OnClick()
    {
        if (enabled && onClickedListener != null)
        {
            onClickedListener();
        }
    }
}
