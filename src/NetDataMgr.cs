using System;
using System.Collections.Generic;

/// <summary>
/// Holds one instance of each client-side data class built from server messages. GetNetData
/// creates it on first use; Remove drops one so the next GetNetData starts fresh; Clear drops all
/// (on returning to login).
/// </summary>
public static class NetDataMgr
{
    private static Dictionary<Type, object> s_Datas = new Dictionary<Type, object>();

    public static T GetNetData<T>() where T : class, new()
    {
        object data;
        if (!s_Datas.TryGetValue(typeof(T), out data))
        {
            data = new T();
            s_Datas[typeof(T)] = data;
        }
        return (T)data;
    }

    public static void Remove<T>()
    {
        s_Datas.Remove(typeof(T));
    }

    public static void Clear()
    {
        s_Datas.Clear();
    }
}
