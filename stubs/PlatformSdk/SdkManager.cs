// Stand-in for the Java side of the Android platform SDK (class com.ixlefen.common.inface.SDKManager, and its share class
// com.ixlefen.share.IxlefenShareWeiBoInterface) that the game calls through AndroidJavaClass/AndroidJavaObject. No patch is
// ever offered, analytics and user info are only logged, the push channel id is empty, a payment is never made, a share is
// logged and reported done, a log upload only logged. Answers go back as Java's SDK sends them: UnityPlayer.UnitySendMessage to the game's
// "PT_ThirdNoticer" object, method "OnThirdNotice", payload "<callback name>&@&<argument>".
using UnityEngine;

namespace PlatformSdk
{
    public static class SdkManager
    {
        public const string ClassName = "com.ixlefen.common.inface.SDKManager";

        /// <summary>Makes the class known to AndroidJavaClass (call once after EngineHost.Init).</summary>
        public static void Register()
        {
            AndroidJavaHost.Register(ClassName, Call);
            AndroidJavaHost.RegisterObject(ShareInterface.ClassName, args => new ShareInterface());
        }

        static object Call(string method, object[] args)
        {
            switch (method)
            {
                case "invoke":
                    Invoke(args.Length > 0 ? args[0] as string[] : null);
                    return null;
                case "SendUnityMessage":
                    Log("SendUnityMessage " + (args.Length > 0 ? args[0] : ""));
                    return null;
                case "hasThirdExit":
                    return false;
                default:
                    Log(method + " is not part of this SDK");
                    return null;
            }
        }

        static void Invoke(string[] call)
        {
            if (call == null || call.Length == 0)
            {
                Log("invoke without a method");
                return;
            }
            string args = string.Join(", ", call, 1, call.Length - 1);
            switch (call[0])
            {
                case "startPatch":
                    Log("startPatch: no patch");
                    Answer("OnUpdateEndCallback", "");
                    break;
                case "getPushChannelid":
                    Answer("SendPushChannelid", "");
                    break;
                case "startPay":
                    Log("startPay(" + args + "): nothing was paid");
                    break;
                case "startUploadOtomeLog":
                    Log("startUploadOtomeLog: the game's log upload asked for (logged only)");
                    break;
                default:
                    Log(call[0] + "(" + args + ")");
                    break;
            }
        }

        internal static void Answer(string callback, string arg)
        {
            AndroidJavaHost.UnitySendMessage("PT_ThirdNoticer", "OnThirdNotice", callback + "&@&" + arg);
        }

        internal static void Log(string text)
        {
            Debug.Log("[SDK] " + text);
        }
    }

    /// <summary>
    /// The SDK's share (com.ixlefen.share.IxlefenShareWeiBoInterface): sharePhoto(file, text, target, ...) is logged and
    /// reported done through the game's "OnShareCompleted" callback, with the target.
    /// </summary>
    public class ShareInterface : IAndroidJavaObjectImpl
    {
        public const string ClassName = "com.ixlefen.share.IxlefenShareWeiBoInterface";

        public object Call(string method, object[] args)
        {
            string text = string.Join(", ", args ?? new object[0]);
            if (method != "sharePhoto")
            {
                SdkManager.Log(method + "(" + text + ") is not part of this SDK");
                return null;
            }
            SdkManager.Log("sharePhoto(" + text + "): shared");
            SdkManager.Answer("OnShareCompleted", args != null && args.Length > 2 ? args[2] + "" : "");
            return null;
        }

        public object Get(string field)
        {
            return null;
        }

        public void Set(string field, object value)
        {
        }
    }
}
