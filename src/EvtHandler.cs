/// <summary>
/// Generic delegate that receives a single event of type T.
/// </summary>
public delegate void EvtHandler<T>(T Event);
