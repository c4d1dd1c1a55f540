/// <summary>
/// A role attribute changed; AttrKey is its name.
/// </summary>
public class EventPlayerAttrUpdate : IEventBase
{
    public string AttrKey;

    public int Id { get { return EventId.Event_PlayerAttrUpdate; } }
}

/// <summary>
/// A bag slot changed: ItemCount is the new count, IsFirstGet when the item was not in the bag.
/// </summary>
public class EventBagItemUpdateInfo : IEventBase
{
    public int ItemId;
    public int ItemCount;
    public bool IsFirstGet;

    public int Id { get { return EventId.Event_BagItemUpdateUpdate; } }
}

/// <summary>
/// A system was unlocked or its prompt count changed.
/// </summary>
public class EventSystemStatusUpdate : IEventBase
{
    public Protocols.ESystemType EsystemType;
    public int ValueCout;

    public int Id { get { return EventId.Event_SystemInfoUpdate; } }
}
