/*
 * Static event hub keyed by a struct event id, with one dictionary per TKey shared by all callers.
 * Listen combines a handler into the multicast delegate stored for the key, RemoveListener
 * subtracts it, and Broadcast calls each handler in turn; overloads cover zero, one and two
 * arguments. IsLegalSignature keeps each key bound to a single delegate type by rejecting a
 * handler whose type differs from the stored one. A handler that throws during Broadcast is logged
 * and unsubscribed, and a key whose delegate becomes empty is dropped.
 */
using System;
using System.Collections.Generic;

internal static class Messenger<TKey>
    where TKey : struct
{
    /// <summary>
    /// A null value means the key exists but has no handlers yet; IsLegalSignature creates such
    /// entries.
    /// </summary>
    private static readonly Dictionary<TKey, Delegate> eventDic = new Dictionary<TKey, Delegate>();

    /// <summary>
    /// Drops every handler on the key at once, with no signature check.
    /// </summary>
    public static void RemoveEvent(TKey eventType)
    {
        eventDic.Remove(eventType);
    }

    public static void CleanEvents()
    {
        eventDic.Clear();
    }

    /// <summary>
    /// Besides checking the type, this inserts a null entry for an unknown key, so the indexer
    /// reads in Listen and RemoveListener never throw. Example: the first Listen(k, h) finds no
    /// entry, stores null, and Delegate.Combine(null, h) yields h.
    /// </summary>
    static bool IsLegalSignature(TKey eventType, Delegate listenerBeingAdded)
    {

        Delegate tempDel = null;
        if (eventDic.TryGetValue(eventType, out tempDel))
        {
            if (tempDel == null)
                return true;

            // For example, a key holding an Action rejects an Action<int>: the error is logged,
            // false is returned and the caller skips its change.
            if (tempDel.GetType() != listenerBeingAdded.GetType())
            {
                Logger.LogError(string.Format("Attempting to access listener with inconsistent signature for event type {0}. Current listeners have type {1} and target listener has type {2}",
                    eventType, tempDel.GetType().Name, listenerBeingAdded.GetType().Name));
                return false;
            }
        }
        else
        {
            eventDic[eventType] = null; //only address this event，may add event.
        }
        return true;
    }

    /// <summary>
    /// Delegate.Remove returns null once the last handler is gone, and the key is then removed; a
    /// key that still has handlers is kept.
    /// </summary>
    static void OnListenerRemoved(TKey eventType)
    {
        if (eventDic[eventType] == null)
        {
            eventDic.Remove(eventType);
        }
    }

    public static void Listen(TKey eventType, Action handler)
    {
        if (IsLegalSignature(eventType, handler))
        {
            eventDic[eventType] = (Action)Delegate.Combine((Action)eventDic[eventType], handler);
        }
    }

    public static void RemoveListener(TKey eventType, Action handler)
    {
        if (IsLegalSignature(eventType, handler))
        {
            // Removing a handler that was never added leaves the stored delegate unchanged.
            eventDic[eventType] = Delegate.Remove((Action)eventDic[eventType], handler);
        }
        // Runs after every removal attempt; for a key never listened to, the null placeholder just
        // inserted by IsLegalSignature is deleted again here.
        OnListenerRemoved(eventType);
    }

    /// <summary>
    /// Broadcast
    /// </summary>
    /// <param name="eventType">Event type.</param>
    public static void Broadcast(TKey eventType)
    {
        Delegate d;
        if (eventDic.TryGetValue(eventType, out d))
        {
            // If the key holds a delegate of another type, for example an Action<int>, the cast
            // yields null and nothing is called.
            Action action = d as Action;
            if (action != null)
            {
                // GetInvocationList returns an array built before the loop, so removing a throwing
                // handler does not stop later handlers of this broadcast from running.
                foreach (Action handler in action.GetInvocationList())
                {
                    try
                    {
                        handler();
                    }
                    catch (System.Exception ex)
                    {
                        Logger.LogException(ex);
                        // Removes only the listener that threw; the other listeners on the key
                        // stay registered.
                        RemoveListener(eventType, handler); //callback exception. remove it.
                        Logger.LogWarning(string.Format("[Messenger] Event<{0}> has been removed.", eventType));
                    }
                }
            }
        }
    }

    public static void Listen<T>(TKey eventType, Action<T> handler)
    {
        if (IsLegalSignature(eventType, handler))
        {
            // Same combine as the parameterless overload; the generic argument must match the one
            // used by every other listener and broadcaster of this key.
            eventDic[eventType] = (Action<T>)Delegate.Combine((Action<T>)eventDic[eventType], handler);
        }
    }

    public static void RemoveListener<T>(TKey eventType, Action<T> handler)
    {
        if (IsLegalSignature(eventType, handler))
        {
            eventDic[eventType] = Delegate.Remove((Action<T>)eventDic[eventType], handler);
        }
        OnListenerRemoved(eventType);
    }

    public static void Broadcast<T>(TKey eventType, T arg1)
    {
        Delegate d;
        if (eventDic.TryGetValue(eventType, out d))
        {
            Action<T> action = d as Action<T>;
            if (action != null)
            {
                foreach (Action<T> handler in action.GetInvocationList())
                {
                    try
                    {
                        handler(arg1);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.LogException(ex);
                        RemoveListener(eventType, handler); //callback exception. remove it.
                        Logger.LogWarning(string.Format("[Messenger]T<{0}> Event<{1}> has been removed.", typeof(T), eventType));
                    }
                }
            }
        }
    }

    public static void Listen<T1, T2>(TKey eventType, Action<T1, T2> handler)
    {
        if (IsLegalSignature(eventType, handler))
        {
            eventDic[eventType] = (Action<T1, T2>)Delegate.Combine((Action<T1, T2>)eventDic[eventType], handler);
        }
    }

    public static void RemoveListener<T1, T2>(TKey eventType, Action<T1, T2> handler)
    {
        if (IsLegalSignature(eventType, handler))
        {
            eventDic[eventType] = Delegate.Remove((Action<T1, T2>)eventDic[eventType], handler);
        }
        OnListenerRemoved(eventType);
    }

    public static void Broadcast<T1, T2>(TKey eventType, T1 arg1, T2 arg2)
    {
        Delegate d;
        if (eventDic.TryGetValue(eventType, out d))
        {
            Action<T1, T2> action = d as Action<T1, T2>;
            if (action != null)
            {
                foreach (Action<T1, T2> handler in action.GetInvocationList())
                {
                    try
                    {
                        handler(arg1, arg2);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.LogException(ex);
                        RemoveListener(eventType, handler); //callback exception. remove it.
                        Logger.LogWarning(string.Format("[Messenger]T1, T2<{0}, {1}> Event<{2}> has been removed.", typeof(T1), typeof(T2), eventType));
                    }
                }
            }
        }
    }
}
