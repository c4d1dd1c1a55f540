/*
 * Opens the feedback dialog of the current Unity Android activity, passing the account and server
 * ids through PAndroidInterface.
 */
using UnityEngine;

public class PFeedbackLogic
{

	public static void ShowFeedback(string accountId,string serverId)
	{
		AndroidJavaObject currActivity = null;
		using(currActivity = PAndroidInterface.GetStaticField<AndroidJavaObject>("com.unity3d.player.UnityPlayer", "currentActivity"))
		{
			PAndroidInterface.CallMethod(currActivity,"showFeedBackDialog",accountId,serverId);
		}
		currActivity.Dispose();
		currActivity = null;
	}
}
