/*
 * Holds suit exchange rows grouped by activity type, answers lookups by type, and writes the rows
 * back out through a CSVReader. Each row pairs an item list with a consume list by position.
 * Import fills both lists from the Items and Consumes columns, and export writes them joined with
 * semicolons. JudgeLast compares a row's order with the other rows of its type, and
 * SuitExchangeDataCompare sorts rows ascending by order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ActivitySuitExchangeDB : AutoImportDatabase
{
    public static ActivitySuitExchangeDB Instance;

    [SerializeField]
    [DbFieldAttribute(DbFieldType.List)]
    public List<SuitExchangeData> SuitExchangeDataList = new List<SuitExchangeData>();

    void Awake()
    {
        // The first instance to wake becomes Instance; later ones do not replace it.
        if (null == Instance)
        {
            Instance = this;
        }
    }

    public List<SuitExchangeData> GetExchangeDatasByType(Protocols.ActivityType type)
    {
        List<SuitExchangeData> datas = new List<SuitExchangeData>();
        datas = SuitExchangeDataList.FindAll(m => m.Type == type);
        // FindAll yields an empty list, not null, when nothing matches, and a warning is logged in
        // that case.
        if (datas.Count <= 0)
        {
            Logger.LogWarning(string.Format("SuitExchangeDatas not found by type is {0}", type));
        }
        return datas;
    }

    public int GetConsumeItemIdByType(Protocols.ActivityType type)
    {
        for (int i = 0; i < SuitExchangeDataList.Count; i++)
        {
            if (type == SuitExchangeDataList[i].Type)
            {
                // Returns the ConsumeItemId of the first row of that type, or -1 when no row has
                // that type.
                return SuitExchangeDataList[i].ConsumeItemId;
            }
        }
        return -1;
    }

    public bool JudgeLast(SuitExchangeData data)
    {
        for (int i = 0; i < SuitExchangeDataList.Count; i++)
        {
            if (data.Type == SuitExchangeDataList[i].Type)
            {
                // Ties do not disqualify a row: with orders 1, 2 and 3 in one type, a row with
                // order 3 returns true and a row with order 2 returns false.
                if (data.order < SuitExchangeDataList[i].order)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public override void ExportData(CSVReader reader)
    {
        base.ExportData(reader);
        foreach (var data in SuitExchangeDataList)
        {
            data.ExportData(reader);
            reader.EndRow();
        }
    }
}

[Serializable]
public class SuitExchangeData
{
    public int Id;
    public int SuitId;
    public string DesSpriteName;
    public int ConsumeItemId;
    public int order;

    //    /// Type 1为传统
    // 		2为至尊
    public Protocols.ActivityType Type;

    public List<int> ItemsList = new List<int>();
    public List<int> ConsumsList = new List<int>();

    public void CustomImport(Dictionary<string, string> rawData)
    {
        // Items

        string itemsStr = rawData["Items"];
        string consumsStr = rawData["Consumes"];

        var items = GlobalFunc.GetDatasFromSemicolonStr<int>(itemsStr);
        var consumes = GlobalFunc.GetDatasFromSemicolonStr<int>(consumsStr);

        ItemsList = new List<int>(items);
        ConsumsList = new List<int>(consumes);


        // ActivityType must be an integer string; a missing column or a non-number throws.
        Type = (Protocols.ActivityType)int.Parse(rawData["ActivityType"]);

    }

    public void ExportData(CSVReader reader)
    {
        // Columns are written as Id, SuitId, DesSpriteName, ConsumeItemId and order, then the
        // items and consumes, each list as one semicolon-joined column.
        reader.AddColumn(Id);
        reader.AddColumn(SuitId);
        reader.AddColumn(DesSpriteName, true);
        reader.AddColumn(ConsumeItemId);
        reader.AddColumn(order);

        var stringList = new List<string>();
        foreach (var data in ItemsList)
        {
            stringList.Add(data.ToString());
        }
        reader.AddColumn(string.Join(";", stringList.ToArray()), true);

        var consumeList = new List<string>();
        foreach (var data in ConsumsList)
        {
            consumeList.Add(data.ToString());
        }
        reader.AddColumn(string.Join(";", consumeList.ToArray()), true);
    }

    public int GetConsumeItems(int id)
    {
        for (int i = 0; i < ItemsList.Count; i++)
        {
            if (ItemsList[i] == id)
            {
                // Matched by position: ItemsList 10,20 with ConsumsList 5,8 and id 20 give 8. An
                // id that is not found gives 0, and ConsumsList must reach the matched index.
                return ConsumsList[i];
            }
        }
        return 0;
    }
}

public class SuitExchangeDataCompare : IComparer<SuitExchangeData>
{
    public int Compare(SuitExchangeData x, SuitExchangeData y)
    {
        return x.order.CompareTo(y.order);
    }
}
