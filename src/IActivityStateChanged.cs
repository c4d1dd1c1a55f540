/*
 * Callback contract that receives an activity's new boolean state.
 */
using Protocols;

public interface IActivityStateChanged
{
	void UpdateState(bool value);
}
