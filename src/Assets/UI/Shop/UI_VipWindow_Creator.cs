/*
 * Keeps one UI_VipWindow reachable through MonoInstance<UI_VipWindow>.instance. Init reuses a
 * child named UI_VipWindow, or asks the UICreator to build one from the UIPrefab folder. Show runs
 * Init first, and the other methods forward only while an instance is set.
 */
using UnityEngine;

public class UI_VipWindow_Creator : MonoBehaviour, UIBase
{
	public UICreator creator = new UICreator();
	
	private string prefabName = "UI_VipWindow";
	
	private static object _lock = new object();
	public void Init()
	{
		// _lock is static, so all creators of this type share it.
		lock (_lock)
		{
			gameObject.active = true;
			if (MonoInstance<UI_VipWindow>.instance == null)
			{
				int childCount = transform.childCount;
				bool childFound = false;
				for (int i = 0; i < childCount; i++)
				{
					// Matching is by exact child name; any other name leads to createUI.
					if (transform.GetChild(i).name.Equals(prefabName))
					{
						childFound = true;
						MonoInstance<UI_VipWindow>.instance = transform.GetChild(i).GetComponent<UI_VipWindow>();
						break;
					}
				}
				if (!childFound)
				{
					creator.createUI(transform, "UIPrefab/" + prefabName);
				}
			}
		}
	}
	
	public void Show(object param)
	{
		Init();
		MonoInstance<UI_VipWindow>.instance.Show(param);
	}
	
	public void Hide(object param)
	{
		if (MonoInstance<UI_VipWindow>.instance != null)
		{
			MonoInstance<UI_VipWindow>.instance.Hide(param);
		}
		// With willDestroy set, the window gets AnimationOutFinished before destroyUI runs.
		if (creator.willDestroy)
		{
			if (MonoInstance<UI_VipWindow>.instance != null)
			{
				MonoInstance<UI_VipWindow>.instance.AnimationOutFinished();
			}
			creator.destroyUI();
		}
		gameObject.active = true;
	}
	
	public void EnableButtons()
	{
		if (MonoInstance<UI_VipWindow>.instance != null)
		{
			MonoInstance<UI_VipWindow>.instance.EnableButtons();
		}
	}
	
	public void DisableButtons()
	{
		if (MonoInstance<UI_VipWindow>.instance != null)
		{
			MonoInstance<UI_VipWindow>.instance.DisableButtons();
		}
	}
}
