/*
 * Lazy front for the shooting-practice UI. Init looks for a child named UI_ShootPractice and
 * registers it as the MonoInstance; if none is found, it creates the prefab from
 * UIPrefab/UI_ShootPractice. Show always runs Init first. Every other member checks the instance
 * for null and does nothing when the UI has not been built; the bet queries return 0 and Gold
 * instead. Hide also destroys the created UI when creator.willDestroy is set.
 */
using UnityEngine;

/// <summary>
/// 射击练习界面
/// </summary>
public class UI_ShootPractice_Creator : MonoBehaviour, UIBase
{
	public UICreator creator = new UICreator();
	private string prefabName = "UI_ShootPractice";
	private static System.Object _lock = new System.Object();

	public void Init()
	{
		// Lookup and creation run under one static lock shared by every creator of this type.
		lock (_lock)
		{
			// The creator's own object is forced active before the search, and Hide leaves it
			// active as well.
			gameObject.active = true;
			if (MonoInstance<UI_ShootPractice>.instance == null)
			{
				int childNum = transform.childCount;
				bool found = false;
				for (int i = 0; i < childNum; i++)
				{
					if (transform.GetChild(i).name.Equals(this.prefabName))
					{
						found = true;
						MonoInstance<UI_ShootPractice>.instance = transform.GetChild(i).GetComponent<UI_ShootPractice>();
						break;
					}
				}
				// The prefab path is the name under UIPrefab, i.e. UIPrefab/UI_ShootPractice.
				if (!found) creator.createUI(this.transform, "UIPrefab/" + prefabName);
			}
		}
	}

	public void Show(object param)
	{
		this.Init();
		MonoInstance<UI_ShootPractice>.instance.Show(param);
	}

	public void Hide(object param)
	{
		if (MonoInstance<UI_ShootPractice>.instance != null)
		{
			MonoInstance<UI_ShootPractice>.instance.Hide(param);
		}
		if (creator.willDestroy == true)
		{
			creator.destroyUI();
		}
		// The creator stays active after hiding, so a later Show can run Init on it.
		gameObject.active = true;
	}

	public void EnableButtons()
	{
		if (MonoInstance<UI_ShootPractice>.instance != null)
			MonoInstance<UI_ShootPractice>.instance.EnableButtons();
	}

	public void DisableButtons()
	{
		if (MonoInstance<UI_ShootPractice>.instance != null)
			MonoInstance<UI_ShootPractice>.instance.DisableButtons();
	}

	public void SetCurrentWindow(ShootPracticeWindows window, UIWindows whichCallMe)
	{
		if (MonoInstance<UI_ShootPractice>.instance != null)
			MonoInstance<UI_ShootPractice>.instance.SetCurrentWindow(window, whichCallMe);
	}

	public int GetBetNumber()
	{
		if (MonoInstance<UI_ShootPractice>.instance != null)
			return MonoInstance<UI_ShootPractice>.instance.GetBetNumber();
		return 0;
	}

	public PriceType GetBetType()
	{
		if (MonoInstance<UI_ShootPractice>.instance != null)
			return MonoInstance<UI_ShootPractice>.instance.GetBetType();
		return PriceType.Gold;
	}

	public void ShowShootingRound()
	{
		if (MonoInstance<UI_ShootPractice>.instance != null)
			MonoInstance<UI_ShootPractice>.instance.ShowShootingRound();
	}

	public void ShowHitSuccess()
	{
		if (MonoInstance<UI_ShootPractice>.instance != null)
			MonoInstance<UI_ShootPractice>.instance.ShowHitSuccess();
	}

	public void ShowHitMiss()
	{
		if (MonoInstance<UI_ShootPractice>.instance != null)
			MonoInstance<UI_ShootPractice>.instance.ShowHitMiss();
	}

	public void UpdateShowingState()
	{
		if (MonoInstance<UI_ShootPractice>.instance != null)
			MonoInstance<UI_ShootPractice>.instance.UpdateShowingState();
	}
}
