/*
 * Checks that table components fill from CSV text and from table prefabs, and answer lookups by id
 * or key. Each test calls TestProject.Init with no copied prefabs, so only the test's own rows
 * exist.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using Xunit;

[Collection("EngineHost")]
public class TableTests
{
    [Fact]
    public void CsvImportGivesTheRowsWithListAndRenamedColumns()
    {
        TestProject.Init(new string[0]);
        SuitdataDB suits = new GameObject("SuitdataDB").AddComponent<SuitdataDB>();
        // Each row begins with a separator; the quoted name keeps its inner pipe, and Name and
        // Items land in SuitName and SuitIds, with Items split on semicolons.
        suits.ImportData(new CSVReader("#|#|#|#\n|Id|Name|Items\n|7|Spring|101;102\n|8|\"Night|Sky\"|201\n"));

        Assert.Equal("Spring", suits.GetSuitData(7).SuitName);
        Assert.Equal(new List<int> { 101, 102 }, suits.GetSuitData(7).SuitIds);
        Assert.Equal("Night|Sky", suits.GetSuitData(8).SuitName);
        Assert.Null(suits.GetSuitData(9));
    }

    [Fact]
    public void CsvImportRunsCustomImportAndImportFinished()
    {
        TestProject.Init(new string[0]);
        DailyPayDB pays = new GameObject("DailyPayDB").AddComponent<DailyPayDB>();
        // Days come in as 2 then 1, and day 1's semicolon lists pair up by position: Item 101
        // count 1, Gold 0 count 200.
        pays.ImportData(new CSVReader("#|#|#|#|#|#\n|Id|BonusName|RewardTypes|RewardIds|RewardCounts\n|2||Diamond|0|50\n|1||Item;Gold|101;0|1;200\n"));

        // ImportFinished sorts the days; CustomImport built the awards from the renamed columns.
        Assert.Equal(new[] { 1, 2 }, pays.Datas.ConvertAll(m => m.Id).ToArray());
        Assert.Equal(RewardType.Item, pays.GetData(1).Awards[0].type);
        Assert.Equal(101, pays.GetData(1).Awards[0].value);
        Assert.Equal(200, pays.GetData(1).Awards[1].count);
        // Day 2's empty BonusName gives HasBonus false.
        Assert.False(pays.GetData(2).HasBonus);
    }

    [Fact]
    public void TablesLoadedFromTheirPrefabsAnswerLookups()
    {
        TestProject.Init(new string[0],
            "ItemDB", TestProject.Table("ItemDB", "\"items\":[{\"id\":101,\"name\":\"Red dress\",\"type\":\"Dress\",\"firstStyle\":1,\"secondStyle\":3}]"),
            "GameConstDB", TestProject.Table("GameConstDB", "\"gameConst\":[{\"key\":\"Kick\",\"value\":\"Logged in elsewhere\\\\nBye\"}]"));

        ItemDB items = DatabaseMgr.GetGameDB<ItemDB>(true);
        Assert.Equal("Red dress", items.GetItemById(101).name);
        Assert.Equal(ItemType.Dress, ItemDB.Instance.GetItemById(101).type);
        Assert.Null(items.GetItemById(102));
        // firstStyle and secondStyle come back as the main styles, in that order.
        Assert.Equal(new List<StyleType> { StyleType.Gorgeous, StyleType.Grace }, items.GetMainSytleTypeById(101));

        GameConstDB consts = DatabaseMgr.GetGameDB<GameConstDB>(true);
        // The prefab text holds a backslash followed by n, which the lookup returns as a real
        // newline; an unknown key gives a message instead of null.
        Assert.Equal("Logged in elsewhere\nBye", consts.GetConstByKey("Kick"));
        Assert.Equal("Can not find Const Value Nothing!", consts.GetConstByKey("Nothing"));
    }
}
