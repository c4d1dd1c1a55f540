using System;
using System.IO;

/// <summary>
/// The game's one logger. Messages go to the console through UnityEngine.Debug and, once
/// LogUtil.Log2File has been called, to the log file as well. With arguments the message is a
/// format string; without them it is printed as it is.
/// </summary>
public static class Logger
{
    public static void Log(object message, params object[] args)
    {
        string text = Format(message, args);
        if (LogUtil.ToConsole)
        {
            UnityEngine.Debug.Log(text);
        }
        LogUtil.Write("[Log] ", text);
    }

    public static void LogWarning(object message, params object[] args)
    {
        string text = Format(message, args);
        if (LogUtil.ToConsole)
        {
            UnityEngine.Debug.LogWarning(text);
        }
        LogUtil.Write("[Warning] ", text);
    }

    public static void LogError(object message, params object[] args)
    {
        string text = Format(message, args);
        if (LogUtil.ToConsole)
        {
            UnityEngine.Debug.LogError(text);
        }
        LogUtil.Write("[Error] ", text);
    }

    public static void LogException(Exception e)
    {
        if (LogUtil.ToConsole)
        {
            UnityEngine.Debug.LogException(e);
        }
        LogUtil.Write("[Exception] ", e == null ? "Null" : e.ToString());
    }

    static string Format(object message, object[] args)
    {
        string text = message == null ? "Null" : message.ToString();
        if (args == null || args.Length == 0)
        {
            return text;
        }
        try
        {
            return string.Format(text, args);
        }
        catch (FormatException)
        {
            return text;
        }
    }
}

/// <summary>
/// Log2File(path, append, toConsole): from then on every Logger line is also written to path
/// (appended or starting a new file); toConsole keeps the console output on.
/// </summary>
public static class LogUtil
{
    static readonly object s_Lock = new object();
    static StreamWriter s_Writer;
    public static bool ToConsole = true;

    public static void Log2File(string path, bool append, bool toConsole)
    {
        ToConsole = toConsole;
        lock (s_Lock)
        {
            if (s_Writer != null)
            {
                s_Writer.Dispose();
                s_Writer = null;
            }
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            try
            {
                s_Writer = new StreamWriter(path, append);
                s_Writer.AutoFlush = true;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    internal static void Write(string prefix, string text)
    {
        lock (s_Lock)
        {
            if (s_Writer != null)
            {
                s_Writer.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + prefix + text);
            }
        }
    }
}
