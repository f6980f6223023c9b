/*
 * Shows a gun's five stats as a pentagon image, shows the upgrade button, and runs the
 * upgrade-weapon tutorial step. Show stores the gun ID, activates the panel and calls
 * UpdatePentagon. UpdatePentagon sets the button's visibility and may start the tutorial. It then
 * passes five stat ratios to UI_Shop_GunPentagon, which builds the texture that uiPentagon
 * displays. Once that tutorial step is active, either Update or Hide ends it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Shop_Pentagon : MonoBehaviour 
{
	public UI_Shop uiShop;
	
	public UI_Shop_ModelUI uiPentagon;
	
	public UIButton buttonUpgrade;
	
	private int gunID;
	
	void Start()
	{
		UIEventListener.Get(buttonUpgrade.gameObject).onClick = ButtonOnClicked;
	}

	/// <summary>
	/// While the UpgradWeapon step is current, any Escape press, new touch or left mouse click ends
	/// the tutorial.
	/// </summary>
	void Update()
	{
        if(UI_Manage.GetInstance().uiCommon.uiTutorial.GetCurStep() == TutorialStep.UpgradWeapon)
        {
            if(Input.GetKeyDown(KeyCode.Escape) 
                || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began 
                || Input.GetMouseButtonDown(0))
            {
                CloseTutorial();
            }            
        }
	}	
	
	public void Hide()
	{
         if(UI_Manage.GetInstance().uiCommon.uiTutorial.GetCurStep() == TutorialStep.UpgradWeapon)
        {
            CloseTutorial();
        }
		gameObject.SetActiveRecursively(false);
	}
    
    /// <summary>
    /// Setting HasPlayedUpgradWeapon stops the first condition in UpdatePentagon from starting this
    /// tutorial again. The tutorial then moves to FinishedAll.
    /// </summary>
    private void CloseTutorial()
    {
        GameDataSave.HasPlayedUpgradWeapon = true;
        UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
    }
	
	public void Show(int _GunID)
	{
		gunID = _GunID;
		// Activating recursively also turns the upgrade button on, so UpdatePentagon must run
		// afterwards to hide it again for unowned guns.
		gameObject.SetActiveRecursively(true);
		UpdatePentagon();
	}
	
	public void EnableButtons()
	{
		buttonUpgrade.isEnabled = true;
	}
	
	public void DisableButtons()
	{
		buttonUpgrade.isEnabled = false;
	}
	
	void ButtonOnClicked(GameObject button)
	{
		if (button == buttonUpgrade.gameObject)
		{
			AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
			uiShop.ShowUpgradeWindow();
		}
	}
	
	public void UpdatePentagon()
	{
		UpdatePentagon(gunID);
	}
	
	public void UpdatePentagon(int gunID)
	{
		GunOriData gunLevelData = GunLoader.GetGunOriData(gunID);
		GunRealtimeData gunRealtimeData = GunLoader.GetGunRealtimeData(gunID);
		// if gun don't own and button current show upgrade, then hide it
		if(gunRealtimeData.own && gunRealtimeData.currentLevel < 10)
		{
			buttonUpgrade.gameObject.SetActiveRecursively(true);
            // The tutorial starts for an owned gun below level 10 in two cases: the main tutorial
            // is done but this one has not been played, or uiShop has raised its request flag. The
            // flag is cleared here, so a request fires only once.
            if((GameDataSave.HasPlayedTutorial && !GameDataSave.HasPlayedUpgradWeapon) || uiShop.ShouldShowUprageWeapon)
            {
                uiShop.ShouldShowUprageWeapon = false;
                UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.UpgradWeapon);
            }
		}
		else
		{
			// An owned gun at level 10 or above still keeps the button visible. Only unowned guns
			// hide it.
			if (!gunRealtimeData.own)
			{
				buttonUpgrade.gameObject.SetActiveRecursively(false);
			}
			else
			{
				buttonUpgrade.gameObject.SetActiveRecursively(true);
			}
		}
		
		// Owned guns use their current level's stats for the pentagon. Unowned guns keep the base
		// data from GetGunOriData.
		if (gunRealtimeData.own)
		{
			gunLevelData = GunLoader.GetOwnedGunLevelData(gunID);
		}
		
		// Ratios are added in a fixed order: attack, bullet count, reload time, shot interval and
		// range. Each value goes through its own MathfVec conversion.
		List<float> textRatios = new List<float>();
		float result01 = 1f;
		result01 = MathfVec.GetPower01(gunLevelData.gun_atk);
		textRatios.Add(result01);
		result01 = MathfVec.GetAMMD01(gunLevelData.bullet_num);
		textRatios.Add(result01);
		result01 = MathfVec.GetReload01(gunLevelData.reload_time);
		textRatios.Add(result01);
		result01 = MathfVec.GetShootBetweenTime01(gunLevelData.shoot_time);
		textRatios.Add(result01);
		result01 = MathfVec.GetShootRange01(gunLevelData.gun_range);
		textRatios.Add(result01);
		
		uiPentagon.Show(UI_Shop_GunPentagon.Instance.GeneratePentagon(textRatios));
	}
}
