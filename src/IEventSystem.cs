/// <summary>
/// Event hub contract: register handlers by id, detach them with the returned tag, send events,
/// clear all.
/// </summary>
public interface IEventSystem
{
    EventTag RegisterHandler<T>(int eventId, T handler);
    void DetachHandler(EventTag tag);
    void SendEvent(IEventBase ev);
    void ClearAllHandler();
}
