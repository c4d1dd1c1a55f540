/*
 * Handlers are kept per event id in one lazily created EventController singleton. RegisterHandler
 * appends the delegate to its id's list and returns an EventTag, which DetachHandler later takes
 * to remove that one registration. SendEvent calls each handler registered under the event's Id
 * with the event, logging any exception so the remaining handlers still run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Ids of the client-side events; an event's Id picks the handlers registered under the same id.
/// </summary>
public static class EventId
{
    public const int Event_PlayerAttrUpdate = 1;
    public const int Event_BagItemUpdateUpdate = 2;
    public const int Event_SystemInfoUpdate = 3;
}

/// <summary>
/// What RegisterHandler hands back; DetachHandler takes it to remove that one handler.
/// </summary>
public class EventTag
{
    public readonly int EventId;
    public readonly Delegate Handler;

    public EventTag(int eventId, Delegate handler)
    {
        EventId = eventId;
        Handler = handler;
    }
}

/// <summary>
/// Holds the game's event system: handlers (EvtHandler&lt;TEvent&gt;) registered per event id and
/// called, in registration order, with each event sent under that id.
/// </summary>
public class EventController
{
    private static EventController s_Instance;
    public static EventController Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new EventController();
            }
            return s_Instance;
        }
    }

    private readonly IEventSystem m_EventSystem = new Dispatcher();
    public IEventSystem EventSystem
    {
        get { return m_EventSystem; }
    }

    private class Dispatcher : IEventSystem
    {
        private readonly Dictionary<int, List<EventTag>> m_Handlers = new Dictionary<int, List<EventTag>>();

        public EventTag RegisterHandler<T>(int eventId, T handler)
        {
            // T is unconstrained, so a non-delegate is only caught at run time; it logs and
            // returns null, which DetachHandler ignores.
            Delegate d = handler as Delegate;
            if (d == null)
            {
                Logger.LogError("EventSystem.RegisterHandler: {0} is not a delegate.", typeof(T).Name);
                return null;
            }
            List<EventTag> tags;
            if (!m_Handlers.TryGetValue(eventId, out tags))
            {
                tags = new List<EventTag>();
                m_Handlers.Add(eventId, tags);
            }
            // Each call makes a new tag, so registering the same delegate twice runs it twice per
            // event and takes two detaches.
            EventTag tag = new EventTag(eventId, d);
            tags.Add(tag);
            return tag;
        }

        public void DetachHandler(EventTag tag)
        {
            List<EventTag> tags;
            if (tag != null && m_Handlers.TryGetValue(tag.EventId, out tags))
            {
                // EventTag does not override Equals, so Remove matches this exact tag; the id's
                // list stays in the dictionary even when emptied.
                tags.Remove(tag);
            }
        }

        public void SendEvent(IEventBase ev)
        {
            List<EventTag> tags;
            if (ev == null || !m_Handlers.TryGetValue(ev.Id, out tags))
            {
                return;
            }
            // Iterating a copy lets handlers register or detach during a send; one detached
            // mid-send still runs for this event.
            foreach (EventTag tag in tags.ToArray())
            {
                try
                {
                    // The event is the only argument, so a handler whose parameter cannot take it
                    // throws ArgumentException, logged below.
                    tag.Handler.DynamicInvoke(ev);
                }
                catch (TargetInvocationException e)
                {
                    Logger.LogException(e.InnerException ?? e);
                }
                catch (ArgumentException e)
                {
                    Logger.LogException(e);
                }
            }
        }

        public void ClearAllHandler()
        {
            m_Handlers.Clear();
        }
    }
}
