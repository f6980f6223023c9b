/*
 * Tracks a start time and a period against GetTime, which subclasses can replace. IsTimeEnd
 * becomes true once enabled and the period has elapsed. It stays true until the timer is restarted
 * or disabled.
 */
using UnityEngine;

//计时器（游戏时间，受timeScale影响）：ResetPeriodTime后开始计时，到期后IsTimeEnd为真；新建或Disable后不计时
public class FlexibleTimeRegulator
{
    protected float m_fPeriodTime = 0f;
    protected float m_fStartTime = 0f;
    protected bool m_bEnabled = false;

    protected virtual float GetTime()
    {
        return Time.time;
    }

    //设置周期并重新开始计时
    public virtual void ResetPeriodTime(float periodTime)
    {
        m_fPeriodTime = periodTime;
        ReEnableRegulator();
    }

    //以原周期重新开始计时
    public virtual void ReEnableRegulator()
    {
        m_fStartTime = GetTime();
        m_bEnabled = true;
    }

    public void DisableRegulator()
    {
        m_bEnabled = false;
    }

    public virtual bool IsTimeEnd()
    {
        return m_bEnabled && GetTime() - m_fStartTime >= m_fPeriodTime;
    }

    //本周期剩余的时间
    public float GetLeftTime()
    {
        // Goes negative after the period ends, and ignores the enabled flag.
        return m_fPeriodTime - (GetTime() - m_fStartTime);
    }
}
