using UnityEngine;

/// <summary>
/// Where the client connects and how it logs in. The address is read once from config/Server.ini
/// (section [Server], keys IP and Port); Platform 0 is the built-in account login. The first-run
/// flag is kept in PlayerPrefs: "1" until ChangeFirstState, "0" after.
/// </summary>
public static class ServerConfig
{
    public const string ConfigFile = "Server.ini";
    private const string Section = "Server";
    private const string FirstEnterKey = "FirstEnter";

    public static int Platform = 0;

    private static bool s_Loaded;
    private static string s_ServerIP;
    private static int s_ServerPort;

    public static string ServerIP
    {
        get
        {
            Load();
            return s_ServerIP;
        }
    }

    public static int ServerPort
    {
        get
        {
            Load();
            return s_ServerPort;
        }
    }

    public static string FirstEnteer
    {
        get { return PlayerPrefs.GetString(FirstEnterKey, "1"); }
    }

    public static void ChangeFirstState()
    {
        PlayerPrefs.SetString(FirstEnterKey, "0");
        PlayerPrefs.Save();
    }

    private static void Load()
    {
        if (s_Loaded)
        {
            return;
        }
        s_Loaded = true;
        IniFile ini = new IniFile(GameFileUtil.GetFilePath(GameFileType.Config, ConfigFile), false);
        ini.ParseIni();
        s_ServerIP = ini.GetString(Section, "IP", string.Empty);
        s_ServerPort = ini.GetInt(Section, "Port", 0);
    }
}
