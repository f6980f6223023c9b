/*
 * Sweeps a flash highlight across a logo by moving the _FlashTex texture offset on the UITexture's
 * dynamic material. It alternates between a waiting state and a scrolling state. While waiting,
 * the real-time regulator counts down; when it ends, the offset jumps to 0.4 and scrolling begins.
 * While scrolling, x drops by one unit per real second until it goes below -1.0. The state then
 * returns to waiting with a 3-second pause. ResetScrolling restarts the cycle with a 2-second
 * first pause.
 */
using UnityEngine;
/// <summary>
/// Logo Scroll 滚动
/// </summary>
public class UI_LogoScroll : MonoBehaviour 
{
    enum ScrollState
    {
        Waitting,           //等待状态
        Scrolling           //滚动状态
    }

    public UITexture uiTexture;

    private string flashTexName = "_FlashTex";
    //位置偏移量
    private Vector2 offset = Vector2.zero;
    //速度
    private Vector2 speed = new Vector2(-1, 0);
    //滚动起始位置
    private float LeftFloat = 0.4f;
    //滚动结束位置
    private float RightFloat = -1.0f;
    FlexibleRealTimeRegulator realTimeRegulator = new FlexibleRealTimeRegulator();
    private float WaitTime = 3.0f;
    /// <summary>
    /// 当前滚动状态
    /// </summary>
    ScrollState curState = ScrollState.Waitting;

    void Update()
    {
        switch (curState)
        {
            case ScrollState.Waitting:
                //等待结束就开始滚动,纹理位置重置到0.4f
                if (realTimeRegulator.IsTimeEnd())
                {
                    offset.x = LeftFloat;
                    curState = ScrollState.Scrolling;
                }
                //更改特效纹理位置
                if ((uiTexture.drawCall != null) && (uiTexture.drawCall.dynamicMaterial != null))
                {
                    uiTexture.drawCall.dynamicMaterial.SetTextureOffset(flashTexName, offset);
                }
                break;
            case ScrollState.Scrolling:
                // The offset only advances while the material exists, so the sweep does not move
                // on while it cannot be seen.
                if ((uiTexture.drawCall != null) && (uiTexture.drawCall.dynamicMaterial != null))
                {
                    // Uses real elapsed time rather than scaled game time; at speed -1 the sweep
                    // from 0.4 to below -1.0 takes about 1.4 seconds.
                    offset = offset + speed * RealTime.deltaTime;
                    uiTexture.drawCall.dynamicMaterial.SetTextureOffset(flashTexName, offset);
                    //纹理X坐标小于-1时,初始化
                    if (offset.x < RightFloat)
                    {
                        curState = ScrollState.Waitting;
                        // The pause is armed when the state returns to waiting, and the offset
                        // keeps its last value (just below -1) until the next jump back to 0.4.
                        realTimeRegulator.ResetPeriodTime(WaitTime);
                    }
                }
                break;
        }

    }


    //reset后，开始第一次滚动，第一次滚动停顿时间为2S
    public void ResetScrolling()     
    {
        curState = ScrollState.Waitting;
        realTimeRegulator.ResetPeriodTime(2);
        offset.x = LeftFloat;
        if ((uiTexture.drawCall != null) && (uiTexture.drawCall.dynamicMaterial != null))
        {
            uiTexture.drawCall.dynamicMaterial.SetTextureOffset(flashTexName, offset);
        }
    }
}
