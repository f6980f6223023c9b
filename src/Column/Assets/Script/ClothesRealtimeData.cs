/// <summary>
/// Holds one clothing item's ownership flag, saved as JSON by ClothesLoader.
/// </summary>
public class ClothesRealtimeData
{
    public int ID;
    public bool own;
}
