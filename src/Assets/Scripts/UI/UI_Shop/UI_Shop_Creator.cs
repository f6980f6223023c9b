/*
 * Lazily provides the single UI_Shop and forwards calls to it. Init activates this object and, if
 * MonoInstance holds no UI_Shop yet, looks for a child named by prefabName to register, or else
 * asks creator to instantiate the prefab under this transform. Show always runs Init first; the
 * other methods forward to the instance only when it exists.
 */
using UnityEngine;

public class UI_Shop_Creator : MonoBehaviour, UIBase
{
    public UICreator creator = new UICreator();
    private string prefabName = "UI_Shop";

	private static object _lock = new object();  
	public void Init()
	{ 
		// The static lock makes Init calls from any instance of this class run one at a time.
		lock (_lock)
		{
        gameObject.active = true;
		if (MonoInstance<UI_Shop>.instance == null)
		{
			int child = transform.childCount;
			bool find = false;
			for (int i = 0; i < child; i++) 
			{
				if(transform.GetChild(i).name.Equals(prefabName))
				{
					find = true;
					MonoInstance<UI_Shop>.instance=transform.GetChild(i).GetComponent<UI_Shop>();
					break;
				}
			}
			// The prefab path is built from the same name used for the child search, here
			// "UIPrefab/UI_Shop".
			if (!find) 
			{
				GameObject go = creator.createUI (transform, "UIPrefab/"+prefabName);
			}
		}
		}
	}

    public void Show(object param)
    {
		Init();
        MonoInstance<UI_Shop>.instance.Show(param);
    }

    public void Hide(object param)
    {
        if (MonoInstance<UI_Shop>.instance != null)
        {
            MonoInstance<UI_Shop>.instance.Hide(param);
        }
        // When the creator is set to destroy, the out animation is cut short by finishing it at
        // once before the UI is destroyed.
        if (creator.willDestroy)
        {
			if (MonoInstance<UI_Shop>.instance != null){
				MonoInstance<UI_Shop>.instance.AnimationOutFinished();
			}
            creator.destroyUI();
        }
        // This holder object is left active after hiding.
        gameObject.active = true;
    }

    public void EnableButtons(){
        if (MonoInstance<UI_Shop>.instance != null)
        {
            MonoInstance<UI_Shop>.instance.EnableButtons();
        }
    }
    
    public void DisableButtons(){
        if (MonoInstance<UI_Shop>.instance != null)
        {   
            MonoInstance<UI_Shop>.instance.DisableButtons();
        }
    }
    
    public void SetTutorialStep(UIShopTutorialStep tutorialStep){
        if (MonoInstance<UI_Shop>.instance != null)
        {   
            MonoInstance<UI_Shop>.instance.SetTutorialStep(tutorialStep);
        }
    }

    public void UpdateVipDefence(){
        if (MonoInstance<UI_Shop>.instance != null)
        {   
            MonoInstance<UI_Shop>.instance.UpdateVipDefence();
        }
    }
}
