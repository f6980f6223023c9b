using UnityEngine;

//快速拔枪: 游戏结束, 发放奖励
public class UI_QuickDrawGameOver : MonoBehaviour
{
    public UI_AnimationCtrl uiAnimationCtrl;
    private UI_QuickDraw uiQuickDraw;

    public UIButton buttonLeave;		//离开
    public UIButton buttonRetry;		//再来一局
    public UILabel lBetNum;
    public UISprite sBetType;
    public UILabel lWinNum;
    public UISprite sWinType;
    public UILabel lTitle;
    public UILabel lDescribe;

    private bool buttonEnable = true;

    void Start()
    {
        UIEventListener.Get(buttonLeave.gameObject).onClick = ButtonOnClicked;
        UIEventListener.Get(buttonRetry.gameObject).onClick = ButtonOnClicked;
    }

    public void Show(UI_QuickDraw _uiQd)
    {
        GameCtrl.SetTimeScale(0.0f);
        uiQuickDraw = _uiQd;
        gameObject.SetActiveRecursively(true);

        UpdateState();
        EnableButtons();
        CheckMission();

        uiAnimationCtrl.Show(UIAnimationType.Alpha_Scale, null, AnimationOutFinished);
    }

    public void Hide(bool enforce)
    {
        if (enforce)
            AnimationOutFinished();
        else
            uiAnimationCtrl.Hide(false);
    }

    public void AnimationOutFinished()
    {
        gameObject.SetActiveRecursively(false);
    }

    public void EnableButtons()
    {
        buttonEnable = true;
        buttonLeave.isEnabled = true;
        buttonRetry.isEnabled = true;
    }

    public void DisableButtons()
    {
        buttonEnable = false;
        buttonLeave.isEnabled = false;
        buttonRetry.isEnabled = false;
    }

    public void KeyEscapeClicked()
    {
        if (buttonLeave.gameObject.active)
        {
            ButtonOnClicked(buttonLeave.gameObject);
        }
    }

    void ButtonOnClicked(GameObject button)
    {
        if (!buttonEnable)
        {
            return;
        }
        GameCtrl.SetTimeScale(1.0f);
        if (button == buttonLeave.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
            DisableButtons();
            GameCtrl.GetInstance().QdGameOverLeave();
        }
        else if (button == buttonRetry.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
            Hide(false);
            uiQuickDraw.SetCurrentWindow(QuickDrawWindows.Ready2Enter, UIWindows.QuickDrawUI);
            GameCtrl.GetInstance().QdGameOverRetry();
        }
    }

    //发放奖励, 显示结果
    void UpdateState()
    {
        PriceType betType = uiQuickDraw.GetBetType();
        string spriteName = betType == PriceType.Gem ? MyString.CommonGemName : MyString.CommonGoldName;
        sBetType.spriteName = spriteName;
        sWinType.spriteName = spriteName;

        switch (betType)
        {
        case PriceType.Gem:
            GameDataSave.AddGem(QuickDrawCtrl.winNumber);
            break;
        case PriceType.Gold:
            if (GameCtrl.GetInstance() != null)
            {
                float moreGold = GameCtrl.GetInstance().m_pCtrlPlayer.m_dMyCtrlPlayerData.m_dPropertyAdd.GetMoreGold;
                if (moreGold > float.Epsilon)
                {
                    QuickDrawCtrl.winNumber += (int)(moreGold * QuickDrawCtrl.winNumber);
                }
            }
            GameDataSave.AddGold(QuickDrawCtrl.winNumber);
            break;
        }
        UI_Manage.GetInstance().uiCommon.uiBackMoneyBlood.UpdateMoney();

        lBetNum.text = QuickDrawCtrl.betNumber.ToString();
        lWinNum.text = QuickDrawCtrl.winNumber.ToString();

        if (QuickDrawCtrl.winNumber >= QuickDrawCtrl.betNumber)
            AudioController.GetInstance().PlaySound(AudioName.win, 1.0f);
        else
            AudioController.GetInstance().PlaySound(AudioName.lose, 1.0f);

        if (QuickDrawCtrl.GiveUp)
        {
            lTitle.text = "游戏结束";
            lDescribe.text = "你放弃了游戏! 这是你的奖励!";
        }
        else
        {
            lTitle.text = "快速拔枪";
            lDescribe.text = "你赢了" + QuickDrawCtrl.winRounds.ToString() + "轮! 这是你的奖励!";
        }
    }

    //每日任务, 成就, 任务进度
    void CheckMission()
    {
        if (!QuickDrawCtrl.GiveUp)
        {
            DailyMissionLoader.GetDailyMissionRealtimeData().hasPlayQuickDraw++;
            UI_Manage.GetInstance().uiPlayingUICreator.CheckButtonMissionScale();
            AchievementLoader.GetAchievementRealtimeData().play_draw_num++;
            if (QuickDrawCtrl.winRounds >= 5)
            {
                AchievementLoader.GetAchievementRealtimeData().finish_draw_than_5_round++;
            }
        }

        switch (GameSceneCtrl.GetCurrentScene())
        {
        case GameScenes.NoviceVillage:
            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.draw_gamea_result, QuickDrawCtrl.winRounds);
            break;
        case GameScenes.Canyon:
            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.draw_gameb_result, QuickDrawCtrl.winRounds);
            break;
        case GameScenes.Mine:
            AndroidUnityInteract.FlurryTouched(AndroidUnityInteract.FlurryType.draw_gamec_result, QuickDrawCtrl.winRounds);
            break;
        }

        if (MissionCtrl.GetInstance() != null)
        {
            MissionCtrl.GetInstance().m_dMissionSpecialData.AddWinGoldNumber(QuickDrawCtrl.winNumber);
            MissionCtrl.GetInstance().m_dMissionSpecialData.AddFinishRound(QuickDrawCtrl.winRounds, true);
        }
    }
}
