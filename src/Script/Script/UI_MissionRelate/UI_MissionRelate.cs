/*
 * Holds the parameters for the mission popups and the host that switches between them.
 * UI_MissionRelate_Creator finds or creates the UI_MissionRelate instance and forwards calls to
 * it. UI_MissionRelate.Show stores the parameters, deactivates every child window, then
 * SetCurrentWindow shows the accept, success, failed or give-up window. Give-up decisions come
 * back through the creator to UI_MissionFailed.
 */
using UnityEngine;

public class UIMissionRelatePara
{
	public MissionRelateWindows showWhich;
    public UIWindows whichCallMe;
    public MissionUnlockType missionType;
    public int missionID;
    public bool IsShopCallMe;

    public UIMissionRelatePara()
    {
    }

    /// <summary>
    /// Copies all five fields, so the new object is independent of the original.
    /// </summary>
    public UIMissionRelatePara(UIMissionRelatePara copy)
    {
        this.showWhich = copy.showWhich;
        this.whichCallMe = copy.whichCallMe;
        this.missionType = copy.missionType;
        this.missionID = copy.missionID;
        this.IsShopCallMe = copy.IsShopCallMe;
    }

    /// <summary>
    /// IsShopCallMe is not set here and stays false.
    /// </summary>
    public UIMissionRelatePara(MissionRelateWindows _windows, UIWindows _whichCall, MissionUnlockType _missionType = MissionUnlockType.Main, int _missionID = 0)
    {
        showWhich = _windows;
        whichCallMe = _whichCall;
        missionType = _missionType;
        missionID = _missionID;
    }
}

public class UI_MissionRelate : MonoInstance<UI_MissionRelate>, UIBase
{
    public UI_MissionSuccess uiMSuccess;
    public UI_MissionFailed uiMFailed;
    public UI_MissionAccept uiMAccept;
	public UI_MissionGiveUp uiMGiveUp;

	[HideInInspector]
    public UIMissionRelatePara uiPara = new UIMissionRelatePara();

	private bool hasSetScale = false;

    public void Show(object param)
    {
		if (!hasSetScale)
        {
			transform.localScale = Vector3.one;
			hasSetScale = true;
		}

        uiPara = (UIMissionRelatePara)param;

        // Deactivates every child, then only the root, so just the window chosen by
        // SetCurrentWindow becomes visible.
        gameObject.SetActiveRecursively(false);
        gameObject.active = true;
        
        SetCurrentWindow(uiPara.showWhich, uiPara.whichCallMe);
    }

    public void SetCurrentWindow(MissionRelateWindows window, UIWindows whichCallMe)
    {
        // The recorded window is what KeyEscapeClicked routes escape to.
        uiPara.showWhich = window;
        uiPara.whichCallMe = whichCallMe;

        switch (uiPara.showWhich)
        {
            case MissionRelateWindows.MissionAccept:
                uiMAccept.Show(this, uiPara.missionType, uiPara.missionID);
                break;
            case MissionRelateWindows.MissionSuccess:
                uiMSuccess.Show(this);
                break;
            case MissionRelateWindows.MissionFailed_Retry:
                // Both failed variants share one window; the window argument decides which button
                // group it hides.
                uiMFailed.Show(this, window, uiPara);
                break;
            case MissionRelateWindows.MissionFailed_RetryContinue:
                uiMFailed.Show(this, window, uiPara);
                break;
			case MissionRelateWindows.MissionGiveUp:
				// The give-up window receives the caller, which decides its retry and give-up
				// path.
				uiMGiveUp.Show(this, whichCallMe);
				break;
        }
    }

    public void Hide(object param)
    {
        gameObject.SetActiveRecursively(false);
    }

	/// <summary>
	/// The give-up window is not included; it manages its own buttons.
	/// </summary>
	public void EnableButtons()
	{
		uiMAccept.EnableButtons();
		uiMSuccess.EnableButtons();
		uiMFailed.EnableButtons();
	}
	
	public void DisableButtons()
	{
		uiMAccept.DisableButtons();
		uiMSuccess.DisableButtons();
		uiMFailed.DisableButtons();
	}
	
