//游戏逻辑时间：GameCtrl.Update每帧累加（时间暂停时不走）
public class GameCtrlData
{
    /// <summary>
    /// Static, so these values are shared by all code and survive scene loads.
    /// </summary>
    public static float updateTime = 0f;//本帧的逻辑时间
    public static float LogicTime = 0f;//累计的逻辑时间
}
