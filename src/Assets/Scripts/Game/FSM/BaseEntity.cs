/*
 * Gives each entity an increasing integer ID at construction and records it in a static table of
 * weak references. GetEntityFromID uses that table to find message receivers. An entry whose
 * entity has been collected is removed on lookup and returns null.
 */
using System;
using System.Collections.Generic;

//可以收发消息的实体，创建时分配唯一ID并登记，MessageDispatcher按ID找到接收者
public class BaseEntity
{
    private static int m_iNextValidID = 0;
    //弱引用：实体不再被游戏使用时不会因为登记而留在内存里
    private static Dictionary<int, WeakReference> m_dEntityMap = new Dictionary<int, WeakReference>();

    private int m_iID;

    public BaseEntity()
    {
        m_iID = m_iNextValidID++;
        m_dEntityMap[m_iID] = new WeakReference(this);
    }

    public int ID()
    {
        return m_iID;
    }

    public virtual bool HandleMessage(Telegram msg)
    {
        return false;
    }

    public static BaseEntity GetEntityFromID(int id)
    {
        WeakReference entity;
        if (!m_dEntityMap.TryGetValue(id, out entity))
            return null;
        BaseEntity result = entity.Target as BaseEntity;
        if (result == null)
            m_dEntityMap.Remove(id);
        return result;
    }
}
