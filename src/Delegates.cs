/// <summary>
/// Callback delegate types: one handler for network protocol messages, plus PCallback variants that
/// take zero to three arguments.
/// </summary>
public delegate void NetworkEventHandler(Protocols.Protocol msgEntry);

public delegate void PCallback();
public delegate void PCallback<T>(T arg1);
public delegate void PCallback<T, U>(T arg1, U arg2);
public delegate void PCallback<T, U, V>(T arg1, U arg2, V arg3);
