/*
 * Finds or creates the UI_Achievement window under this transform when needed, and forwards Show,
 * Hide and the button calls to it. When creator.willDestroy is set, Hide also tears the window
 * down at once.
 */
using UnityEngine;

public class UI_Achievement_Creator : MonoBehaviour, UIBase
{
    public UICreator creator=new UICreator();

    private string prefabName = "UI_Achievement";

    /// <summary>
    /// Static, so every creator of this type shares one lock.
    /// </summary>
    private static object _lock =new object();
    public void Init()
    {
        lock(_lock)
        {
            gameObject.active = true;
            if (UI_Achievement.instance == null)
            {
                int childCount = transform.childCount;
                bool isHaveObj = false;
                for (int i = 0; i < childCount; i++)
                {
                    // Only a direct child whose name equals prefabName exactly is reused.
                    if (transform.GetChild(i).name.Equals(prefabName))
                    {
                        isHaveObj = true;
                        UI_Achievement.instance = transform.GetChild(i).GetComponent<UI_Achievement>();
                        break;
                    }
                }

                if (!isHaveObj)
                {
                    // Show dereferences UI_Achievement.instance right after Init, so this path has
                    // to leave the instance set.
                    creator.createUI(transform, "UIPrefab/" + prefabName);
                }
            }
         }

    }

    public void Show(object param)
    {
        Init();
        UI_Achievement.instance.Show(param);
    }

    public void Hide(object param)
    {
        if (UI_Achievement.instance != null)
        {
            UI_Achievement.instance.Hide(param);
        }

        // The window is deactivated immediately instead of waiting for its hide animation, and
        // then destroyUI runs.
        if (creator.willDestroy)
        {
            if (UI_Achievement.instance != null)
            {
                UI_Achievement.instance.AnimationOutFinished();
            }

            creator.destroyUI();
        }

        gameObject.active = true;
    }

    public void EnableButtons()
    {
        if (UI_Achievement.instance != null)
        {
            UI_Achievement.instance.EnableButtons();
        }
    }

    public void DisableButtons()
    {
        if (UI_Achievement.instance != null)
        {
            UI_Achievement.instance.DisableButtons();
        }
    }

}
