/// <summary>
/// Delegate with no parameters that returns a bool condition result.
/// </summary>
public delegate bool CondAction();
