using System.IO;
using UnityEngine;

/// <summary>
/// Scenario scripts are csv files "Scenarios/Map/&lt;chapter&gt;_&lt;level&gt;[_&lt;branch&gt;].csv",
/// "Scenarios/Date/&lt;id&gt;.csv" and "Scenarios/BoyFriend/&lt;id&gt;.csv", looked up in Assets/Resources,
/// then in the config folder (GameFileUtil).
/// </summary>
public static class ScenarioUtils
{
    const string FileProto = "file://";

    /// <summary>
    /// null when there is no such file; isWWWPath gives a file:// url for WWW.
    /// </summary>
    public static string GetScenarioCsvPath(EScenarioType type, bool isWWWPath, int id, int levelId = 0, int branchId = 0)
    {
        string name;
        switch (type)
        {
            case EScenarioType.Map:
                name = string.Format("Map/{0}_{1}", id, levelId) + (branchId != 0 ? "_" + branchId : string.Empty);
                break;
            case EScenarioType.BoyFriendDate:
                name = "Date/" + id;
                break;
            default:
                name = "BoyFriend/" + id;
                break;
        }
        string subPath = GameConfig.ScenarioDir + name + ".csv";
        string path = Application.dataPath + "/Resources/" + subPath;
        if (!File.Exists(path))
        {
            path = GameFileUtil.GetFilePath(GameFileType.Config, subPath, GameFileUseType.NoLogRead);
        }
        if (string.IsNullOrEmpty(path))
        {
            Logger.LogWarning("Can't find scenario {0}.", subPath);
            return null;
        }
        return isWWWPath ? FileProto + path : path;
    }

    public static string GetFileContent(string path)
    {
        if (path.StartsWith(FileProto))
        {
            path = path.Substring(FileProto.Length);
        }
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    public static ScenarioController GenScenarioUI(ScenarioController scenarioPrefab)
    {
        return Object.Instantiate(scenarioPrefab);
    }

    /// <summary>
    /// The scenario's data object, filled from the script text; kept across scene loads unless
    /// isTemporary, since a scenario goes on after the dressing and grade screens.
    /// </summary>
    public static ScenarioDB GenScenerioDb(string content, bool isTemporary)
    {
        GameObject go = new GameObject("ScenarioDB");
        ScenarioDB db = go.AddComponent<ScenarioDB>();
        Otome.Import.ImporterImpl.Import(new CSVReader(content), db);
        if (!isTemporary)
        {
            SpecialObjManager.DontDestroyOnLoad(go);
        }
        return db;
    }
}
