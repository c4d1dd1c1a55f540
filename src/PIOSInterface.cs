/// <summary>
/// Calls into the iOS side of the platform SDK. There is none off iOS: the call is logged and
/// answers an empty string.
/// </summary>
public static class PIOSInterface
{
    public static string IOSStringCallStaticMethod(string className, string methodName)
    {
        Logger.LogWarning("[iOS] {0}.{1} is not available on this platform.", className, methodName);
        return string.Empty;
    }
}
