/*
 * Lazily provides the UI_TwentyOne window under this object and forwards calls to it. Init adopts
 * an existing child whose name matches the prefab name, or otherwise asks UICreator to build the
 * window from the UIPrefab path. Every forwarding method does nothing when no instance is
 * registered, and GetBetType then reports gold.
 */
using UnityEngine;

/// <summary>
/// 二十一点界面
/// </summary>
public class UI_TwentyOne_Creator : MonoBehaviour, UIBase
{
	public UICreator creator = new UICreator();
	private string prefabName = "UI_TwentyOne";
	/// <summary>
	/// A static lock object, shared by every creator instance, guards the Init lookup.
	/// </summary>
	private static System.Object _lock = new System.Object();

	public void Init()
	{
		lock (_lock)
		{
			gameObject.active = true;
			// The child search and creation run only while no UI_TwentyOne instance is registered.
			if (MonoInstance<UI_TwentyOne>.instance == null)
			{
				int childNum = transform.childCount;
				bool found = false;
				for (int i = 0; i < childNum; i++)
				{
					if (transform.GetChild(i).name.Equals(this.prefabName))
					{
						found = true;
						MonoInstance<UI_TwentyOne>.instance = transform.GetChild(i).GetComponent<UI_TwentyOne>();
						break;
					}
				}
				// With the default prefabName, the resource path is UIPrefab/UI_TwentyOne.
				if (!found) creator.createUI(this.transform, "UIPrefab/" + prefabName);
			}
		}
	}

	public void Show(object param)
	{
		this.Init();
		MonoInstance<UI_TwentyOne>.instance.Show(param);
	}

	public void Hide(object param)
	{
		if (MonoInstance<UI_TwentyOne>.instance != null)
		{
			MonoInstance<UI_TwentyOne>.instance.Hide(param);
		}
		// The window is destroyed only when the creator's willDestroy flag is set; otherwise it is
		// left in place.
		if (creator.willDestroy == true)
		{
			creator.destroyUI();
		}
		// The creator object stays active after Hide.
		gameObject.active = true;
	}

	public void EnableButtons()
	{
		if (MonoInstance<UI_TwentyOne>.instance != null)
			MonoInstance<UI_TwentyOne>.instance.EnableButtons();
	}

	public void DisableButtons()
	{
		if (MonoInstance<UI_TwentyOne>.instance != null)
			MonoInstance<UI_TwentyOne>.instance.DisableButtons();
	}

	public void SetCurrentWindow(TwentyOneWindows window, UIWindows whichCallMe)
	{
		if (MonoInstance<UI_TwentyOne>.instance != null)
			MonoInstance<UI_TwentyOne>.instance.SetCurrentWindow(window, whichCallMe);
	}

	public void ShowBlackjack()
	{
		if (MonoInstance<UI_TwentyOne>.instance != null)
			MonoInstance<UI_TwentyOne>.instance.ShowBlackjack();
	}

	public void ShowBust()
	{
		if (MonoInstance<UI_TwentyOne>.instance != null)
			MonoInstance<UI_TwentyOne>.instance.ShowBust();
	}

	public void UpdateScore(bool finish)
	{
		if (MonoInstance<UI_TwentyOne>.instance != null)
			MonoInstance<UI_TwentyOne>.instance.UpdateScore(finish);
	}

	public void SetWindowState(TwentyOneWindowState state)
	{
		if (MonoInstance<UI_TwentyOne>.instance != null)
			MonoInstance<UI_TwentyOne>.instance.SetWindowState(state);
	}

	public PriceType GetBetType()
	{
		if (MonoInstance<UI_TwentyOne>.instance != null)
			return MonoInstance<UI_TwentyOne>.instance.GetBetType();
		return PriceType.Gold;
	}
}
