/*
 * Score panel for one team in the dart HUD. It shows the team's remaining score and, only while
 * that team is throwing, the points of the throws made so far this turn. UpdateState reads every
 * value from static DartCtrl fields, so it must be called again whenever those change.
 * UI_DartShooting calls it for red and, in two-player games, for blue.
 */
using UnityEngine;

public class UI_DartShootingPlayer : MonoBehaviour
{
    public UILabel lLeftNum;

    public UILabel lScore1;
    public UILabel lScore2;
    public UILabel lScore3;

    public void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }

    //UI_DartShootingPlayer自己知道要需要刷新什么东西
    public void UpdateState(TeamColor color)
    {
        // All three throw labels are cleared first, so throws not yet made show empty, as does
        // every label when the turn index is outside 0 to 2.
        lScore1.text = string.Empty;
        lScore2.text = string.Empty;
        lScore3.text = string.Empty;

        int currentUsedScore = 0;

        // A team that is not throwing just shows its stored left score. The throwing team's panel
        // subtracts the throws of this turn.
        switch (color)
        {
            case TeamColor.Red:
                {
                    switch (DartCtrl.currentPlayerColor)
                    {
                        case TeamColor.Red:
                            {
                                // currentScoreIndex picks how many throws to show and add up: 0
                                // means one throw, 1 means two, 2 means three.
                                if (DartCtrl.currentScoreIndex == 0)
                                {
                                    currentUsedScore += DartCtrl.redScore1;
                                    lScore1.text = DartCtrl.redScore1.ToString();
                                }
                                else if (DartCtrl.currentScoreIndex == 1)
                                {
                                    currentUsedScore += DartCtrl.redScore1 + DartCtrl.redScore2;
                                    lScore1.text = DartCtrl.redScore1.ToString();
                                    lScore2.text = DartCtrl.redScore2.ToString();
                                }
                                else if (DartCtrl.currentScoreIndex == 2)
                                {
                                    currentUsedScore += DartCtrl.redScore1 + DartCtrl.redScore2 + DartCtrl.redScore3;
                                    lScore1.text = DartCtrl.redScore1.ToString();
                                    lScore2.text = DartCtrl.redScore2.ToString();
                                    lScore3.text = DartCtrl.redScore3.ToString();
                                }

                                // Remaining score rule: an exact total shows 0; a total that would
                                // leave 1 or go below zero shows the unchanged left score;
                                // otherwise the difference is shown. Example with throws of 20 and
                                // 15 at index 1, for a total of 35: with redLeftScore 50, 49 > 35,
                                // so 15 is shown. With redLeftScore 36, 35 <= 35, so 36 stays.
                                // With redLeftScore 35 the total is exact and 0 is shown.
                                if (DartCtrl.redLeftScore == currentUsedScore)
                                {
                                    lLeftNum.text = "0";
                                }
                                else if (DartCtrl.redLeftScore - 1 <= currentUsedScore)
                                {
                                    lLeftNum.text = DartCtrl.redLeftScore.ToString();
                                }
                                else
                                {
                                    lLeftNum.text = (DartCtrl.redLeftScore - currentUsedScore).ToString();
                                }
                            }
                            break;
                        case TeamColor.Blue:
                            {
                                // Red is not throwing, so its left score is shown without this
                                // turn's throws.
                                lLeftNum.text = DartCtrl.redLeftScore.ToString();
                            }
                            break;
                    }
                }
                break;
            case TeamColor.Blue:
                {
                    switch (DartCtrl.currentPlayerColor)
                    {
                        case TeamColor.Red:
                            {
                                // Blue is waiting while red throws, so only its left score is
                                // shown.
                                lLeftNum.text = DartCtrl.blueLeftScore.ToString();
                            }
                            break;
                        case TeamColor.Blue:
                            {
                                if (DartCtrl.currentScoreIndex == 0)
                                {
                                    currentUsedScore += DartCtrl.blueScore1;
                                    lScore1.text = DartCtrl.blueScore1.ToString();
                                }
                                else if (DartCtrl.currentScoreIndex == 1)
                                {
                                    currentUsedScore += DartCtrl.blueScore1 + DartCtrl.blueScore2;
                                    lScore1.text = DartCtrl.blueScore1.ToString();
                                    lScore2.text = DartCtrl.blueScore2.ToString();
                                }
                                else if (DartCtrl.currentScoreIndex == 2)
                                {
                                    currentUsedScore += DartCtrl.blueScore1 + DartCtrl.blueScore2 + DartCtrl.blueScore3;
                                    lScore1.text = DartCtrl.blueScore1.ToString();
                                    lScore2.text = DartCtrl.blueScore2.ToString();
                                    lScore3.text = DartCtrl.blueScore3.ToString();
                                }

                                // Same rule as for red: an exact total shows 0, a total of
                                // blueLeftScore - 1 or more shows blueLeftScore, and anything less
                                // shows the difference.
                                if (DartCtrl.blueLeftScore == currentUsedScore)
                                {
                                    lLeftNum.text = "0";
                                }
                                else if (DartCtrl.blueLeftScore - 1 <= currentUsedScore)
                                {
                                    lLeftNum.text = DartCtrl.blueLeftScore.ToString();
                                }
                                else
                                {
                                    lLeftNum.text = (DartCtrl.blueLeftScore - currentUsedScore).ToString();
                                }
                            }
                            break;
                    }
                }
                break;
        }
    }

}
