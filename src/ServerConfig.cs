using UnityEngine;

/// <summary>
/// Where the client connects and how it logs in. The address is read from config/Server.ini at
/// each use (section [Server], keys IP and Port; a copy in storage comes first, see GameFileUtil);
/// Platform 0 is the built-in account login. The first-run flag is kept in PlayerPrefs: "1" until
/// ChangeFirstState, "0" after.
/// </summary>
public static class ServerConfig
{
    public const string ConfigFile = "Server.ini";
    private const string Section = "Server";
    private const string FirstEnterKey = "FirstEnter";

    public static int Platform = 0;

    public static string ServerIP
    {
        get { return Load().GetString(Section, "IP", string.Empty); }
    }

    public static int ServerPort
    {
        get { return Load().GetInt(Section, "Port", 0); }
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

    private static IniFile Load()
    {
        IniFile ini = new IniFile(GameFileUtil.GetFilePath(GameFileType.Config, ConfigFile), false);
        ini.ParseIni();
        return ini;
    }
}
