// Stands in for the Bugly crash-report plug-in's BuglyAgent: nothing is reported; the user id is logged.
using UnityEngine;

public static class BuglyAgent
{
    public static void SetUserId(string userId)
    {
        Debug.Log("[Bugly] user id: " + userId);
    }
}
