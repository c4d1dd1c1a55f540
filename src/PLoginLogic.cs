/*
 * Reads the server info string from the current Unity Android activity's getServers method through
 * PAndroidInterface.
 */
using UnityEngine;

public class PLoginLogic
{
	public PLoginLogic ()
	{
	}
	public static string GetServerInfo()
	{
		// Starts empty and is replaced by whatever getServers returns.
		string strServerName = string.Empty;
		AndroidJavaObject currActivity = null;
		using(currActivity = PAndroidInterface.GetStaticField<AndroidJavaObject>("com.unity3d.player.UnityPlayer", "currentActivity"))
		{
			strServerName = PAndroidInterface.CallMethod<string>(currActivity,"getServers");
		}
		currActivity.Dispose();
		currActivity = null;
		return strServerName;
	}
}
