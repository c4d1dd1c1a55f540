/*
 * Bridges game code to native platform SDK calls. It starts a patch check and confirms an update
 * through PCommonLogic, reads version-control settings from an Android SDK class, and forwards
 * analytics event names. A private iOS variant reads one server-info JSON string and picks a field
 * of its servers entry by node key.
 */
using UnityEngine;

public class OtomePlatformLogic
{
    public static void CheckPatch(PCallback<string> hasUpdateHandler, PCallback<string> updateEndHandler)
    {
        Debug.Log("Call Android CheckPatch.");
        // The patch call is issued before either handler is registered, and both handlers go
        // through the same registration call.
        PCommonLogic.CallPlatformMethod("startPatch");
        PCommonLogic.RegisterMessageCallback(hasUpdateHandler);
        PCommonLogic.RegisterMessageCallback(updateEndHandler);
    }

    public static void ConfirmUpdate()
    {
        Debug.Log("Call Android ConfirmUpdate.");
        PCommonLogic.CallPlatformMethod("confirmUpdate");
    }

    public static string GetVersionCtrlCfg(string nodeKey)
    {
        string result = string.Empty;
        // Calls a static Java method through JNI. A null or empty result is logged as a warning
        // but is still returned unchanged, so callers must handle it.
        result = PAndroidInterface.CallStaticMethod<string>("com.ixlefen.common.inface.SDKManager", "getProperties", nodeKey);
        if (string.IsNullOrEmpty(result) == true)
        {
            Debug.LogWarning(string.Format("[VersionCtrl] Node [{0}] content return null or empty.", nodeKey));
        }
        else
        {
            Debug.Log(string.Format("[VersionCtrl] {0} = {1}", nodeKey, result));
        }
        return result;
    }

    public static void SubmitUmengEvent(string eventName)
    {
        // Empty or null names are dropped here, so no platform call is made for them.
        if (string.IsNullOrEmpty(eventName))
        {
            Debug.LogWarning("null or empty Umeng event name.");
            return;
        }
        PCommonLogic.CallPlatformMethod("onUmengEvent", eventName);
    }

    private static string GetIosVersionCtrlCfg(string nodeKey)
    {
        string serverInfo =  PIOSInterface.IOSStringCallStaticMethod("com.ixlefen.mmau2.SDKManager", "getServerInfo");
        string result = null;
        // Only the six listed node keys map to a field of the servers entry; any other key leaves
        // result null.
        switch (nodeKey)
        {
            case "sectionip1":
                result = GlobalFunc.GetJsonValue(serverInfo, "servers", "ip");
                break;
            case "sectionname1":
                result = GlobalFunc.GetJsonValue(serverInfo, "servers", "name");
                break;
            case "sectionsortid1":
                result = GlobalFunc.GetJsonValue(serverInfo, "servers", "id");
                break;
            case "sectionrecommend1":
                result = GlobalFunc.GetJsonValue(serverInfo, "servers", "section");
                break;
            case "sectionstate1":
                result = GlobalFunc.GetJsonValue(serverInfo, "servers", "state");
                break;
            case "sectionport1":
                result = GlobalFunc.GetJsonValue(serverInfo, "servers", "port");
                break;
        }
        return result;
    }
}
