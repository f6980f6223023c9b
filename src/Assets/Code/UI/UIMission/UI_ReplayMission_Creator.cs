/*
 * Finds or builds the replay-mission panel under this object and forwards UI commands to it
 * through the shared MonoInstance<UI_ReplayMission>.instance slot. Show runs Init first, which
 * reuses a child named after the prefab or asks the UICreator to build one from the UIPrefab path.
 * The other forwarding calls do nothing when no instance is registered. Hide can also tear the
 * panel down when the creator's willDestroy flag is set.
 */
using UnityEngine;
using System;

public class UI_ReplayMission_Creator : MonoBehaviour, UIBase
{
    public UICreator creator = new UICreator();
    private string prefabName = "UI_ReplayMission";

    /// <summary>
    /// Static, so every creator of this type shares one lock around the find-or-create step in
    /// Init.
    /// </summary>
    private static System.Object _lock = new System.Object();

    public void Init()
    {
        System.Object local = _lock;
        lock (local)
        {
            gameObject.active = true;
            if (MonoInstance<UI_ReplayMission>.instance == null)
            {
                // A child whose name matches prefabName is reused and registered before any new
                // copy is built from the prefab resource.
                int count = transform.childCount;
                bool hasFound = false;
                for (int i = 0; i < count; i++)
                {
                    if (transform.GetChild(i).name.Equals(prefabName))
                    {
                        hasFound = true;
                        MonoInstance<UI_ReplayMission>.instance = transform.GetChild(i).GetComponent<UI_ReplayMission>();
                        break;
                    }
                }
                if (!hasFound)
                {
                    creator.createUI(transform, "UIPrefab/" + prefabName);
                }
            }
        }
    }

    public void Show(System.Object param)
    {
        Init();
        MonoInstance<UI_ReplayMission>.instance.Show(param);
    }

    public void Hide(System.Object param)
    {
        if (MonoInstance<UI_ReplayMission>.instance != null)
        {
            MonoInstance<UI_ReplayMission>.instance.Hide(param);
        }

        // When the creator is set to destroy, AnimationOutFinished runs at once so the panel is
        // deactivated before destroyUI is called.
        if (creator.willDestroy)
        {
            if (MonoInstance<UI_ReplayMission>.instance != null)
            {
                MonoInstance<UI_ReplayMission>.instance.AnimationOutFinished();
            }

            creator.destroyUI();
        }

        gameObject.active = true;
    }

    public void EnableButtons()
    {
        if (MonoInstance<UI_ReplayMission>.instance != null)
        {
            MonoInstance<UI_ReplayMission>.instance.EnableButtons();
        }
    }

    public void DisableButtons()
    {
        if (MonoInstance<UI_ReplayMission>.instance != null)
        {
            MonoInstance<UI_ReplayMission>.instance.DisableButtons();
        }
    }

    public void UpdateState()
    {
        if (MonoInstance<UI_ReplayMission>.instance != null)
        {
            MonoInstance<UI_ReplayMission>.instance.UpdateState();
        }
    }
}
