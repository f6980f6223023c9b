/*
 * Controls the sliding mission-detail panel of the playing HUD. Show fills the labels from the
 * current main or branch mission and slides the panel in only when the step description differs
 * from the previous step's. The in-animation callback then starts a 6-second timer, and Update
 * slides the panel out when the timer runs out. The mission button toggles the panel, and
 * curButtonState tracks Showing, Moving and Hiding so that clicks during a slide are ignored while
 * the animation callbacks move the state on.
 */
using UnityEngine;

public class UI_PlayingUI_MissionDescribe : MonoBehaviour
{
    /// <summary>
    /// Moving covers both slide directions; the state leaves it when an animation callback fires or
    /// when Show runs again.
    /// </summary>
    private enum MissionButtonState
    {
        Showing,
        Moving,
        Hiding
    }

    public UI_PlayingUI uiPlayingUI;

    /// <summary>
    /// 任务详细页的开合按钮
    /// </summary>
    public UIButton buttonMissionShow;

    public UISprite spriteIn;
    public UISprite spriteOut;

    public UI_AnimationCtrl uiAnimationCtrl;

    public UILabel lMissionDescribe;
    public UILabel lMissionSpecial1;
    public UILabel lMissionSpecial2;
    public UILabel lMissionName;

    private MissionButtonState curButtonState;

    /// <summary>
    /// Counts the 6 seconds the panel stays open after sliding in; Update checks it every frame.
    /// </summary>
    FlexibleTimeRegulator m_tTimeRegulator = new FlexibleTimeRegulator();

