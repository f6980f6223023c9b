/*
 * Lazily provides the exit dialog singleton under this object, reusing a child named UI_Exit or
 * creating it from UIPrefab/UI_Exit. Calls are forwarded to that instance. When AMenu.exit_ctr is
 * set, Show calls AMenu's showExit and returns, so this dialog is neither created nor shown. With
 * willDestroy set, Hide also deactivates the dialog at once and destroys the UI.
 */
using UnityEngine;

public class UI_Exit_Creator : MonoBehaviour,UIBase
{
	public UICreator	creator = new UICreator();	
	string prefabName = "UI_Exit";
	static object _lock = new object ();

	public void Init()
	{
		lock(_lock) {
			gameObject.active = true;
			// The children are searched only when no instance is registered yet.
			if(MonoInstance<UI_Exit>.instance == null) {
				int count = this.transform.childCount;
				bool hasThis =false;
				for(int i=0;i<count;i++)
				{
					if(this.transform.GetChild(i).name.Equals(prefabName))
					{
						hasThis = true;
						MonoInstance<UI_Exit>.instance = this.transform.GetChild(i).GetComponent<UI_Exit>();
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
		if (AMenu.exit_ctr) {
			AMenu.mInstance.showExit();
			return;
		}
		Init();
		MonoInstance<UI_Exit>.instance.Show(param);
	}
	
	public void Hide( object param )
	{
		if(MonoInstance<UI_Exit>.instance != null)
		{
			MonoInstance<UI_Exit>.instance.Hide(param);
		}
		if(creator.willDestroy){
			if(MonoInstance<UI_Exit>.instance != null)
			{
				MonoInstance<UI_Exit>.instance.AnimationOutFinished();
			}
			creator.destroyUI();
		}
		gameObject.active = true;
	}
	
	public void EnableButtons()
	{
		if(MonoInstance<UI_Exit>.instance != null)
		{
			MonoInstance<UI_Exit>.instance.EnableButtons();
		}
	}
	
	public void DisableButtons()
	{
		if(MonoInstance<UI_Exit>.instance != null)
		{
			MonoInstance<UI_Exit>.instance.DisableButtons();
		}
	}
}
