/*
 * Asks the current Unity Android activity about an optional extra package: its size as a string,
 * whether the installed build is the base package, and a prompt to download it. Each method reads
 * UnityPlayer.currentActivity through PAndroidInterface, calls one Java method on it, and disposes
 * the activity reference when the using block ends.
 */
using UnityEngine;

public class PAutoUpdateLogic
{
    public static string GetExtraPackageSize()
    {
        string retVal = string.Empty;
        AndroidJavaObject activity = null;
        using (activity = PAndroidInterface.GetStaticField<AndroidJavaObject>("com.unity3d.player.UnityPlayer", "currentActivity"))
        {
            retVal = PAndroidInterface.CallMethod<string>(activity, "getExtraPackageSize");
        }
        activity.Dispose();
        activity = null;
        return retVal;
    }

    public static bool IsBasicPackage()
    {
        bool retVal = false;
        AndroidJavaObject activity = null;
        using (activity = PAndroidInterface.GetStaticField<AndroidJavaObject>("com.unity3d.player.UnityPlayer", "currentActivity"))
        {
            // The Java method called is isBasePackage, which must exist on the activity class, or
            // the JNI call raises an exception.
            retVal = PAndroidInterface.CallMethod<bool>(activity, "isBasePackage");
        }
        activity.Dispose();
        activity = null;
        return retVal;
    }

    public static void DownloadPackage()
    {
        AndroidJavaObject activity = null;
        using (activity = PAndroidInterface.GetStaticField<AndroidJavaObject>("com.unity3d.player.UnityPlayer", "currentActivity"))
        {
            PAndroidInterface.CallMethod(activity, "showDownloadExtraPackage");
        }
        activity.Dispose();
        activity = null;
    }
}
