/*
 * Fills the name, blood, run speed, sprint speed and sprint time labels from HorseLoader data for
 * a horse ID. Show activates the panel first, and UpdateState can refresh it while shown.
 */
using UnityEngine;

/// <summary>
/// 商店马匹页的属性说明: 生命, 奔跑速度, 冲刺速度和冲刺时间
/// </summary>
public class UI_Shop_HorseInfo : MonoBehaviour
{
	public UILabel lName;
	public UILabel lBlood;
	public UILabel lRunSpeed;
	public UILabel lSprintSpeed;
	public UILabel lSprintTime;
	
	public void Show(int horseID)
	{
		gameObject.SetActiveRecursively(true);
		UpdateState(horseID);
	}
	
	public void UpdateState(int horseID)
	{
		HorseOriData data = HorseLoader.GetHorseOriDataID(horseID);
		lName.text = data.name;
		lBlood.text = data.blood.ToString();
		lRunSpeed.text = data.run_speed.ToString();
		lSprintSpeed.text = data.max_run_speed.ToString();
		// Sprint time gets an "s" suffix, e.g. 3 shows as 3s.
		lSprintTime.text = data.max_run_time.ToString() + "s";
	}
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
