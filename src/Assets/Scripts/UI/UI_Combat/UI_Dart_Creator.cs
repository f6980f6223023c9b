/*
 * Lazy loader and front for the dart screen. Init finds or creates the UI_Dart object under this
 * transform, and the other methods pass calls on to the shared MonoInstance<UI_Dart>.instance.
 * Apart from Show, every forwarder checks for a missing instance and then does nothing or returns
 * a default value.
 */
using UnityEngine;

/// <summary>
/// 飞镖界面
/// </summary>
public class UI_Dart_Creator : MonoBehaviour, UIBase
{
    public UICreator creator = new UICreator();
    private string prefabName = "UI_Dart";
    /// <summary>
    /// The lock is static, so Init calls on all objects of this class are serialized by this one
    /// lock.
    /// </summary>
    private static System.Object _lock = new System.Object();
    public void Init()
    {
        lock (_lock)
        {
            gameObject.active = true;
            // A child already named prefabName is reused and cached as the instance. Only when no
            // such child exists is the prefab loaded from the UIPrefab/UI_Dart path through
            // creator.
            if (MonoInstance<UI_Dart>.instance == null)
            {
                int childNum = transform.childCount;

                bool found = false;
                for (int i = 0; i <= childNum - 1; i++)
                {
                    if (transform.GetChild(i).name.Equals(this.prefabName))
                    {
                        found = true;

                        MonoInstance<UI_Dart>.instance = transform.GetChild(i).GetComponent<UI_Dart>();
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
        MonoInstance<UI_Dart>.instance.Show(param);
    }
    public void Hide(object param)
    {
        if (MonoInstance<UI_Dart>.instance != null)
        {
            MonoInstance<UI_Dart>.instance.Hide(param);
        }

        // The UI is destroyed only when the creator is flagged for it; this holder stays active
        // either way.
        if (creator.willDestroy == true)
        {
            creator.destroyUI();
        }

        gameObject.active = true;
    }

    public void EnableButtons()
    {
        if (MonoInstance<UI_Dart>.instance != null)
        {
            MonoInstance<UI_Dart>.instance.EnableButtons();
        }
    }

    public void DisableButtons()
    {
        if (MonoInstance<UI_Dart>.instance != null)
        {
            MonoInstance<UI_Dart>.instance.DisableButtons();
        }
    }

    public int GetBetNumber()
    {
        if (MonoInstance<UI_Dart>.instance != null)
        {
            return MonoInstance<UI_Dart>.instance.GetBetNumber();
        }

        // Defaults when there is no screen: a bet of 0, Gold as the bet type, and 1 player.
        return 0;
    }

    public PriceType GetBetType()
    {
        if (MonoInstance<UI_Dart>.instance != null)
        {
            return MonoInstance<UI_Dart>.instance.GetBetType();
        }

        return PriceType.Gold;
    }

    public int GetPlayerNumber()
    {
        if (MonoInstance<UI_Dart>.instance != null)
        {
            return MonoInstance<UI_Dart>.instance.GetPlayerNumber();
        }

        return 1;
    }

    public void ShowShootingRound()
    {
        if (MonoInstance<UI_Dart>.instance != null)
        {
            MonoInstance<UI_Dart>.instance.ShowShootingRound();
        }
    }

    public void UpdateShootingScore()
    {
        if (MonoInstance<UI_Dart>.instance != null)
        {
            MonoInstance<UI_Dart>.instance.UpdateShootingState();
        }
    }

    public void ShowCurrentScore()
    {
        if (MonoInstance<UI_Dart>.instance != null)
        {
            MonoInstance<UI_Dart>.instance.ShowCurrentScore();
        }
    }

    public void ShowRoundScore()
    {
        if (MonoInstance<UI_Dart>.instance != null)
        {
            MonoInstance<UI_Dart>.instance.ShowRoundScore();
        }
    }

    public void SetCurrentWindow(DartWindows window, UIWindows whichCallMe)
    {
        if (MonoInstance<UI_Dart>.instance != null)
        {
            MonoInstance<UI_Dart>.instance.SetCurrentWindow(window, whichCallMe);
        }
    }

}
