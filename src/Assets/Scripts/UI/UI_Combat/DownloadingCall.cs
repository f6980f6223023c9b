//是谁打开了下载场景的窗口
public enum DownloadingCall
{
    /// <summary>
    /// MainMenu is the first member, so it is the default of an unset field.
    /// </summary>
    MainMenu,
    GamePlaying,
}
