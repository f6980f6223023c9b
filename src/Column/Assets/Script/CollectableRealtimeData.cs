public class CollectableRealtimeData
{
    public int ID;
    public bool destroy;                // picked up already
}
