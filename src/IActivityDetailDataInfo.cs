/*
 * Contract for activity detail data: an id, a state flag and serialization against a ProtoBody.
 */
using Protocols;

public interface IActivityDetailDataInfo
{
	int GetActivityId();

	bool GetState();

	void Serialize(ProtoBody proto);
}
