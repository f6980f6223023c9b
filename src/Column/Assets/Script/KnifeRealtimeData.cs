/// <summary>
/// Saved per-knife state: ID and ownership, serialized as JSON by KnifeLoader.
/// </summary>
public class KnifeRealtimeData
{
    public int ID;
    public bool own;
}
