using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives the platform SDK's answers. Callbacks are registered under their method name; the SDK
/// answers with that name and one string (PT_ThirdNoticer.Notify, from any thread, or Unity's
/// SendMessage("OnThirdNotice", "name&amp;@&amp;arg") on the "PT_ThirdNoticer" object). The
/// callback then runs on the main thread in the next frame; it stays registered until replaced or
/// RemoveAllMessageCallback.
/// </summary>
public class PT_ThirdNoticer : MonoBehaviour
{
    public const string ObjectName = "PT_ThirdNoticer";
    private const string Separator = "&@&";

    private static Dictionary<string, PCallback<string>> s_Callbacks = new Dictionary<string, PCallback<string>>();
    private static Queue<KeyValuePair<string, string>> s_Pending = new Queue<KeyValuePair<string, string>>();
    private static PT_ThirdNoticer s_Instance;

    public static void RegisterMessageCallback(string methodName, PCallback<string> callback)
    {
        s_Callbacks[methodName] = callback;
        if (s_Instance == null)
        {
            GameObject go = new GameObject(ObjectName);
            DontDestroyOnLoad(go);
            s_Instance = go.AddComponent<PT_ThirdNoticer>();
        }
    }

    public static void RemoveAllMessageCallback()
    {
        s_Callbacks.Clear();
    }

    public static void Notify(string methodName, string arg)
    {
        lock (s_Pending)
        {
            s_Pending.Enqueue(new KeyValuePair<string, string>(methodName, arg));
        }
    }

    void OnThirdNotice(string message)
    {
        int sep = message.IndexOf(Separator);
        if (sep < 0)
        {
            Notify(message, string.Empty);
        }
        else
        {
            Notify(message.Substring(0, sep), message.Substring(sep + Separator.Length));
        }
    }

    void Update()
    {
        while (true)
        {
            KeyValuePair<string, string> notice;
            lock (s_Pending)
            {
                if (s_Pending.Count == 0)
                {
                    return;
                }
                notice = s_Pending.Dequeue();
            }
            PCallback<string> callback;
            if (s_Callbacks.TryGetValue(notice.Key, out callback) && callback != null)
            {
                try
                {
                    callback(notice.Value);
                }
                catch (System.Exception e)
                {
                    Logger.LogException(e);
                }
            }
            else
            {
                Logger.LogWarning("PT_ThirdNoticer: no callback for {0}", notice.Key);
            }
        }
    }
}
