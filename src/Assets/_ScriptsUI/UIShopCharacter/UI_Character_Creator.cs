/*
 * Locates or builds the UI_Character window under this transform and passes Show, Hide and button
 * calls through to it. Init reuses a direct child named "UI_Character" when the static instance is
 * missing, and otherwise loads "UIPrefab/UI_Character" via creator. When creator.willDestroy is
 * set, Hide deactivates the window right away and then destroys it.
 */
using UnityEngine;

public class UI_Character_Creator : MonoBehaviour, UIBase
{
    public UICreator creator=new UICreator();

    private string prefabName = "UI_Character";

    /// <summary>
    /// Static, so every creator of this type shares one lock.
    /// </summary>
    private static object _lock =new object();
    public void Init()
    {
        lock(_lock)
        {
            gameObject.active = true;
            if (UI_Character.instance == null)
            {
                int childCount = transform.childCount;
                bool isHaveObj = false;
                for (int i = 0; i < childCount; i++)
                {
                    if (transform.GetChild(i).name.Equals(prefabName))
                    {
                        isHaveObj = true;
                        UI_Character.instance = transform.GetChild(i).GetComponent<UI_Character>();
                        break;
                    }
                }

                if (!isHaveObj)
                {
                    // Show uses UI_Character.instance right after Init, so this path has to leave
                    // the instance set.
                    creator.createUI(transform, "UIPrefab/" + prefabName);
                }
            }
         }

    }

    public void Show(object param)
    {
        Init();
        UI_Character.instance.Show(param);
    }

    public void Hide(object param)
    {
        if (UI_Character.instance != null)
        {
            UI_Character.instance.Hide(param);
        }

        // Skips waiting for the hide animation: AnimationOutFinished clears the model and
        // deactivates the window before destroyUI runs.
        if (creator.willDestroy)
        {
            if (UI_Character.instance != null)
            {
                UI_Character.instance.AnimationOutFinished();
            }

            creator.destroyUI();
        }

        gameObject.active = true;
    }

    public void EnableButtons()
    {
        if (UI_Character.instance != null)
        {
            UI_Character.instance.EnableButtons();
        }
    }

    public void DisableButtons()
    {
        if (UI_Character.instance != null)
        {
            UI_Character.instance.DisableButtons();
        }
    }

}