	public void KeyEscapeClicked()
	{
		// Escape is routed only while the host is active, and only to the window last set.
		if (gameObject.active)
		{
        	switch (uiPara.showWhich)
        	{
				case MissionRelateWindows.MissionAccept:
					uiMAccept.KeyEscapeClicked();
					break;
				case MissionRelateWindows.MissionSuccess:
					uiMSuccess.KeyEscapeClicked();
					break;
				case MissionRelateWindows.MissionFailed_Retry:
					uiMFailed.KeyEscapeClicked();
					break;
				case MissionRelateWindows.MissionFailed_RetryContinue:
					uiMFailed.KeyEscapeClicked();
					break;
				case MissionRelateWindows.MissionGiveUp:
					uiMGiveUp.KeyEscapeClicked();
					break;
				default:
					break;
			}
		}
	}
	
	public void CommonButtonClicked(UICommonButtons button)
	{
		switch (button)
		{
			case UICommonButtons.GemAdd:
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gem, UIWindows.MissionRelateUI));
				break;
			case UICommonButtons.GoldAdd:
				UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gold, UIWindows.MissionRelateUI));
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Used by the give-up window; delegating to the failed window means the retry also hides it
	/// and recovers the player.
	/// </summary>
	public void RetryMission()
	{
		uiMFailed.RetryMission();
	}
	
	public void GiveUpMission()
	{
		uiMFailed.GiveUpMission();
	}
}

public class UI_MissionRelate_Creator : MonoBehaviour, UIBase
{
    public UICreator creator = new UICreator();
    string prefabName = "UI_MissionRelate";

    /// <summary>
    /// Static, so every creator shares one lock and Init runs one at a time.
    /// </summary>
    private static System.Object _lock = new System.Object();

    public void Init()
    {
        lock (_lock)
        {
            gameObject.active = true;

            // Registers an existing child named like the prefab as the instance. needCreate
            // becomes true when such a child is found, and the prefab is loaded from "UIPrefab/"
            // only when none was found.
            if (MonoInstance<UI_MissionRelate>.instance == null)
            {
                int count = transform.childCount;
                bool needCreate = false;
                for (int i = 0; i < count; i++)
                {
                    if (transform.GetChild(i).name.Equals(prefabName))
                    {
                        needCreate = true;
                        MonoInstance<UI_MissionRelate>.instance = transform.GetChild(i).GetComponent<UI_MissionRelate>();
                        break;
                    }
                }

                if (!needCreate)
                {
                    creator.createUI(transform, "UIPrefab/" + prefabName);
                }
            }
        }
    }

    public void Show(object param)
    {
        Init();
        MonoInstance<UI_MissionRelate>.instance.Show(param);
    }

    public void Hide(object param)
    {
        if (MonoInstance<UI_MissionRelate>.instance != null)
        {
            MonoInstance<UI_MissionRelate>.instance.Hide(param);
        }
        // The created UI is destroyed only when the creator is flagged to do so; the root object
        // is reactivated either way.
        if (creator.willDestroy)
        {
            creator.destroyUI();
        }
        gameObject.active = true;
    }

	public void EnableButtons()
	{
		// Forwarding is skipped when no instance exists yet.
		if (MonoInstance<UI_MissionRelate>.instance != null)
        {
            MonoInstance<UI_MissionRelate>.instance.EnableButtons();
		}
	}
	
	public void DisableButtons()
	{
		if (MonoInstance<UI_MissionRelate>.instance != null)
        {
            MonoInstance<UI_MissionRelate>.instance.DisableButtons();
		}		
	}
	
	public void RetryMission()
	{
        if (MonoInstance<UI_MissionRelate>.instance != null)
        {
            MonoInstance<UI_MissionRelate>.instance.RetryMission();
		}
	}
	
	public void GiveUpMission()
	{
        if (MonoInstance<UI_MissionRelate>.instance != null)
        {
            MonoInstance<UI_MissionRelate>.instance.GiveUpMission();
		}
	}
}
