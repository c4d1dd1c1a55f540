/*
 * Lists the states a pipeline reports, from still processing to a final outcome.
 */
namespace Protocols.Pipelines
{
	public enum PipelineStatus
	{
		Processing,
		Fail,
		Success,
		Assembled,
	}
}
