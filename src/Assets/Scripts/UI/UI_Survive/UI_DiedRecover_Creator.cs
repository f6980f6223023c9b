/*
 * Loads and fronts the death-recovery screen. Init reuses a child named UI_DiedRecover, caching it
 * as MonoInstance<UI_DiedRecover>.instance, or builds one from the UIPrefab path. The other
 * methods forward to that instance when it exists.
 */
using UnityEngine;

/// <summary>
/// 死亡复活界面
/// </summary>
public class UI_DiedRecover_Creator : MonoBehaviour, UIBase
{
    public UICreator creator = new UICreator();
    private string prefabName = "UI_DiedRecover";
    
    /// <summary>
    /// This static lock is shared by all holders of this class around the find-or-create step.
    /// </summary>
    private static System.Object _lock = new System.Object();
    public void Init()
    {
        lock (_lock)
        {
            gameObject.active = true;

            if (MonoInstance<UI_DiedRecover>.instance == null)
            {
                int childNum = transform.childCount;

                bool found = false;
                for (int i = 0; i <= childNum - 1; i++)
                {
                    if (transform.GetChild(i).name.Equals(this.prefabName))
                    {
                        found = true;

                        MonoInstance<UI_DiedRecover>.instance = transform.GetChild(i).GetComponent<UI_DiedRecover>();
                        break;
                    }
                }
                if (!found) creator.createUI(this.transform, "UIPrefab/" + prefabName);
            }
        }
    }
    public void Show(object param)
    {
        this.Init();
        // The instance is used without a null check, so this relies on Init having found or
        // created one.
        MonoInstance<UI_DiedRecover>.instance.Show(param);

    }
    public void Hide(object param)
    {
        if (MonoInstance<UI_DiedRecover>.instance != null)
        {
            MonoInstance<UI_DiedRecover>.instance.Hide(param);
        }

        // When the UI is to be destroyed, AnimationOutFinished deactivates it at once instead of
        // waiting for the close animation that Hide just started.
        if (creator.willDestroy == true)
        {
            if (MonoInstance<UI_DiedRecover>.instance != null)
            {
                MonoInstance<UI_DiedRecover>.instance.AnimationOutFinished();
            }

            creator.destroyUI();
        }
        gameObject.active = true;
    }

    public void EnableButtons()
    {
        if (MonoInstance<UI_DiedRecover>.instance != null)
        {
            MonoInstance<UI_DiedRecover>.instance.EnableButtons();
        }
    }
    public void DisableButtons()
    {
        if (MonoInstance<UI_DiedRecover>.instance != null)
        {
            MonoInstance<UI_DiedRecover>.instance.DisableButtons();
        }
    }

}
