//计时器：ResetPeriodTime后第一次IsTimeEnd立即为真，ReEnableRegulator后按周期计时
public class FlexibleTimeRegulatorFirstTime : FlexibleTimeRegulator
{
    private bool m_bFirstTime = false;

    public override void ResetPeriodTime(float periodTime)
    {
        base.ResetPeriodTime(periodTime);
        m_bFirstTime = true;
    }

    public override void ReEnableRegulator()
    {
        base.ReEnableRegulator();
        m_bFirstTime = false;
    }

    public override bool IsTimeEnd()
    {
        // After ResetPeriodTime this is true while enabled until ReEnableRegulator clears the
        // flag. A reset therefore reports an immediate end, and the caller restarts the period
        // itself.
        return m_bEnabled && (m_bFirstTime || base.IsTimeEnd());
    }
}
