/*
 * Closes a quick-draw match on screen. Show freezes time, pays the winnings through the base
 * PayWinnings, writes the result text, and then bumps the daily-mission, achievement, analytics
 * and mission counters before the pop-in animation plays. Retry hides this popup with its
 * animation, switches the quick-draw UI back to its Ready2Enter window and asks GameCtrl to
 * restart. Leave exits through GameCtrl.QdGameOverLeave. The static QuickDrawCtrl fields are read
 * throughout, and winNumber is overwritten with the amount actually paid, so UpdateState has to
 * run before CheckMission.
 */
using UnityEngine;

//快速拔枪: 游戏结束, 发放奖励
public class UI_QuickDrawGameOver : UI_MiniGameOver
{
    private UI_QuickDraw uiQuickDraw;

    public UIButton buttonRetry;		//再来一局

    public void Show(UI_QuickDraw _uiQd)
    {
        // Time stays frozen while the popup is up; the base ButtonOnClicked sets scale 1 again on
        // any enabled click.
        GameCtrl.SetTimeScale(0.0f);
        uiQuickDraw = _uiQd;
        gameObject.SetActiveRecursively(true);

        UpdateState();
        EnableButtons();
        CheckMission();

        PlayShowAnimation();
    }

    protected override UIButton[] GetButtons()
    {
        return new UIButton[] { buttonLeave, buttonRetry };
    }

    protected override void LeaveGame()
    {
        GameCtrl.GetInstance().QdGameOverLeave();
    }

    protected override void OtherButtonClicked(GameObject button)
    {
        if (button == buttonRetry.gameObject)
        {
            AudioController.GetInstance().PlaySound(AudioName.ui_button_normal, 1.0f);
            // Hide(false) plays the hide animation instead of closing at once.
            Hide(false);
            uiQuickDraw.SetCurrentWindow(QuickDrawWindows.Ready2Enter, UIWindows.QuickDrawUI);
            GameCtrl.GetInstance().QdGameOverRetry();
        }
    }

    //发放奖励, 显示结果
    void UpdateState()
    {
        // winNumber is replaced by the sum actually credited, gold bonus included; e.g. a raw 200
        // with a 0.1 gold bonus becomes 220, and CheckMission then reports 220.
        QuickDrawCtrl.winNumber = PayWinnings(uiQuickDraw.GetBetType(), QuickDrawCtrl.betNumber, QuickDrawCtrl.winNumber);
        // The win sound plays when the payout is at least the bet, so breaking even counts as a
        // win.
        PlayResultSound(QuickDrawCtrl.winNumber >= QuickDrawCtrl.betNumber);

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
        // A give-up earns no daily-mission or achievement credit, but the analytics event and
        // mission progress below are still recorded.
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
