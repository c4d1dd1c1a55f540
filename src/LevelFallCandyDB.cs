/*
 * Stores per-level drop rows for activities, each with a list of score conditions and a list of
 * drop counts, and writes them back out through a CSVReader. Import reads the two lists from their
 * columns, and export joins each list with semicolons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelFallCandyDB : AutoImportDatabase
{
    public static LevelFallCandyDB Instance;

    [DbFieldAttribute(DbFieldType.List)]
    [SerializeField]
    public List<LevelFallCandyData> LevelFallCandyList = new List<LevelFallCandyData>();

    void Awake()
    {
        // Only the first instance to wake becomes Instance; later ones leave it untouched.
        if (null == Instance)
        {
            Instance = this;
        }
    }

    public override void ExportData(CSVReader reader)
    {
        // The base export runs first, then each entry writes its columns and ends its own row.
        base.ExportData(reader);
        foreach (var data in LevelFallCandyList)
        {
            data.ExportData(reader);
            reader.EndRow();
        }
    }
}
[Serializable]
public class LevelFallCandyData
{
    public int Id;                                   // Id
    public int ActivityId;                           // 活动Id
    public int LevelType;                            // 关卡类型
    public int LevelId;                              // 关卡Id
    public int FallItemId;                           // 掉落道具Id
    public List<int> ScoreList = new List<int>();    // 得分条件
    public List<int> FallNumList = new List<int>();  // 掉落的道具的个数







    public void CustomImport(Dictionary<string, string> rawData)
    {

        // A missing column makes the dictionary indexer throw KeyNotFoundException.
        string scoreListStr = rawData["RequiredScoreGrade"];
        string numListStr = rawData["FallCount"];

        var scoreLists = GlobalFunc.GetDatasFromSemicolonStr<int>(scoreListStr);
        var numLists = GlobalFunc.GetDatasFromSemicolonStr<int>(numListStr);
        ScoreList = new List<int>(scoreLists);
        FallNumList = new List<int>(numLists);
    }

    public void ExportData(CSVReader reader)
    {
        reader.AddColumn(Id);
        reader.AddColumn(ActivityId);
        reader.AddColumn(LevelType);
        reader.AddColumn(LevelId);
        reader.AddColumn(FallItemId);

        // Columns go Id, ActivityId, LevelType, LevelId and FallItemId, then scores and counts.
        // Each list becomes one column joined with semicolons, so scores 100 and 200 become
        // 100;200.
        var stringList = new List<string>();
        foreach (var data in ScoreList)
        {
            stringList.Add(data.ToString());
        }
        reader.AddColumn(string.Join(";", stringList.ToArray()), true);

        var consumeList = new List<string>();
        foreach (var data in FallNumList)
        {
            consumeList.Add(data.ToString());
        }
        reader.AddColumn(string.Join(";", consumeList.ToArray()), true);
    }
}
