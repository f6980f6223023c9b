//场景的用途；ForUI为默认值(0)：第一次进入的场景显示主菜单
public enum SceneState
{
    ForUI,
    /// <summary>
    /// By declaration order, ForFighting is 1 and COMMON is 2.
    /// </summary>
    ForFighting,
    COMMON,
}