    #region InitMethod

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(buttonMissionShow.gameObject).onClick = ButtonOnClicked;
    }

    #endregion

    #region InMethod

    public void Show()
    {
        //先更新状态，判断是否需要动画
        UpdateState();

        uiAnimationCtrl.gameObject.SetActiveRecursively(true);

        // Slides in only when the step text changed; otherwise the timer is turned off, the panel
        // is snapped to its position tween's start value and marked Hiding, with no animation.
        if (ShouldPlayOutAni() == true)
        {
            uiAnimationCtrl.Show(UIAnimationType.Position, new UI_AnimationCtrl.AnimationInFinishListener(AnimationInFinished), new UI_AnimationCtrl.AnimationOutFinishListener(AnimationOutFinished));
            // The state becomes Showing as soon as the slide-in starts, so a click before it
            // finishes already starts the slide-out.
            curButtonState = MissionButtonState.Showing;
        }
        else
        {
            m_tTimeRegulator.DisableRegulator();
            uiAnimationCtrl.transform.localPosition = uiAnimationCtrl.TweenPosition.from;
            AnimationOutFinished();
        }


        EnableButtons();

        // spriteIn is shown whenever Show runs; AnimationInFinished swaps to spriteOut once the
        // panel is fully in.
        spriteOut.gameObject.SetActiveRecursively(false);
        spriteIn.gameObject.SetActiveRecursively(true);

    }

    void Update()
    {
        if (m_tTimeRegulator.IsTimeEnd() == true)
        {
            // The timer is disabled before acting, so the slide-out fires once per timeout; if the
            // state is no longer Showing, for example after a click, nothing more happens.
            m_tTimeRegulator.DisableRegulator();
            if (curButtonState == MissionButtonState.Showing)
            {
                uiAnimationCtrl.Hide(false);
                curButtonState = MissionButtonState.Moving;
            }
        }
    }

    /// <summary>
    /// 设置任务详细界面
    /// </summary>
    public void EnableButtons()
    {
        buttonMissionShow.isEnabled = true;
    }

    /// <summary>
    /// 禁用任务详细界面
    /// </summary>
    public void DisableButtons()
    {
        buttonMissionShow.isEnabled = false;
    }

    public void AnimationInFinished()
    {
        // Starts the 6-second auto-close and swaps the button sprites to the open look.
        curButtonState = MissionButtonState.Showing;

        m_tTimeRegulator.ResetPeriodTime(6f);

        spriteOut.gameObject.SetActiveRecursively(true);
        spriteIn.gameObject.SetActiveRecursively(false);
    }

    public void AnimationOutFinished()
    {
        curButtonState = MissionButtonState.Hiding;

        spriteOut.gameObject.SetActiveRecursively(false);
        spriteIn.gameObject.SetActiveRecursively(true);
    }

    #endregion

    #region InEvents

    void ButtonOnClicked(GameObject button)
    {
        // Mission Button
        if (button == buttonMissionShow.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1f);

            // Moving ignores clicks, so a click during a slide neither reverses nor restarts it.
            switch (curButtonState)
            {
                case MissionButtonState.Showing:
                    uiAnimationCtrl.Hide(false);
                    curButtonState = MissionButtonState.Moving;
                    break;
                case MissionButtonState.Hiding:
                    uiAnimationCtrl.gameObject.SetActiveRecursively(true);
                    // Reactivates the panel object before starting the slide-in, in the same order
                    // Show uses.
                    uiAnimationCtrl.Show(UIAnimationType.Position, new UI_AnimationCtrl.AnimationInFinishListener(AnimationInFinished), new UI_AnimationCtrl.AnimationOutFinishListener(AnimationOutFinished));
                    curButtonState = MissionButtonState.Moving;
                    break;
                case MissionButtonState.Moving:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    void UpdateState()
    {
        #region >> 检查任务是否激活，未激活则退出界面更新

        //如果没有进行任务,退出
        if (MissionCtrl.IsInMission() == false)
        {
            lMissionDescribe.text = string.Empty;
            lMissionSpecial1.text = string.Empty;
            lMissionSpecial2.text = string.Empty;
            return;
        }

        #endregion

        MissionUnlockType missiontype;
        int missionID;
        // A received main mission takes precedence; otherwise the branch mission ID is used.
        if (GameDataSave.ReceivedCurMissionMain == true)
        {
            missiontype = MissionUnlockType.Main;
            missionID = GameDataSave.MissionMainID;
        }
        else
        {
            missiontype = MissionUnlockType.Branch;
            missionID = GameDataSave.MissionBranchID;
        }

        //详情
        switch (missiontype)
        {
            case MissionUnlockType.Main:
                lMissionName.text = "主线任务";
                lMissionDescribe.text = MissionString.GetLittleMissionMainDescribe(missionID, GameDataSave.MissionTypeCurrentIndex);
                // missionID indexes the special-description collections directly, so it must be a
                // valid index or key for them.
                lMissionSpecial1.text = MissionString.SpecialMissionMainDescibe1[missionID];
                lMissionSpecial2.text = MissionString.SpecialMissionMainDescibe2[missionID];
                break;
            case MissionUnlockType.Branch:
                lMissionName.text = "支线任务";
                lMissionDescribe.text = MissionString.GetLittleMissionBranchDescribe(missionID, GameDataSave.MissionTypeCurrentIndex);
                lMissionSpecial1.text = MissionString.SpecialMissionBranchDescibe1[missionID];
                lMissionSpecial2.text = MissionString.SpecialMissionBranchDescibe2[missionID];
                break;
            default:
                break;
        }
    }

    public bool ShouldPlayOutAni()
    {
        // Unlike UpdateState, this does not check MissionCtrl.IsInMission, so it reads the saved
        // mission IDs even outside a mission.
        MissionUnlockType missiontype = MissionUnlockType.Main;
        int missionID = 0;
        if (GameDataSave.ReceivedCurMissionMain == true)
        {
            missiontype = MissionUnlockType.Main;
            missionID = GameDataSave.MissionMainID;
        }
        else
        {
            missiontype = MissionUnlockType.Branch;
            missionID = GameDataSave.MissionBranchID;
        }

        string curText = "";
        string lastText = "";

        //详情
        switch (missiontype)
        {
            case MissionUnlockType.Main:
                curText = MissionString.GetLittleMissionMainDescribe(missionID, GameDataSave.MissionTypeCurrentIndex);
                // Compares the current step's description with the step before it, for example
                // index 2 against index 1; identical text returns false, so Show skips the
                // slide-in.
                lastText = MissionString.GetLittleMissionMainDescribe(missionID, GameDataSave.MissionTypeCurrentIndex - 1);
                return !curText.Equals(lastText);
            case MissionUnlockType.Branch:
                curText = MissionString.GetLittleMissionBranchDescribe(missionID, GameDataSave.MissionTypeCurrentIndex);
                lastText = MissionString.GetLittleMissionBranchDescribe(missionID, GameDataSave.MissionTypeCurrentIndex - 1);
                return !curText.Equals(lastText);
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// 强制取消显示
    /// </summary>
    public void HideForce()
    {
        // Deactivates the whole panel without the slide animation; curButtonState and the timer
        // stay as they are, and Update stops running while the panel is inactive.
        gameObject.SetActiveRecursively(false);
    }

    #endregion
}
