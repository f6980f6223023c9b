/*
 * Lazy front for the settings panel. Init first looks among its children for an object named
 * UI_Setting and registers that object's UI_Setting component as the shared instance. If there is
 * no such child, it asks the creator to build the panel from UIPrefab/UI_Setting instead. Show
 * always runs Init first; Hide and the button calls forward only when an instance exists.
 */
using UnityEngine;

public class UI_Setting_Creator : MonoBehaviour,UIBase
{
	public UICreator	creator = new UICreator();	
	string prefabName = "UI_Setting";
	/// <summary>
	/// Static, so the Init body is serialised across every creator.
	/// </summary>
	static object _lock = new object ();

	public void Init()
	{
		lock(_lock) {
			gameObject.active = true;
			// The search and creation are skipped once an instance is registered.
			if(MonoInstance<UI_Setting>.instance == null) {
				int count = this.transform.childCount;
				bool hasThis =false;
				for(int i=0;i<count;i++)
				{
					if(this.transform.GetChild(i).name.Equals(prefabName))
					{
						hasThis = true;
						MonoInstance<UI_Setting>.instance = this.transform.GetChild(i).GetComponent<UI_Setting>();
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
		MonoInstance<UI_Setting>.instance.Show(param);
	}
	
	public void Hide( object param )
	{
		if(MonoInstance<UI_Setting>.instance != null)
		{
			MonoInstance<UI_Setting>.instance.Hide(param);
		}
		// When the creator is set to destroy its UI, the panel is deactivated at once rather than
		// after the hide animation, and then the UI is destroyed.
		if(creator.willDestroy){
			if(MonoInstance<UI_Setting>.instance != null)
			{
				MonoInstance<UI_Setting>.instance.AnimationOutFinished();
			}
			creator.destroyUI();
		}
		gameObject.active = true;
	}
	
	public void EnableButtons()
	{
		if(MonoInstance<UI_Setting>.instance != null)
		{
			MonoInstance<UI_Setting>.instance.EnableButtons();
		}
	}
	
	public void DisableButtons()
	{
		if(MonoInstance<UI_Setting>.instance != null)
		{
			MonoInstance<UI_Setting>.instance.DisableButtons();
		}
	}
}
