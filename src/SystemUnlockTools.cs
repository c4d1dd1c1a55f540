/*
 * Reads one bit of a system-state bitmask, with system type n mapped to bit n-1; type 3 on state 4
 * (binary 100) gives true.
 */
using Protocols;

public class SystemUnlockTools
{
	public static bool GetSystemState(int systemState, ESystemType systemType)
	{
		int index = (int)systemType - 1;
		bool state = false;
		// protocol system type is 1 based.
		int moveValue = systemState >> index;
		int result = moveValue&1;
		if(result == 1)
		{
			state = true;
		}
		return state;
	}
}
