/*
 * In-game dart HUD: it shows the round counter and each team's score panel, copies touch press and
 * drag positions into InputPool, and runs the give-up flow. Show sets time scale to 1 and Hide
 * sets it to 0. Pressing back freezes time, disables the HUD buttons and opens UI_DartGiveUp. The
 * dialog's answer comes back through UIGiveUpButton, and both answers restore time scale 1.
 */
using UnityEngine;

public class UI_DartShooting : MonoBehaviour
{
    private UI_Dart uiDart;

    public UI_DartGiveUp uiGiveUp;//放弃游戏提醒

    public UIButton buttonBack;//关闭游戏按钮
    private bool buttonEnable = true;

    public UI_DartShootingPlayer uiRedPlayer;//红队的信息
    public UI_DartShootingPlayer uiBluePlayer;//蓝队的信息

    public UILabel lRound;//轮次计数

    void Start()
    {
        UIEventListener.Get(buttonBack.gameObject).onClick = ButtonOnClicked;
    }

    void Update()
    {
        if (!buttonEnable)
        {
            return;
        }
    }

    public void Show(UI_Dart _uiSP)
    {
        GameCtrl.SetTimeScale(1.0f);

        uiDart = _uiSP;
        gameObject.SetActiveRecursively(true);
        EnableButtons();
        // Closes the give-up dialog without animation, so a new game starts with it shut.
        uiGiveUp.Hide(true);

        // In single-player only the red panel is used, so the blue one is hidden here and
        // UpdateState skips it.
        if (DartCtrl.IsDoublePlayer() == false)
        {
            uiBluePlayer.Hide();
        }

        UpdateState();
    }

    public void Hide()
    {
        GameCtrl.SetTimeScale(0.0f);
        gameObject.SetActiveRecursively(false);
    }

    public void EnableButtons()
    {
        buttonEnable = true;
        buttonBack.isEnabled = true;
        uiGiveUp.EnableButtons();
    }

    public void DisableButtons()
    {
        buttonEnable = false;
        buttonBack.isEnabled = false;
        uiGiveUp.DisableButtons();
    }

    public void KeyEscapeClicked()
    {
        if (this.buttonBack.gameObject.active)
        {
            ButtonOnClicked(this.buttonBack.gameObject);
        }
    }

    void ButtonOnClicked(GameObject button)
    {
        if (button == buttonBack.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_close);

            // Leaving before the dart tutorial has been played moves the tutorial to its
            // FinishedAll step.
            if (!GameDataSave.HasPlayedDartTutorial)
            {
                UI_Manage.GetInstance().uiCommon.uiTutorial.SetTutorialShow(TutorialStep.FinishedAll);
            }

            GameCtrl.SetTimeScale(0.0f);
            // DisableButtons also disables the dialog's buttons, but the dialog's own Show enables
            // them again right after.
            this.DisableButtons();
            uiGiveUp.Show(this);
        }
    }

    //UI_DartGiveUp放弃游戏回调
    public void UIGiveUpButton(SelectedButton button)
    {
        switch (button)
        {
            case SelectedButton.Yes:
                GameCtrl.SetTimeScale(1.0f);
                GameCtrl.GetInstance().DartGameGiveUp();
                break;
            case SelectedButton.No:
                // No resumes time, hides the dialog with its animation and re-enables both the HUD
                // and the dialog buttons.
                GameCtrl.SetTimeScale(1.0f);
                uiGiveUp.Hide(false);
                EnableButtons();
                break;
        }
    }

    //刷新状态
    public void UpdateState()
    {
        this.lRound.text = "第" + DartCtrl.currentRound + "轮";

        uiRedPlayer.UpdateState(TeamColor.Red);

        if (DartCtrl.IsDoublePlayer() == true)
        {
            uiBluePlayer.UpdateState(TeamColor.Blue);
        }
    }

    public void OnDrag(Vector2 delta)
    {
        if (UICamera.currentTouch != null)
        {
            InputPool.TouchScreenPos = UICamera.currentTouch.pos;
        }
    }

    /// <summary>
    /// Press sets begin and touching; release sets end. The position is copied on both edges when a
    /// touch is current, so InputPool holds where the touch started and where it stopped.
    /// </summary>
    public void OnPress(bool press)
    {
        if (press)
        {
            InputPool.IsTouchBegin = true;
            InputPool.IsTouchScreen = true;
            InputPool.IsTouchEnd = false;

            if (UICamera.currentTouch != null)
            {
                InputPool.TouchScreenPos = UICamera.currentTouch.pos;
            }
        }
        else
        {
            InputPool.IsTouchBegin = false;
            InputPool.IsTouchScreen = false;
            InputPool.IsTouchEnd = true;

            if (UICamera.currentTouch != null)
            {
                InputPool.TouchScreenPos = UICamera.currentTouch.pos;
            }
        }
    }
}
