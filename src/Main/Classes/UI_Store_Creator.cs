/*
 * Lazily provides the single UI_Store instance under this object and forwards calls to it, reusing
 * a child named UI_Store or else creating UIPrefab/UI_Store through UICreator. Show checks
 * AMenu.off_ctr first; when it is false, the store stays closed and a toast for the requested gem
 * or gold type is shown instead. When willDestroy is set, Hide calls AnimationOutFinished to
 * deactivate the popup and then destroys the UI.
 */
using UnityEngine;

public class UI_Store_Creator : MonoBehaviour, UIBase
{
	private static object	_lock		= new object();
	
	public UICreator		creator		= new UICreator();
	
	string					prefabName	= "UI_Store";
	
	// Use this for initialization
	public void Init ()
	{
		lock(_lock)
		{
			gameObject.active = true;
			
			if (MonoInstance<UI_Store>.instance == null)
			{
				int		childNum	= gameObject.transform.childCount;
				bool	find		= false;
				
				for (int i = 0; i < childNum; i++)
				{
					if (gameObject.transform.GetChild(i).name.Equals(prefabName))
					{
						find								= true;
						MonoInstance<UI_Store>.instance		= gameObject.transform.GetChild(i).GetComponent<UI_Store>();
						break;
					}
				}
				
				if (find == false)
					creator.createUI(gameObject.transform, "UIPrefab/" + prefabName);
			}
		}
	}
	
	// pubilc
	public void Show(object param)
	{		 		
		if (AMenu.off_ctr == false)
		{
			// The param must be a StoreParam even on this toast path.
			StoreParam sp = (StoreParam)param;
			if (sp.window == PriceType.Gem)
				AMenu.showToast("钻石不足");

			if (sp.window == PriceType.Gold)
				AMenu.showToast("金币不足");
	
			return;
		}
		
		Init();
		
		MonoInstance<UI_Store>.instance.Show(param);
	}
	
	// pubilc
	public void Hide(object param)
	{
		if (MonoInstance<UI_Store>.instance != null)
			MonoInstance<UI_Store>.instance.Hide(param); 
		
		if (creator.willDestroy == true)
		{
			if (MonoInstance<UI_Store>.instance != null)
				MonoInstance<UI_Store>.instance.AnimationOutFinished();

			creator.destroyUI();
		}
		
		// The creator object stays active after hiding, so it can open the store again.
		gameObject.active = true;
	}
	
	// pubilc
	public void EnableButtons()
	{
		if (MonoInstance<UI_Store>.instance != null)
			MonoInstance<UI_Store>.instance.EnableButtons();
	}
	
	// pubilc
	public void DisableButtons()
	{
		if (MonoInstance<UI_Store>.instance != null)
			MonoInstance<UI_Store>.instance.DisableButtons();
	}
}
