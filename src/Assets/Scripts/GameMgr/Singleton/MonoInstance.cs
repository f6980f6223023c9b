/*
 * Generic singleton base: each T keeps one static instance, set in Awake. Subclasses that override
 * Awake must call base.Awake.
 */
using UnityEngine;

//单例MonoBehaviour基类：Awake时记录实例，窗口的Creator也可以直接给instance赋值
public class MonoInstance<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T instance;

    public static T GetInstance()
    {
        return instance;
    }

    protected virtual void Awake()
    {
        instance = this as T;
    }
}
