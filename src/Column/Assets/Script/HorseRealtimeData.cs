/// <summary>
/// Saved state for one horse: its ID and whether the player owns it.
/// </summary>
public class HorseRealtimeData
{
    public int ID;
    public bool own;
}
