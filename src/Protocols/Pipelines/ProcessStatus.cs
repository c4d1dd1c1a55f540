/*
 * Lists the states of a single process: not yet done, done, or failed.
 */
namespace Protocols.Pipelines
{
	public enum ProcessStatus
	{
		NotDone,
		Done,
		Fail,
	}
}
