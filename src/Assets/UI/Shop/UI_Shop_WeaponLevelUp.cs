/*
 * Shows a weapon level-up effect. It activates the object, starts two particle effects and hides
 * itself once a 0.5 second period tracked by FlexibleRealTimeRegulator ends. Update polls the
 * regulator only while the state is ShowingParticle, then returns the state to Null and hides the
 * object.
 */
using UnityEngine;

public class UI_Shop_WeaponLevelUp : MonoBehaviour
{
	enum LevelUpState
	{
		Null = 0,
		ShowingParticle,
	}
	
	public ParticleIgnoreTimeScale particle1;
	
	public ParticleIgnoreTimeScale particle2;
	
	private LevelUpState openBoxState = LevelUpState.Null;
	
	private FlexibleRealTimeRegulator m_tTimeRegulator = new FlexibleRealTimeRegulator();
	
	public void Show()
	{
		gameObject.SetActiveRecursively(true);
		ShowWeaponLevelUp();
	}
	
	void Update()
	{
		switch (openBoxState)
		{
			case LevelUpState.Null:
				break;
			case LevelUpState.ShowingParticle:
				if (m_tTimeRegulator.IsTimeEnd())
				{
					openBoxState = LevelUpState.Null;
					Hide();
				}
				break;
		}
	}
	
	/// <summary>
	/// The timer is reset before the state is set, so the next Update compares against the new 0.5
	/// second period. The two particles are started with 0.5 and 0.3.
	/// </summary>
	private void ShowWeaponLevelUp()
	{
		gameObject.SetActiveRecursively(true);
		m_tTimeRegulator.ResetPeriodTime(0.5f);	
		openBoxState = LevelUpState.ShowingParticle;
		particle1.Play(0.5f);
		particle2.Play(0.3f);
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
