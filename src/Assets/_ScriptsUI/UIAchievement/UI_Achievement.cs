/*
 * Shows a window that pauses gameplay and lists every achievement type as a row: claimable rows
 * first, then unfinished ones, then completed ones. Show sets the time scale to 0 and activates
 * the window. CreateItems then resizes the pooled rows to AchievementLoader.ACHIEVEMENT_TYPE_NUM
 * and fills them. After that, Show enables the buttons, registers KeyEscapeClicked with UI_Manage
 * and starts the Alpha_Scale animation. The back button and Escape do not call Hide themselves;
 * they send UMM_Achievement_Hide to UI_Manage. Hide undoes Show's steps and refreshes the main
 * menu and pause windows, but the object is only deactivated in AnimationOutFinished, which Show
 * hands to uiAnimationCtrl.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Achievement : MonoInstance<UI_Achievement>, UIBase
{
    public UI_AnimationCtrl uiAnimationCtrl;
    public UIButton buttonBack;
    public UIScrollView uiScrollView;
    public UIGrid uiGrid;
    public GameObject ItemPrefab;

    /// <summary>
    /// Rows under uiGrid are reused between openings, and slot i shows whichever achievement type
    /// CreateItems assigns to it, not type i.
    /// </summary>
    public List<UI_Achievement_Item> achievementItem = new List<UI_Achievement_Item>();

    /// <summary>
    /// Window that opened this one, decoded from Show's parameter; a null parameter keeps the value
    /// from the previous opening.
    /// </summary>
    private UIWindows whichCallMe;

    /// <summary>
    /// Lets InitScale reset localScale to one only on its first call.
    /// </summary>
    private bool hasSetScale=false;

    void Start()
    {        
        UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
    }

    public void InitScale()
    {
        if (!hasSetScale)
        {
            transform.localScale = Vector3.one;
            hasSetScale = true;
        }
    }

    public void Show(object param)
    {
        InitScale();
        // Gameplay stays paused while the list is open; Hide undoes this through
        // GameCtrl.RecoverTimeScale.
        GameCtrl.SetTimeScale(0);
        gameObject.SetActiveRecursively(true);
        if (param != null)
        {
            // The parameter is unboxed to int before the enum cast, so it must hold an int.
            whichCallMe = (UIWindows)((int)param);
        }
        // Rows are built before EnableButtons so that rows created just now get enabled too.
        CreateItems();

        EnableButtons();

        // Hide pops this same delegate, so each Show needs a matching Hide to keep UI_Manage's
        // Escape listeners balanced.
        UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);
        uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, WatingToShowFeatureView, AnimationOutFinished);

        // No interstitial is requested while AMenu.off_ctr is true.
        if (!AMenu.off_ctr)
        {
            AMenu.mInstance.showInterstitial(5, 0);
        }
    }

    public void WatingToShowFeatureView()
    {
        AndroidUnityInteract.showFeatureView(AndroidUnityInteract.FeatureViewPosType.MIDDLE);
    }


    public void Hide(object param)
    {
        // The feature view stays up while the pause window is still showing.
        if (!UI_Manage.GetInstance().uiPauseCreator.IsShowing())
        {
            AndroidUnityInteract.hideFeatureView();
        }

        DisableButtons();
        UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);
        GameCtrl.RecoverTimeScale();
        // Claims made in this window can change what these two windows display, so both are
        // refreshed on close.
        UI_Manage.GetInstance().uiMainMenuCreator.UpdateAchievementPoint();
        UI_Manage.GetInstance().uiPauseCreator.UpdateState();
        // This only starts the hide animation; the object is deactivated later, in
        // AnimationOutFinished.
        uiAnimationCtrl.Hide(false);
    }

    public void AnimationOutFinished()
    {
        gameObject.SetActiveRecursively(false);
    }

    public void KeyEscapeClicked()
    {
        // Escape is ignored once the window, and with it the back button, has been deactivated.
        if (buttonBack.gameObject.active)
            ButtonOnClicked(buttonBack.gameObject);
    }

    private void CreateItems()
    {
        int achIndex = AchievementLoader.ACHIEVEMENT_TYPE_NUM;        
        GameObject obj=null;
        int achievementItemCount = achievementItem.Count;
        // Adds rows when the pool is short and destroys the surplus when it is long; with equal
        // counts the removal loop runs zero times.
        if (achievementItemCount < achIndex)
        {
            for (int i = achievementItemCount; i < achIndex; i++)
            {
                obj = Instantiate(ItemPrefab) as GameObject;
                achievementItem.Add(obj.GetComponent<UI_Achievement_Item>());

                // The row is parented first so that the zero position and unit scale are local to
                // the grid.
                obj.transform.parent = uiGrid.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
            }
        }
        else
        {
            GameObject destroyObj;
            // Walks from the end so RemoveAt does not shift rows still to be visited;
            // DestroyImmediate takes the row out of the grid before Reposition runs below.
            for (int i = achievementItemCount - 1; i > achIndex - 1; i--)
            {
                destroyObj = achievementItem[i].gameObject;
                achievementItem.RemoveAt(i);
                DestroyImmediate(destroyObj);
            }
        }

        List<int> canRewardList = new List<int>();
        List<int> notFinishList = new List<int>();
        List<int> completeList = new List<int>();
        // Sorts every type index into a bucket by its state; a state outside these three cases
        // puts the index in no bucket.
        for (int i = 0; i < achIndex; i++)
        {
            switch (AchievementLoader.GetAchievementState(i))
            {
                case AchievementState.NotFinish:
                    notFinishList.Add(i);
                    break;
                case AchievementState.CanReward:
                    canRewardList.Add(i);
                    break;
                case AchievementState.Complete:
                    completeList.Add(i);
                    break;
            }
        }

        // The concatenation sets the display order: for types 0 to 4 in states NotFinish,
        // CanReward, Complete, CanReward, NotFinish, the list is 1, 3, 0, 4, 2.
        List<int> isShowList = new List<int>();
        isShowList.AddRange(canRewardList);
        isShowList.AddRange(notFinishList);
        isShowList.AddRange(completeList);
        for (int i = 0; i < isShowList.Count; i++)
        {
            // Slot i shows type isShowList[i]; any rows past isShowList.Count are not refreshed
            // here.
            achievementItem[i].Show(this, isShowList[i]);
        }

        uiGrid.Reposition();
        uiScrollView.ResetPosition();
        // ResetPosition runs now and again one frame later in ScrollToFirstItem.
        StartCoroutine(ScrollToFirstItem());
    }

    IEnumerator ScrollToFirstItem()
    {
        yield return null;
        uiScrollView.ResetPosition();
    }

    private void ButtonOnClicked(GameObject button)
    {
        if (button == buttonBack.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1);
            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Achievement_Hide, null);

            switch (whichCallMe)
            {
                case UIWindows.MainMenu:
                    break;
                case UIWindows.Pause:
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Redraws each row in place from AchievementLoader without re-sorting, and does nothing while
    /// the window is inactive.
    /// </summary>
    public void UpdateState()
    {
        if (!gameObject.active)
        {
            return;
        }

        for (int i = 0; i < achievementItem.Count; i++)
        {
            achievementItem[i].UpdateState();
        }
    }

    /// <summary>
    /// Also enables the shared uiCommon buttons, which DisableButtons does not touch.
    /// </summary>
    public void EnableButtons()
    {
        buttonBack.isEnabled = true;
        UI_Manage.GetInstance().uiCommon.EnableButtons();
        for (int i = 0; i < achievementItem.Count; i++)
        {
            achievementItem[i].EnableButtons();
        }
    }

    public void DisableButtons()
    {
        buttonBack.isEnabled = false;
        for (int i = 0; i < achievementItem.Count; i++)
        {
            achievementItem[i].DisableButtons();
        }
    }

    /// <summary>
    /// Opens the store on gems or gold with Achievement as the calling window; any other common
    /// button does nothing.
    /// </summary>
    private void CommonButtonClicked(UICommonButtons button)
    {
        switch (button)
        {
            case UICommonButtons.GemAdd:
                {
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gem, UIWindows.Achievement));
                    break;
                }
            case UICommonButtons.GoldAdd:
                {
                    UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_Store_Show, new StoreParam(PriceType.Gold, UIWindows.Achievement));
                    break;
                }
        }
    }
}
