/*
 * Forwards gameplay HUD commands to the single UI_PlayingUI held in
 * MonoInstance<UI_PlayingUI>.instance, finding or creating that instance when needed. Init fills
 * the slot in one of two ways: it reuses a direct child of this object that has the prefab's name,
 * or it asks the UICreator to build one from the UIPrefab path. Show runs Init before it forwards.
 * Every other forwarding method does nothing when no instance exists, so those calls have no
 * visible effect until Show has run. Hide can also destroy the built HUD through the creator.
 */
using UnityEngine;

public class UI_PlayingUI_Creator : MonoBehaviour, UIBase
{
    /// <summary>
    /// Builds and tears down the HUD object; Hide reads its willDestroy flag to decide whether to
    /// destroy what was built.
    /// </summary>
    public UICreator creator = new UICreator();

    /// <summary>
    /// Used twice: as the exact child name Init looks for, and as the last part of the load path,
    /// giving "UIPrefab/UI_PlayingUI".
    /// </summary>
    string prefabName = "UI_PlayingUI";

    /// <summary>
    /// Static, so Init calls from every creator instance share one lock and cannot both pass the
    /// null check and build a HUD at the same time.
    /// </summary>
    private static object _lock = new object();
    public void Init()
    {
        lock (_lock)
        {
            // The HUD is looked for or built under this transform, so this object is switched on
            // before that happens.
            gameObject.active = true;

            // Runs only while no HUD is registered; later calls leave the existing instance as it
            // is.
            if (MonoInstance<UI_PlayingUI>.instance == null)
            {
                int count = transform.childCount;
                bool haveInstance = false;
                for (int i = 0; i < count; i++)
                {
                    // Exact, case-sensitive match on direct children only; a child named, for
                    // example, "UI_PlayingUI(Clone)" does not match and leads to a new build.
                    if (transform.GetChild(i).name.Equals(prefabName))
                    {
                        haveInstance = true;
                        // Registers the existing child's component so the forwarders reach it and
                        // no second copy is built.
                        MonoInstance<UI_PlayingUI>.instance = transform.GetChild(i).GetComponent<UI_PlayingUI>();
                        break;
                    }
                }
                if (!haveInstance)
                {
                    creator.createUI(transform, "UIPrefab/" + prefabName);
                }
            }
        }
    }

    public bool IsShowing()
    {
        // True only when a HUD exists and its GameObject is active; a registered but deactivated
        // HUD counts as not showing.
        return MonoInstance<UI_PlayingUI>.instance != null && MonoInstance<UI_PlayingUI>.instance.gameObject.active;
    }

    public void Show(object param)
    {
        // The next line dereferences the instance straight after Init, so Init must leave the slot
        // non-null; if it is still null, that line throws NullReferenceException.
        Init();
        MonoInstance<UI_PlayingUI>.instance.Show(param);
    }

    public void ShowUICommon()
    {
        if (MonoInstance<UI_PlayingUI>.instance != null)
        {
            MonoInstance<UI_PlayingUI>.instance.ShowUICommon();
        }
    }

    public void ShowMiniMap()
    {
        if (MonoInstance<UI_PlayingUI>.instance != null)
        {
            MonoInstance<UI_PlayingUI>.instance.ShowMiniMap();
        }
    }

    public void Hide(object param)
    {
        if (MonoInstance<UI_PlayingUI>.instance != null)
        {
            MonoInstance<UI_PlayingUI>.instance.Hide(param);
        }
        // With willDestroy set, AnimationOutFinished is called on the HUD before destroyUI runs,
        // while the instance can still be reached.
        if (creator.willDestroy)
        {
            if (MonoInstance<UI_PlayingUI>.instance != null)
            {
                MonoInstance<UI_PlayingUI>.instance.AnimationOutFinished();
            }
            creator.destroyUI();
        }
        // Whatever happened to the HUD, this creator object is left active.
        gameObject.active = true;
    }

    public void EnableButtons()
    {
        if (MonoInstance<UI_PlayingUI>.instance != null)
        {
            MonoInstance<UI_PlayingUI>.instance.EnableButtons();
        }
    }

    public void DisableButtons()
    {
        if (MonoInstance<UI_PlayingUI>.instance != null)
        {
            MonoInstance<UI_PlayingUI>.instance.DisableButtons();
        }
    }

