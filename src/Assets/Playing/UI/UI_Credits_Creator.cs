/*
 * Finds or creates the credits prefab under this object and forwards UIBase calls to the
 * UI_Credits instance. Init first looks for a child named after the prefab and registers its
 * component; otherwise UICreator builds the prefab from the UIPrefab folder. When
 * creator.willDestroy is set, Hide forces deactivation and then destroys the created UI.
 */
using UnityEngine;

public class UI_Credits_Creator : MonoBehaviour, UIBase{

	public UICreator	creator=new UICreator();
	private string		prefabName="UI_Credits";
	private static object _lock = new object();

	public void Init()
	{
		// A static lock, so Init calls from different creator instances or threads run one at a
		// time.
		lock(_lock)
		{
			this.gameObject.active=true;
			if (MonoInstance<UI_Credits>.instance==null)
			{
				int childCnt=this.gameObject.transform.childCount;
				bool isInited=false;
				// The first child whose name matches is used; later duplicates are ignored.
				for (int i = 0; i<childCnt; i++)
				{
					if(this.gameObject.transform.GetChild(i).name.Equals(prefabName))
					{
						isInited=true;
						MonoInstance<UI_Credits>.instance=this.gameObject.transform.GetChild(i).GetComponent<UI_Credits>();
						break;
					}   	
				}
				if (!isInited)
				{
					creator.createUI(this.gameObject.transform,"UIPrefab/"+prefabName);
				}
			}
		}
	}

	public void Show(object param)
	{
		Init();
		MonoInstance<UI_Credits>.instance.Show(param);
	}
		
	public void Hide(object param)
	{
		if(MonoInstance<UI_Credits>.instance != null)
		{
			MonoInstance<UI_Credits>.instance.Hide(param);
		}
		if(creator.willDestroy){
			if(MonoInstance<UI_Credits>.instance != null)
			{
				MonoInstance<UI_Credits>.instance.AnimationOutFinished();
			}
			creator.destroyUI();
		}
		// This creator object stays active after Hide, even when the UI was destroyed.
		this.gameObject.active = true;
	}

	public void EnableButtons()
	{
		if(MonoInstance<UI_Credits>.instance != null)
		{
			MonoInstance<UI_Credits>.instance.EnableButtons();
		}
	}
	
	public void DisableButtons()
	{
		if(MonoInstance<UI_Credits>.instance != null)
		{
			MonoInstance<UI_Credits>.instance.DisableButtons();
		}
	}
}
