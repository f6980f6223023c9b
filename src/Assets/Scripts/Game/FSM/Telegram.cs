//实体之间传递的消息
public class Telegram
{
    public int sender;          //发送者ID，-1表示没有发送实体
    public int receiver;        //接收者ID
    public FSMMessageType msg;
    public object extraInfo;    //附加信息

    /// <summary>
    /// MessageDispatcher creates a new Telegram for each DispatchMsg call, and its int overload
    /// passes a null extraInfo.
    /// </summary>
    public Telegram(int sender, int receiver, FSMMessageType msg, object extraInfo)
    {
        this.sender = sender;
        this.receiver = receiver;
        this.msg = msg;
        this.extraInfo = extraInfo;
    }
}
