/*
 * Holds progress counters for small games. ClearSmallGame puts each one back to its starting value
 * and also zeroes the static ShootPracticeCtrl.maxComboNum.
 */
using LitJson;
/// <summary>
/// 用于任务
/// </summary>
public class MissionData
{
    public int CurWinSmallGameNum = 0; // 任务完成度...

    public int ShootPracticeCurrentRounds = 0;
    public int QuickDrawCurrentRounds = 0;

    public int DartFinishMinRound = 100;
    public int HorseRideWinSilver = 10;


    public void ClearSmallGame()
    {
        CurWinSmallGameNum = 0;
        DartFinishMinRound = 100;
        HorseRideWinSilver = 10;
        ShootPracticeCurrentRounds = 0;
        QuickDrawCurrentRounds = 0;

        // This static value is shared by everything that reads it, so clearing here also affects
        // code outside this instance.
        ShootPracticeCtrl.maxComboNum = 0;
    }
}
