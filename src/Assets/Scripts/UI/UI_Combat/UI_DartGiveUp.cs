/*
 * Confirmation dialog for quitting a dart game. UI_DartShooting opens it through Show and gets the
 * answer back through UIGiveUpButton as Yes or No. Show registers an escape-key listener and Hide
 * removes it, so each Show should be matched by one Hide.
 */
using UnityEngine;

public class UI_DartGiveUp : MonoBehaviour
{
    public UI_AnimationCtrl uiAnimationCtrl;
    private UI_DartShooting uiShooting;

    public UIButton buttonYes;//放弃游戏
    public UIButton buttonNo;//继续游戏

    void Start()
    {
        UIEventListener.Get(buttonYes.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonNo.gameObject).onClick = ButtonOnClicked;
    }

    public void Show(UI_DartShooting _uiSP)
    {
        uiShooting = _uiSP;
        gameObject.SetActiveRecursively(true);
        EnableButtons();
        uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);

        UI_Manage.GetInstance().PushInputEscapeLisener(this.KeyEscapeClicked);
    }

    public void KeyEscapeClicked()
    {
        if (gameObject.active)
        {
            // Escape counts as choosing No, but only while the dialog is active.
            ButtonOnClicked(this.buttonNo.gameObject);
        }
    }

    public void Hide(bool enforce)
    {
        UI_Manage.GetInstance().PopInputEscapeLisener(this.KeyEscapeClicked);

        // With enforce the object is deactivated at once. Otherwise the hide animation runs and
        // deactivation is left to AnimationOutFinished, which Show handed to the animation
        // controller.
        if (enforce)
        {
            this.AnimationOutFinished();
        }
        else
        {
            uiAnimationCtrl.Hide(false);
        }
    }

    public void AnimationOutFinished()
    {
        gameObject.SetActiveRecursively(false);
    }

    public void EnableButtons()
    {
        buttonYes.isEnabled = true;
        buttonNo.isEnabled = true;
    }

    public void DisableButtons()
    {
        buttonYes.isEnabled = false;
        buttonNo.isEnabled = false;
    }

    public void ButtonOnClicked(GameObject button)
    {
        if (button == buttonYes.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
            uiShooting.UIGiveUpButton(SelectedButton.Yes);
        }
        else if (button == buttonNo.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal);
            uiShooting.UIGiveUpButton(SelectedButton.No);
        }
    }
}
