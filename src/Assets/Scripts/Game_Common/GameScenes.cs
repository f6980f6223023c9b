//游戏场景；Null为默认值(0)：还没有进入过战斗场景。存档中的场景ID即此枚举的整数值
public enum GameScenes
{
    Null,
    /// <summary>
    /// Declaration order fixes the saved integers, so new scenes belong at the end.
    /// </summary>
    NoviceVillage,
    Bar,
    Canyon,
    Cell,
    Cemetery,
    Forest,
    Mine,
    ForMinYUI,
}
