public class LimitedOfferRealtimeData
{
    public int ID;
    public bool Buyed;
    public long StartTime;              // MathfVec.GetNativeSeconds() when the offer started
}
