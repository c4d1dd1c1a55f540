using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具来源表: one row per source path, with its name, icon, tips and the scene it opens.
/// </summary>
public class SourceDB : SingletonVirtualDataBase<SourceDB>
{
    [DbField(DbFieldType.List)]
    public List<SourceData> Sources = new List<SourceData>();

    public SourceData GetSourceData(SourcePath path)
    {
        return Sources.Find(m => m.Path == path);
    }

    public string GetSourceName(SourcePath path)
    {
        SourceData data = GetSourceData(path);
        return data != null ? data.ShowName : string.Empty;
    }
}

[Serializable]
public class SourceData
{
    public SourcePath Path;
    public GameScene Scene;
    public string ShowName;
    public string IconName;
    /// <summary>
    /// ';'-separated.
    /// </summary>
    public string Tips = string.Empty;
}
