/// <summary>
/// Minimal event contract: an event exposes only an integer Id.
/// </summary>
public interface IEventBase
{
    int Id { get; }
}
