/// <summary>
/// A suit's state as the server counts it (the suit status map): collected suits wait to be
/// rewarded.
/// </summary>
public enum SuitStatus
{
    UNCOMPLETED = 0,
    COMPLETED = 1,
    REWARDED = 2,
}