    public void EnableAimCenterUI(bool active)
    {
        // Unlike most forwarders here, this also requires the HUD's GameObject to be active, so
        // calls made while it is hidden are dropped.
        if (MonoInstance<UI_PlayingUI>.instance != null && MonoInstance<UI_PlayingUI>.instance.gameObject.active)
        {
            MonoInstance<UI_PlayingUI>.instance.EnableAimCenterUI(active);
        }
    }

    public void ShowHeadshoot()
    {
        // Same extra active check as EnableAimCenterUI: the headshot effect is skipped while the
        // HUD is hidden.
        if (MonoInstance<UI_PlayingUI>.instance != null && MonoInstance<UI_PlayingUI>.instance.gameObject.active)
        {
            MonoInstance<UI_PlayingUI>.instance.ShowHeadshoot();
        }
    }

    public void ShowAimFollowTagetUI()
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;
        MonoInstance<UI_PlayingUI>.instance.uiAimedTarget.Show();
    }

    public void HideAimFollowTagetUI()
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;
        MonoInstance<UI_PlayingUI>.instance.uiAimedTarget.Hide();
    }

    public void SetAimFollowTarget(Transform trans)
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;
        MonoInstance<UI_PlayingUI>.instance.uiAimedTarget.SetTarget(trans);
    }

    public void SetMissionTimeRegulator(float time)
    {
        if (MonoInstance<UI_PlayingUI>.instance != null)
        {
            MonoInstance<UI_PlayingUI>.instance.SetMissionTimeRegulator(time);
        }
    }

    public void DisableMissitonTimeRegulator()
    {
        if (MonoInstance<UI_PlayingUI>.instance != null)
        {
            MonoInstance<UI_PlayingUI>.instance.DisableMissitonTimeRegulator();
        }
    }

    public void OpenButtonMissionScale()
    {
        if (MonoInstance<UI_PlayingUI>.instance != null)
        {
            MonoInstance<UI_PlayingUI>.instance.OpenButtonMissionScale();
        }
    }

    public void CheckButtonMissionScale()
    {
        if (MonoInstance<UI_PlayingUI>.instance != null)
        {
            MonoInstance<UI_PlayingUI>.instance.CheckButtonMissionScale();
        }
    }

    public void UpdateGunBullets(int current, int lastSum)
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;

        MonoInstance<UI_PlayingUI>.instance.UpdateGunBullets(current, lastSum);
    }

    public void CheckBuyBulletHints(int gunID)
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;
        MonoInstance<UI_PlayingUI>.instance.CheckBuyBulletHints(gunID);
    }

    public void CheckBloodHints()
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;

        MonoInstance<UI_PlayingUI>.instance.CheckBloodHints();
    }

    /// <summary>
    /// 设置马奔跑计时显示
    /// </summary>
    /// <param name="enable"></param>
    public void SetHorseSprintEnable(bool enable)
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;

        MonoInstance<UI_PlayingUI>.instance.SetHorseSprintEnable(enable);
    }

    /// <summary>
    /// 当子弹发射完时，攻击按钮设置为不可按状态，并禁用掉射击事件
    /// </summary>
    public void CheckShootAndReloadButton()
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;
        MonoInstance<UI_PlayingUI>.instance.CheckShootAndReloadButton();
    }

    public void SetCurrentHorseSprint(float length)
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;

        MonoInstance<UI_PlayingUI>.instance.SetCurrentHorseSprint(length);
    }

    public void SetUIFollowTarget(ColliderParam colliderParam, Camera uiCamera, Camera mainCamera)
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;

        MonoInstance<UI_PlayingUI>.instance.SetUIFollowTarget(colliderParam, uiCamera, mainCamera);
    }

    public ColliderType GetCurrentColliderType()
    {
        // Callers get ColliderType.Null instead of an exception when no HUD has been created yet.
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return ColliderType.Null;

        return MonoInstance<UI_PlayingUI>.instance.GetCurrentColliderType();
    }

    public void SetUIFollowActive(bool enable)
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;

        MonoInstance<UI_PlayingUI>.instance.SetUIFollowActive(enable);
    }

    public void UpdateMissionDescribeState()
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;

        MonoInstance<UI_PlayingUI>.instance.UpdateMissionDescribeState();
    }

    public void ShopWeaponChange(int weaponID, bool isGun)
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;

        MonoInstance<UI_PlayingUI>.instance.ShopWeaponChange(weaponID, isGun);
    }

    public void SetTutorialStep(UIPlayingTutorialStep tutorialStep)
    {
        if (MonoInstance<UI_PlayingUI>.instance == null)
            return;

        MonoInstance<UI_PlayingUI>.instance.SetTutorialStep(tutorialStep);
    }
}
