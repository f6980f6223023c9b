/*
 * Fronts the quick draw window. Init reuses a child named UI_QuickDraw as the shared
 * MonoInstance<UI_QuickDraw>.instance, or has UICreator build it from UIPrefab/UI_QuickDraw. Show
 * calls Init before passing its parameter on. Every other method forwards to that instance only
 * when it exists, so a call made while no instance is registered does nothing. The two getters
 * then fall back to a bet of 0 and PriceType.Gold. Hide forwards first, then destroys the built
 * prefab if the creator's willDestroy flag is set.
 */
using UnityEngine;

/// <summary>
/// 快速拔枪界面
/// </summary>
public class UI_QuickDraw_Creator : MonoBehaviour, UIBase
{
    public UICreator creator = new UICreator();
    private string prefabName = "UI_QuickDraw";
    /// <summary>
    /// Static, so Init on any UI_QuickDraw_Creator is serialized against every other one.
    /// </summary>
    private static System.Object _lock = new System.Object();

    public void Init()
    {
        lock (_lock)
        {
            gameObject.active = true;
            // Once an instance is registered, Init only re-activates this object; the search and
            // creation run only while the instance is null.
            if (MonoInstance<UI_QuickDraw>.instance == null)
            {
                int childNum = transform.childCount;
                bool found = false;
                for (int i = 0; i < childNum; i++)
                {
                    // Matching is by exact child name, so a child with any other name is not
                    // adopted and a new one is created instead.
                    if (transform.GetChild(i).name.Equals(this.prefabName))
                    {
                        found = true;
                        MonoInstance<UI_QuickDraw>.instance = transform.GetChild(i).GetComponent<UI_QuickDraw>();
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
        MonoInstance<UI_QuickDraw>.instance.Show(param);
    }

    public void Hide(object param)
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
        {
            MonoInstance<UI_QuickDraw>.instance.Hide(param);
        }
        if (creator.willDestroy == true)
        {
            // Destruction comes after the instance has already received its Hide call.
            creator.destroyUI();
        }
        gameObject.active = true;
    }

    public void EnableButtons()
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.EnableButtons();
    }

    public void DisableButtons()
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.DisableButtons();
    }

    public void SetCurrentWindow(QuickDrawWindows window, UIWindows whichCallMe)
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.SetCurrentWindow(window, whichCallMe);
    }

    public int GetBetNumber()
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            return MonoInstance<UI_QuickDraw>.instance.GetBetNumber();
        // With no registered instance, callers see a bet of 0.
        return 0;
    }

    public PriceType GetBetType()
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            return MonoInstance<UI_QuickDraw>.instance.GetBetType();
        return PriceType.Gold;
    }

    public void ShowShootingRound()
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.ShowShootingRound();
    }

    public void UpdateShowingState()
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.UpdateShowingState();
    }

    public void ShowShootingFire()
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.ShowShootingFire();
    }

    public void ShowReady()
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.ShowReady();
    }

    public void ShowShootingSuccess()
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.ShowShootingSuccess();
    }

    public void ShowShootingFailed()
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.ShowShootingFailed();
    }

    /// <summary>
    /// The wrapper's name differs from its target: ShowMissShoot forwards to ShowShootMiss.
    /// </summary>
    public void ShowMissShoot()
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.ShowShootMiss();
    }

    public void SetCanShootUiActive(bool enable)
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.SetCanShootUiActive(enable);
    }

    public void SetCanShootUiTarget(Transform target, Camera uiCamera, Camera mainCamera)
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.SetCanShootUiTarget(target, uiCamera, mainCamera);
    }

    public void SetCanShootUiCanShoot(bool canShoot)
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.SetCanShootUiCanShoot(canShoot);
    }

    public void SetMyJoystickEnable(bool enable)
    {
        if (MonoInstance<UI_QuickDraw>.instance != null)
            MonoInstance<UI_QuickDraw>.instance.SetMyJoystickEnable(enable);
    }
}
