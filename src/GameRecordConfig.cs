/*
 * Keeps small per-device game flags in an ini file under the config storage folder and exposes
 * them as static properties. The static constructor builds the path, creating its directory, then
 * parses the file only if a read lookup finds it. Setters change the in-memory ini, and
 * SaveRecords calls SaveIni.
 */
using System;
using System.Globalization;

/// <summary>
/// 本地游戏记录配置
/// </summary>
public static class GameRecordConfig
{
    private const string GAME_RECORD_FILE = "GameRecordData.ini";
    private const string SECTION_FIRST_RECORD = "LocalFirstRecord";
    private const string KeyCG = "CgMoviePlayed";
    private const string KeySociaty = "OpenSociatyDate";

    private static IniFile recordCfg;

    static GameRecordConfig()
    {
        string recordPath = GameFileUtil.GetFilePath(GameFileType.Config, GAME_RECORD_FILE, GameFileUseType.CreatePathWrite);
        recordCfg = new IniFile(recordPath, false);
        ReloadOrReparse();
    }

    /// <summary>
    /// CG 是否已播放
    /// </summary>
    public static bool CgPlayed
    {
        get
        {
            // Any stored value other than 1 reads as false, and a null recordCfg also gives false.
            return recordCfg != null && 1 == recordCfg.GetInt(SECTION_FIRST_RECORD, KeyCG, 0);
        }
        set
        {
            recordCfg.SetInt(SECTION_FIRST_RECORD, KeyCG, value ? 1 : 0);
        }
    }

    /// <summary>
    /// 当前角色今天是否已打开过公会
    /// </summary>
    public static bool TodayOpenSociaty
    {
        get
        {
            try
            {
                // Each role gets its own section named by its role id, e.g. role 1001 uses section
                // "1001".
                string roleKey = GameMainController.Instance.RoleId.ToString();
                string dateText = recordCfg.GetString(roleKey, KeySociaty, null);
                if (string.IsNullOrEmpty(dateText))
                {
                    return false;
                }

                DateTime openDate = DateTime.Parse(dateText, CultureInfo.InvariantCulture);
                return GlobalFunc.IsOneDay(openDate, SyncTime.CurServerTime);
            }
            catch
            {
                return false;
            }
        }
        set
        {
            string roleKey = GameMainController.Instance.RoleId.ToString();
            if (value)
            {
                // Written with the invariant culture so that the getter's invariant parse can read
                // it back.
                recordCfg.SetString(roleKey, KeySociaty, SyncTime.CurServerTime.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                recordCfg.RemoveConfig(roleKey, KeySociaty);
            }
        }
    }

    public static void ReloadOrReparse()
    {
        string recordPath = GameFileUtil.GetFilePath(GameFileType.Config, GAME_RECORD_FILE, GameFileUseType.NoLogRead);
        if (!string.IsNullOrEmpty(recordPath))
        {
            recordCfg.ParseIni();
        }
    }

    public static void SaveRecords()
    {
        recordCfg.SaveIni();
    }
}
