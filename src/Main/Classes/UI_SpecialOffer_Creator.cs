/*
 * Lazily provides the single UI_SpecialOffer instance under this object and forwards UI manager
 * calls to it. Init reuses a child named UI_SpecialOffer or else creates UIPrefab/UI_SpecialOffer
 * through UICreator. Show always calls Init first, while the other methods do nothing when no
 * instance exists. When the creator has willDestroy set, Hide also calls AnimationOutFinished to
 * deactivate the popup and then destroys the UI.
 */
using UnityEngine;

public class UI_SpecialOffer_Creator : MonoBehaviour, UIBase
{
	public UICreator		creator		= new UICreator();
	
	string					prefabName	= "UI_SpecialOffer";
	
	private static object	_lock		= new object();
	
	// Use this for initialization
	public void Init ()
	{
		lock(_lock)
		{
			gameObject.active = true;
			
			// The search runs only when no instance is registered, so repeated shows reuse the
			// same popup.
			if (MonoInstance<UI_SpecialOffer>.instance == null)
			{
				int	childNum= gameObject.transform.childCount;
				bool find	= false;
				for (int i = 0; i < childNum; i++)
				{
					if (gameObject.transform.GetChild(i).name.Equals(prefabName))
					{
						find = true;
						// Registers an existing child directly, so no second copy is created.
						MonoInstance<UI_SpecialOffer>.instance	= gameObject.transform.GetChild(i).GetComponent<UI_SpecialOffer>();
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
		Init();
		
		MonoInstance<UI_SpecialOffer>.instance.Show(param);
	}
	
	// pubilc
	public void Hide (object param)
	{
		if (MonoInstance<UI_SpecialOffer>.instance != null)
			MonoInstance<UI_SpecialOffer>.instance.Hide(param); 
		
		if (creator.willDestroy == true)
		{
			if (MonoInstance<UI_SpecialOffer>.instance != null)
				MonoInstance<UI_SpecialOffer>.instance.AnimationOutFinished();
			
			creator.destroyUI();
		}

		// The creator object itself stays active after hiding, so it can show the popup again.
		gameObject.active = true;
	}
	
	// pubilc
	public void EnableButtons()
	{
		if (MonoInstance<UI_SpecialOffer>.instance != null)
			MonoInstance<UI_SpecialOffer>.instance.EnableButtons();
	}
	
	// pubilc
	public void DisableButtons()
	{
		if (MonoInstance<UI_SpecialOffer>.instance != null)
			MonoInstance<UI_SpecialOffer>.instance.DisableButtons();
	}
	
	public void UpdateState()
	{
		if (MonoInstance<UI_SpecialOffer>.instance != null)
			MonoInstance<UI_SpecialOffer>.instance.UpdateState();
	}
}
