/*
 * Checks that gun ownership and daily mission progress survive GameDataSave.SaveDatas and a reload
 * through the loaders, and that loading a save whose stored day is older than today clears the
 * day's progress. Each test calls World.Start first.
 */
using UnityEngine.StandIn;
using Xunit;

public class SaveTests
{
    [Fact]
    public void AGunBoughtIsReadBackFromTheSavedRealtimeData()
    {
        World.Start();
        int gun = GunLoader.GetGunKindIDs()[GunLoader.GetGunKindIDs().Count - 1];
        GunLoader.GetGunRealtimeData(gun).own = true;
        GameDataSave.SaveDatas();

        // Clearing the flag in memory before reloading shows that the true value comes from the
        // saved data.
        GunLoader.GetGunRealtimeData(gun).own = false;
        GunLoader.LoadGunRealtimeData();
        Assert.True(GunLoader.GetGunRealtimeData(gun).own);
    }

    [Fact]
    public void DailyQuestProgressLastsTheDayAndIsResetOnANewDay()
    {
        World.Start();
        DailyMissionRealtimeData today = DailyMissionLoader.GetDailyMissionRealtimeData();
        today.hasPlayDart = 3;
        GameDataSave.SaveDatas();
        DailyMissionLoader.LoadDailyMissionRealTimeData();
        Assert.Equal(3, DailyMissionLoader.GetDailyMissionRealtimeData().hasPlayDart);

        // Moving curDay one day back makes the saved day stale, so the next load must treat it as
        // a new day and stamp today.
        DailyMissionLoader.GetDailyMissionRealtimeData().curDay = MathfVec.GetNativeDayTime() - 1;
        GameDataSave.SaveDatas();
        DailyMissionLoader.LoadDailyMissionRealTimeData();
        Assert.Equal(0, DailyMissionLoader.GetDailyMissionRealtimeData().hasPlayDart);
        Assert.Equal(MathfVec.GetNativeDayTime(), DailyMissionLoader.GetDailyMissionRealtimeData().curDay);
    }
}
