/// <summary>
/// Holds only None, so every value other than 0 is unnamed.
/// </summary>
public enum DateAreaUnlockType
{
	None
}
