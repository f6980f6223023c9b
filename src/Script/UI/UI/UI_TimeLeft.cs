/*
 * Shows a countdown as two-digit hour, minute and second labels. SetTimeLeft activates the object,
 * cancels any pending hide and starts the main regulator with the given seconds. It draws once and
 * then lets Update refresh the labels every 0.2 seconds. When the remaining time reaches zero, the
 * labels read 00, refreshing stops, the object hides one second later, and Mission_TimeFinished is
 * sent to the current mission entity.
 */
using System.Collections;
using UnityEngine;

public class UI_TimeLeft : MonoBehaviour 
{
	public UILabel labelTimeHour;
	public UILabel labelTimeMinute;
	public UILabel labelTimeSecond;

    FlexibleTimeRegulator m_tTimeRegulator = new FlexibleTimeRegulator();
    private FlexibleTimeRegulator m_tUpdateTime = new FlexibleTimeRegulator();

	void Update () 
	{
        if (m_tUpdateTime.IsTimeEnd())
        {
            // The refresh timer is re-armed before redrawing, so the next refresh comes one period
            // later.
            m_tUpdateTime.ReEnableRegulator();
            UpdateTime();
        }	
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
    public void SetTimeLeft(float time)
    {
        // Cancels a hide left over from an earlier countdown that reached zero; without it, a
        // restart within one second would be hidden again.
        StopCoroutine("WaitingToHide");
        gameObject.SetActiveRecursively(true);
        m_tTimeRegulator.ResetPeriodTime(time);
        UpdateTime();
        m_tUpdateTime.ResetPeriodTime(0.2f);
    }
	IEnumerator WaitingToHide(float time)
	{
		yield return new WaitForSeconds(time);
		Hide();
	}
	public void UpdateTime()
	{
	    float f = m_tTimeRegulator.GetLeftTime();

        if (f <= 0)
        {
            labelTimeHour.text = "00";
            labelTimeMinute.text = "00";
            labelTimeSecond.text = "00";
            m_tUpdateTime.DisableRegulator();
            // Started by name so that StopCoroutine("WaitingToHide") in SetTimeLeft can cancel it.
            StartCoroutine("WaitingToHide", 1f);
            MessageDispatcher.Instance.DispatchMsg(-1, GameCtrl.GetInstance().m_MissionEntity.ID(),
                FSMMessageType.Mission_TimeFinished);
            return;
        }
	    f = (f < 0) ? 0 : f;
	    long time = (long)f;
        // Fractions above 0.1 round up: 65.3 seconds shows 00:01:06, while 65.05 shows 00:01:05.
        float f2 = f - time;
	
        if(f2 > 0.1f)
        {
            time++;
        }

		// For example, 3725 seconds gives 1 hour, (3725 % 3600) / 60 = 2 minutes and 125 % 60 = 5
		// seconds.
		long hour = time / 3600;
		long minute = (time % 3600) / 60;
		long second = ((time % 3600) % 60);
	
		// Hours of 100 or more print with three or more digits, since only values below 10 get
		// padding.
		if (hour < 10)
		{
			labelTimeHour.text = "0" + hour.ToString();
		}
		else
		{
			labelTimeHour.text = hour.ToString();
		}
		if (minute < 10)
		{
			labelTimeMinute.text = "0" + minute.ToString();
		}
		else
		{
			labelTimeMinute.text = minute.ToString();
		}
		if (second < 10)
		{
			labelTimeSecond.text = "0" + second.ToString();
		}
		else
		{
			labelTimeSecond.text = second.ToString();
		}		
	}
}
