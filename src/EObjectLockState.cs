/// <summary>
/// Lock state of an object, with Waiting at 0 and therefore the default.
/// </summary>
public enum EObjectLockState
{
	Waiting,
	Locked,
	Unlock
}
