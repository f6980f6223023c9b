/*
 * Drives a mission-replay panel, shown while time is paused, with three tabs: main, side and
 * daily. Each tab fills a scrolling grid of pooled item widgets with mission IDs gathered from the
 * save data and the mission loaders. Show freezes time, picks the opening tab from the received
 * missions or the navigation target, registers Escape handling and plays the show animation; Hide
 * undoes the time scale, the listener and the buttons. SetCurMissionType is the single path that
 * moves the tab transforms, builds the ID list and hands it to CreateItems, which resizes
 * replayMissionItem to the list's length and rebinds each item. A coroutine resets the scroll view
 * one frame later and records its resting position for the spring-back in OnDragFinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Null is the reset value Show assigns, so the next SetCurMissionType call always rebuilds, even
/// if the same tab was showing before.
/// </summary>
public enum ReplayMissionState
{
    ShowingMainMission,
    ShowingSideMission,
    ShowingDailyMission,
    Null,
}

public class UI_ReplayMission : MonoInstance<UI_ReplayMission>, UIBase
{
    public UI_AnimationCtrl uiAnimationCtrl;
    public UIButton buttonBack;

    public UIScrollView uiScrollView;
    public UIGrid uiGrid;
    public GameObject ItemPrefab;

    public UIButton buttonMainMission;
    public UIButton buttonSideMission;
    public Transform MainMissionTrans;
    public Transform SideMissionTrans;

    public UIButton buttonDailyMission;
    public Transform DailyMissionTrans;

    public GameObject labelSideNoMission;
    public GameObject labelMainReplay;
    public GameObject labelSideDescribe;

    private UIWindows whichCallMe;
    private ReplayMissionState curState;
    /// <summary>
    /// Makes the scale reset to one happen only on the first Show.
    /// </summary>
    private bool hasSetScale = false;

    /// <summary>
    /// Pool of item widgets parented to uiGrid; slot i displays the i-th ID of the current tab, and
    /// its count decides the scroll behaviour in ScrollToFirstItem and OnDragFinished.
    /// </summary>
    public List<UI_ReplayMission_Item> replayMissionItem = new List<UI_ReplayMission_Item>();

    /// <summary>
    /// NormalY is the y every tab transform returns to; CenterY is applied only to the active tab's
    /// transform.
    /// </summary>
    public float NormalY = 127f;
    public float CenterY = 135f;

    /// <summary>
    /// Scroll view local position captured after the list is rebuilt; OnDragFinished springs the
    /// panel back to it.
    /// </summary>
    private Vector3 localPosition = Vector3.zero;

    void Start()
    {
        // All four buttons share ButtonOnClicked, which tells them apart by comparing GameObjects.
        UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonMainMission.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonSideMission.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonDailyMission.gameObject).onClick = ButtonOnClicked;
    }

    void Update()
    {
        // While the tutorial waits at ClickSideMission, any Escape, touch start or left click ends
        // the whole tutorial by jumping to FinishedAll.
        if (UI_Manage.GetInstance().uiCommon.uiTutorial.GetCurStep() == TutorialStep.ClickSideMission)
        {
            if (Input.GetKeyDown(KeyCode.Escape) ||
                    (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) ||
                    Input.GetMouseButtonDown(0))
            {
                UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
            }
        }
    }

    public void Show(object param)
    {
        // Time stays frozen while the panel is open; Hide restores it with RecoverTimeScale.
        GameCtrl.SetTimeScale(0f);

        // Resetting to Null defeats the same-state early return in SetCurMissionType, so the
        // chosen tab is rebuilt from current data on every Show.
        curState = ReplayMissionState.Null;

        if (!hasSetScale)
        {
            transform.localScale = Vector3.one;
            hasSetScale = true;
        }

        gameObject.SetActiveRecursively(true);

        // Priority: a received main mission or the pending replay tutorial opens Main, then a
        // received branch mission opens Side, then the navigation target, and Daily when there is
        // no target; a navigation type other than Main or Branch leaves curState at Null and
        // builds no list.
        if (GameDataSave.ReceivedCurMissionMain || ShouldShowMainMissionReplay())
        {
            SetCurMissionType(ReplayMissionState.ShowingMainMission);
        }
        else
        {
            if (GameDataSave.ReceivedCurMissionBranch)
            {
                SetCurMissionType(ReplayMissionState.ShowingSideMission);
            }
            else
            {
                if (MissionCtrl.ShouldNavMission)
                {
                    switch (MissionCtrl.NavMissionType)
                    {
                        case MissionUnlockType.Main:
                            SetCurMissionType(ReplayMissionState.ShowingMainMission);
                            break;

                        case MissionUnlockType.Branch:
                            SetCurMissionType(ReplayMissionState.ShowingSideMission);
                            break;
                    }
                }
                else
                {
                    SetCurMissionType(ReplayMissionState.ShowingDailyMission);
                }
            }
        }

        // param, when given, must be a boxed int, which is cast to a UIWindows value.
        if (param != null)
            this.whichCallMe = (UIWindows)(int)param;

        EnableButtons();

        // The listener pushed here is popped in Hide, so Show and Hide calls must come in pairs.
        UI_Manage.GetInstance().PushInputEscapeLisener(KeyEscapeClicked);

        uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);

        AndroidUnityInteract.showFeatureView(AndroidUnityInteract.FeatureViewPosType.MIDDLE);

        // The small full-screen ad is considered only after the tutorial has been played and when
        // the platform reports a last-shown duration of at least 60.
        if (GameDataSave.HasPlayedTutorial)
        {
            float lastTimeDuration = AndroidUnityInteract.GetShowFullScreenLastTimeDuration();

            if (lastTimeDuration >= 60f)
            {
                StartCoroutine(WaitingToShowAds());
            }
        }
    }

    /// <summary>
    /// Waits 0.1 on realtimeSinceStartup rather than scaled time, because Show set the time scale
    /// to zero and scaled time would not advance.
    /// </summary>
    private IEnumerator WaitingToShowAds()
    {
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < 0.1f)
        {
            yield return null;
        }

        AndroidUnityInteract.showFullScreenSmall();
    }

    public void Hide(object param)
    {
        AndroidUnityInteract.hideFeatureView();

        // The buttons stay disabled through the hide animation until the next Show enables them
        // again.
        DisableButtons();

        GameCtrl.RecoverTimeScale();

        UI_Manage.GetInstance().PopInputEscapeLisener(KeyEscapeClicked);

        uiAnimationCtrl.Hide(false);
    }

    /// <summary>
    /// Deactivates the whole panel; it is passed as the out callback of the show animation and is
    /// also called by the creator before destroying.
    /// </summary>
    public void AnimationOutFinished()
    {
        gameObject.SetActiveRecursively(false);
    }

    public void EnableButtons()
    {
        buttonBack.isEnabled = true;
        buttonMainMission.isEnabled = true;
        buttonSideMission.isEnabled = true;
        buttonDailyMission.isEnabled = true;
    }

    public void DisableButtons()
    {
        buttonBack.isEnabled = false;
        buttonMainMission.isEnabled = false;
        buttonSideMission.isEnabled = false;
        buttonDailyMission.isEnabled = false;
    }

    /// <summary>
    /// Escape first closes a small full-screen ad that is showing, and only otherwise acts as the
    /// back button; nothing happens while the back button is inactive.
    /// </summary>
    public void KeyEscapeClicked()
    {
        if (buttonBack.gameObject.active)
        {
            if (AndroidUnityInteract.isFullScreenSmallShowing())
            {
                AndroidUnityInteract.hideFullScreenSmall();
            }
            else
            {
                ButtonOnClicked(buttonBack.gameObject);
            }
        }
    }

    /// <summary>
    /// True only when neither a main nor a branch mission is received, main mission data 0 is
    /// finished and data 1 is not, and the replay tutorial has not been shown yet.
    /// </summary>
    public bool ShouldShowMainMissionReplay()
    {
        if (GameDataSave.ReceivedCurMissionMain || GameDataSave.ReceivedCurMissionBranch)
        {
            return false;
        }

        if (MissionMainLoader.GetMissionMainRealData(0).hasFinished &&
                !MissionMainLoader.GetMissionMainRealData(1).hasFinished &&
                !GameDataSave.HasShowReplayTutorial)
        {
            return true;
        }

        return false;
    }

    private void SetCurMissionType(ReplayMissionState state)
    {
        // Selecting the tab that is already showing keeps its existing list.
        if (this.curState == state)
            return;

        this.curState = state;

        // Every hint label is hidden and every tab transform drops to NormalY before the chosen
        // one is raised to CenterY, so only one tab stands out.
        labelMainReplay.SetActiveRecursively(false);
        labelSideDescribe.SetActiveRecursively(false);

        Vector3 vec = MainMissionTrans.localPosition;
        vec.y = NormalY;
        MainMissionTrans.localPosition = vec;
        vec = SideMissionTrans.localPosition;
        vec.y = NormalY;
        SideMissionTrans.localPosition = vec;
        vec = DailyMissionTrans.localPosition;
        vec.y = NormalY;
        DailyMissionTrans.localPosition = vec;

        switch (curState)
        {
            case ReplayMissionState.ShowingMainMission:
                vec = MainMissionTrans.localPosition;
                vec.y = CenterY;
                MainMissionTrans.localPosition = vec;

                List<int> mainMissionIDs = GetMainMissionIDs();
                CreateItems(mainMissionIDs, MissionUnlockType.Main);

                //显示新手引导
                if (ShouldShowMainMissionReplay())
                {
                    labelMainReplay.SetActiveRecursively(true);
                    // Once this flag is set, later ShouldShowMainMissionReplay calls return false,
                    // so this hint appears at most once.
                    GameDataSave.HasShowReplayTutorial = true;

                    UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.ClickSideMission);
                }
                break;

            case ReplayMissionState.ShowingSideMission:
                vec = SideMissionTrans.localPosition;
                vec.y = CenterY;
                SideMissionTrans.localPosition = vec;

                List<int> branchMissionIDs = GetBranchMissionIDs();
                CreateItems(branchMissionIDs, MissionUnlockType.Branch);

                //显示支线任务说明
                if (!GameDataSave.HasShowSideQuestDes && branchMissionIDs.Count >= 1 && branchMissionIDs.Count <= 2)
                {
                    // The side-quest description is shown once, and only when the tab lists one or
                    // two missions.
                    labelSideDescribe.SetActiveRecursively(true);
                    GameDataSave.HasShowSideQuestDes = true;
                }
                break;

            case ReplayMissionState.ShowingDailyMission:
                vec = DailyMissionTrans.localPosition;
                vec.y = CenterY;
                DailyMissionTrans.localPosition = vec;

                List<int> dailyMdissionIDs = GetDailyMissionIDs();
                CreateItems(dailyMdissionIDs, MissionUnlockType.Daily);
                break;
        }
    }

    /// <summary>
    /// Order of the list: the received mission first, then minNotFinishedIndex, then every finished
    /// kind ID from last to first, with no duplicates. Example: kind IDs [0,1,2,3] with 0 and 1
    /// finished and none received give minNotFinishedIndex 2, so the list is [2,1,0].
    /// </summary>
    private List<int> GetMainMissionIDs()
    {
        List<int> mainMissionIDs = new List<int>();

        //check if player's current mission status
        if (GameDataSave.ReceivedCurMissionMain)
        {
            mainMissionIDs.Add(GameDataSave.MissionMainID);
        }

        //check if there should be missions on their order
        int minNotFinishedIndex = 0;
        List<int> idList = MissionMainLoader.GetMissionKindIDs();
        for (int i = 0; i < idList.Count; i++)
        {
            if (MissionMainLoader.GetMissionMainRealData(idList[i]).hasFinished)
            {
                // Ends as one past the last finished entry, even when an unfinished entry comes
                // before it.
                minNotFinishedIndex = i + 1;
            }
        }

        // When every entry is finished, the index equals the count and no upcoming mission is
        // added.
        if (minNotFinishedIndex < idList.Count)
        {
            if (!mainMissionIDs.Contains(minNotFinishedIndex))
            {
                mainMissionIDs.Add(minNotFinishedIndex);
            }
        }

        //check if other missions have finished
        List<int> kindIDs = MissionMainLoader.GetMissionKindIDs();
        for (int i = kindIDs.Count - 1; i >= 0; i--)
        {
            if (!mainMissionIDs.Contains(kindIDs[i]) && MissionMainLoader.GetMissionMainRealData(kindIDs[i]).hasFinished)
            {
                mainMissionIDs.Add(kindIDs[i]);
            }
        }

        return mainMissionIDs;
    }

    //与主线相似, 只是未完成的成就支线任务会出现
    private List<int> GetBranchMissionIDs()
    {
        // Order of the list: the received branch mission, the navigation target, unlocked
        // unfinished missions from the last kind ID to the first, then unlocked finished ones in
        // that same order; locked missions are left out.
        List<int> kindIDs = MissionBranchLoader.GetMissionBranchKindIDs();
        List<int> branchMissionIDs = new List<int>();
        List<int> branchMissionFinished = new List<int>();

        //check if player's current mission status
        if (GameDataSave.ReceivedCurMissionBranch)
        {
            branchMissionIDs.Add(GameDataSave.MissionBranchID);
        }

        //确保navMission正确显示
        if (MissionCtrl.ShouldNavMission && MissionCtrl.NavMissionType == MissionUnlockType.Branch)
        {
            branchMissionIDs.Add(MissionCtrl.NavMissionID);
        }

        for (int i = kindIDs.Count - 1; i >= 0; i--)
        {
            if (!branchMissionIDs.Contains(kindIDs[i]))
            {
                if (MissionBranchLoader.IfMissionUnlock(kindIDs[i]))
                {
                    //已解锁
                    if (MissionBranchLoader.IfMissionFinished(kindIDs[i]))
                    {
                        branchMissionFinished.Add(kindIDs[i]);
                    }
                    else
                    {
                        branchMissionIDs.Add(kindIDs[i]);
                    }
                }
            }
        }

        branchMissionIDs.AddRange(branchMissionFinished);
        return branchMissionIDs;
    }

    /// <summary>
    /// Groups the curMissionID entries into finished ones whose hasReward flag is false, then
    /// unfinished ones, then those with hasReward set, keeping their order within each group;
    /// hasReward is read at the same index as the ID. Example: IDs [5,6,7] where 6 has hasReward
    /// and 7 is finished give [7,5,6].
    /// </summary>
    private List<int> GetDailyMissionIDs()
    {
        List<int> dailyMdissionIDs = new List<int>();
        List<int> dailyMdissionFinished = new List<int>();
        List<int> dailyMdissionHasReward = new List<int>();

        DailyMissionRealtimeData dailyMissionRealtimeData = DailyMissionLoader.GetDailyMissionRealtimeData();

        for (int i = 0; i < dailyMissionRealtimeData.curMissionID.Count; i++)
        {
            if (dailyMissionRealtimeData.hasReward[i])
            {
                dailyMdissionHasReward.Add(dailyMissionRealtimeData.curMissionID[i]);
            }
            else
            {
                if (DailyMissionLoader.IsDailyMissionFinished(dailyMissionRealtimeData.curMissionID[i]))
                {
                    dailyMdissionFinished.Add(dailyMissionRealtimeData.curMissionID[i]);
                }
                else
                {
                    dailyMdissionIDs.Add(dailyMissionRealtimeData.curMissionID[i]);
                }
            }
        }

        List<int> list = new List<int>();
        list.AddRange(dailyMdissionFinished);
        list.AddRange(dailyMdissionIDs);
        list.AddRange(dailyMdissionHasReward);

        return list;
    }

    /// <summary>
    /// Grows the pool with new ItemPrefab instances or trims it from the end so it matches
    /// IDs.Count, then binds each ID to its slot. Example: 5 pooled items and 3 IDs destroy slots 4
    /// and 3; 0 IDs destroy every item.
    /// </summary>
    private void CreateItems(List<int> IDs, MissionUnlockType missionUnlockType)
    {
        GameObject item = null;

        int oldCount = replayMissionItem.Count;

        if (oldCount < IDs.Count)
        {
            //创建item
            for (int i = oldCount; i < IDs.Count; i++)
            {
                item = Instantiate(ItemPrefab) as GameObject;
                replayMissionItem.Add(item.GetComponent<UI_ReplayMission_Item>());

                // Assigning the parent keeps the world transform, so the local position and scale
                // are reset to fit the grid's space.
                item.transform.parent = uiGrid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
            }
        }
        else
        {
            //删除item
            GameObject deadItem = null;

            for (int i = oldCount - 1; i > IDs.Count - 1; i--)
            {
                deadItem = replayMissionItem[i].gameObject;
                replayMissionItem.RemoveAt(i);
                // DestroyImmediate removes the item this frame, so uiGrid.Reposition below lays
                // out only the items that remain.
                DestroyImmediate(deadItem);
            }
        }

        //show missions
        for (int i = 0; i < IDs.Count; i++)
        {
            replayMissionItem[i].Show(IDs[i], missionUnlockType);
        }

        uiGrid.Reposition();

        uiScrollView.ResetPosition();

        // The scroll reset is repeated one frame later in ScrollToFirstItem.
        StartCoroutine(ScrollToFirstItem());

        // The no-mission label applies only to the side tab; the other tabs hide it even when
        // their list is empty.
        if (missionUnlockType == MissionUnlockType.Branch && IDs.Count == 0)
        {
            labelSideNoMission.SetActiveRecursively(true);
        }
        else
        {
            labelSideNoMission.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// With one or two items, bounds restriction is turned off so the short list can be dragged
    /// freely and OnDragFinished springs it back; empty or longer lists stay restricted.
    /// </summary>
    private IEnumerator ScrollToFirstItem()
    {
        yield return null;
        uiScrollView.ResetPosition();

        if (replayMissionItem.Count <= 2 && replayMissionItem.Count > 0)
        {
            uiScrollView.ShouldRestrictWithinBounds = false;
        }
        else
        {
            uiScrollView.ShouldRestrictWithinBounds = true;
        }

        uiScrollView.onDragFinished = OnDragFinished;

        if (replayMissionItem.Count > 0)
        {
            // Captured only when items exist; an empty list leaves the previous value in place.
            localPosition = uiScrollView.transform.localPosition;
        }
    }

    /// <summary>
    /// Acts only in the one- or two-item case that ScrollToFirstItem left unrestricted, when
    /// vertical movement isn't needed and the drag effect is MomentumAndSpring; it springs the
    /// panel back to the captured localPosition.
    /// </summary>
    public void OnDragFinished()
    {
        //不能拖动时，回缩
        if (replayMissionItem.Count <= 2 && replayMissionItem.Count > 0 &&
            !uiScrollView.shouldMoveVertically &&
            uiScrollView.dragEffect == UIScrollView.DragEffect.MomentumAndSpring)
        {
            SpringPanel.Begin(uiScrollView.GetComponent<UIPanel>().gameObject, localPosition, 13f).strength = 8f;
        }
    }

    /// <summary>
    /// Back hides the panel through a UI_Manage message instead of calling Hide directly, then has
    /// the playing UI recheck the mission button scale; the tab buttons only switch tabs, so
    /// clicking the current tab just plays the sound.
    /// </summary>
    void ButtonOnClicked(GameObject button)
    {
        if (button == buttonBack.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_close, 1f);

            UI_Manage.GetInstance().HandleMessage(UI_Manage_Message.UMM_ReplayMission_Hide, null);

            UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
        }
        else if (button == buttonMainMission.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1f);

            SetCurMissionType(ReplayMissionState.ShowingMainMission);
        }
        else if (button == buttonSideMission.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1f);

            SetCurMissionType(ReplayMissionState.ShowingSideMission);
        }
        else if (button == buttonDailyMission.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1f);

            SetCurMissionType(ReplayMissionState.ShowingDailyMission);
        }
    }

    /// <summary>
    /// Refreshes each pooled item in place without rebuilding the lists; does nothing while the
    /// panel is inactive.
    /// </summary>
    public void UpdateState()
    {
        if (!gameObject.active)
            return;

        for (int i = 0; i < replayMissionItem.Count; i++)
        {
            replayMissionItem[i].UpdateState();
        }
    }
}
