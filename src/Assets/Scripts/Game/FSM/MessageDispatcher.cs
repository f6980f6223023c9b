/*
 * Delivers messages synchronously through a lazily created singleton. The receiver is looked up by
 * ID in BaseEntity, and its HandleMessage runs before DispatchMsg returns. An unknown or collected
 * receiver only logs a warning, and the handler's return value is discarded.
 */
using UnityEngine;

//消息分发：立即把消息交给接收实体的HandleMessage
public class MessageDispatcher
{
    private static MessageDispatcher instance;
    public static MessageDispatcher Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MessageDispatcher();
            }
            return instance;
        }
    }

    private MessageDispatcher() { }

    public void DispatchMsg(int sender, int receiver, int msg)
    {
        DispatchMsg(sender, receiver, (FSMMessageType)msg, null);
    }

    public void DispatchMsg(int sender, int receiver, FSMMessageType msg, object extraInfo = null)
    {
        BaseEntity pReceiver = BaseEntity.GetEntityFromID(receiver);
        if (pReceiver == null)
        {
            Debug.LogWarning("MessageDispatcher: no entity " + receiver + " for " + msg);
            return;
        }
        pReceiver.HandleMessage(new Telegram(sender, receiver, msg, extraInfo));
    }
}
