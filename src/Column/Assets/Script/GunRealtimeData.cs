/// <summary>
/// Changing per-gun state; the empty constructor leaves every field at zero or false.
/// </summary>
public class GunRealtimeData
{
    public int ID;
    public bool own;
    public int currentLevel;
    public int bulletsNum;

    public GunRealtimeData()
    {

    }
}
