/*
 * Holds string constants imported as Key/Value rows; CustomImport strips every double quote from
 * each value, and GetConstByKey turns each literal backslash-n pair into a real line break.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Server

/// <summary>
///     游戏常量表
/// </summary>
[Serializable]
public class GameConstDB : AutoImportDatabase
{
    public static GameConstDB Instance;
    [DbField(DbFieldType.List)] public List<OtomeConst> gameConst = new List<OtomeConst>();

    private void Awake()
    {
        Instance = this;
    }

    public string GetConstByKey(string key)
    {
        foreach (OtomeConst tmpConst in gameConst)
        {
            if (tmpConst.key == key)
                return tmpConst.value.Replace(@"\n", "\n");

        }
        // A missing key returns this readable message instead of null or an empty string.
        return string.Format("Can not find Const Value {0}!", key);
    }
}

[Serializable]
public class OtomeConst
{
    public string key;
    public string value;

    public void CustomImport(Dictionary<string, string> rawData)
    {
        this.key = rawData["Key"];
        this.value = rawData["Value"].Replace("\"", null);
    }
}
#endregion
