/*
 * Wraps one UI_Warnning panel held in the shared MonoInstance<UI_Warnning>.instance slot. Init
 * reuses a child of this object named UI_Warnning, or else asks creator to build one from the
 * UIPrefab folder. Show runs Init before forwarding. Hide, EnableButtons and DisableButtons
 * forward only when the slot is already filled.
 */
using UnityEngine;

public class UI_Warnning_Creator : MonoBehaviour,UIBase
{
	public UICreator	creator = new UICreator();	
	string prefabName = "UI_Warnning";
	static object _lock = new object ();

	public void Init()
	{
		lock(_lock) {
			gameObject.active = true;
			if(MonoInstance<UI_Warnning>.instance == null) {
				int count = this.transform.childCount;
				bool hasThis =false;
				for(int i=0;i<count;i++)
				{
					if(this.transform.GetChild(i).name.Equals(prefabName))
					{
						hasThis = true;
						MonoInstance<UI_Warnning>.instance = this.transform.GetChild(i).GetComponent<UI_Warnning>();
						break;
					}
				}
				if(!hasThis)
				{
					creator.createUI(this.transform,"UIPrefab/"+prefabName);	
				}
			}
		}
	}
	
	public void Show( object param )
	{
		Init();
		MonoInstance<UI_Warnning>.instance.Show(param);
	}
	
	public void Hide( object param )
	{
		if(MonoInstance<UI_Warnning>.instance != null)
		{
			MonoInstance<UI_Warnning>.instance.Hide(param);
		}
		// When creator.willDestroy is set, the panel's out animation is marked finished before the
		// UI is destroyed. Either way, this object is left active.
		if(creator.willDestroy){
			if(MonoInstance<UI_Warnning>.instance != null)
			{
				MonoInstance<UI_Warnning>.instance.AnimationOutFinished();
			}
			creator.destroyUI();
		}
		gameObject.active = true;
	}
	
	public void EnableButtons()
	{
		if(MonoInstance<UI_Warnning>.instance != null)
		{
			MonoInstance<UI_Warnning>.instance.EnableButtons();
		}
	}
	
	public void DisableButtons()
	{
		if(MonoInstance<UI_Warnning>.instance != null)
		{
			MonoInstance<UI_Warnning>.instance.DisableButtons();
		}
	}
}
