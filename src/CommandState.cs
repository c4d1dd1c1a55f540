/// <summary>
/// Command progress states, with Wait at 0 and so the default for a new value.
/// </summary>
public enum CommandState
{
	Wait,
	Run,
	Done
}
