/*
 * Per-map reward rows and their database. MapRewardData reads collection and progress rewards for
 * two difficulties from prefixed columns. MapRewardDataDB, reached through a static Instance set
 * in Awake and cleared in OnDestroy, looks maps up by id or by Order and follows the Order chain
 * to the next map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MapRewardData
{
	public int Id;
	public int Order;
	public int SuitRewardType;
	public int SuitRewardValue;
	public int SuitID;
	public int SuitRewardCount;
	public int NormalCollectionRewardType;
	public int NormalCollectionRewardValue;
	public int NormalCollectionRewardCount;
	public int HighCollectionRewardType;
	public int HighCollectionRewardValue;
	public int HighCollectionRewardCount;
	public int NormalProgressRewardType;
	public int NormalProgressRewardValue;
	public int NormalProgressRewardCount;
	public int HighProgressRewardType;
	public int HighProgressRewardValue;
	public int HighProgressRewardCount;

	public void CustomImport(Dictionary<string, string> rawData)
	{
		// Keys prefixed _0 fill the Normal fields and keys prefixed _1 fill the High fields; all
		// twelve columns must exist and parse as integers.
		this.NormalCollectionRewardType = int.Parse(rawData["_0DifficultyCollectionRewardType"]);
		this.NormalCollectionRewardValue = int.Parse(rawData["_0DifficultyCollectionRewardValue"]);
		this.NormalCollectionRewardCount = int.Parse(rawData["_0DifficultyCollectionRewardCount"]);
		this.HighCollectionRewardType = int.Parse(rawData["_1DifficultyCollectionRewardType"]);
		this.HighCollectionRewardValue = int.Parse(rawData["_1DifficultyCollectionRewardValue"]);
		this.HighCollectionRewardCount = int.Parse(rawData["_1DifficultyCollectionRewardCount"]);

		this.NormalProgressRewardType = int.Parse(rawData["_0DifficultyProgressRewardType"]);
		this.NormalProgressRewardValue = int.Parse(rawData["_0DifficultyProgressRewardValue"]);
		this.NormalProgressRewardCount = int.Parse(rawData["_0DifficultyProgressRewardCount"]);
		this.HighProgressRewardType = int.Parse(rawData["_1DifficultyProgressRewardType"]);
		this.HighProgressRewardValue = int.Parse(rawData["_1DifficultyProgressRewardValue"]);
		this.HighProgressRewardCount = int.Parse(rawData["_1DifficultyProgressRewardCount"]);
	}
}

public class MapRewardDataDB : AutoImportDatabase
{
    public static MapRewardDataDB Instance;
	[DbFieldAttribute(DbFieldType.List)]
	public List<MapRewardData> list = new List<MapRewardData>();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public int GetSuitIdByMapId(int mapId)
	{
		// The first row in list order whose Id matches wins; with no match an error is logged and
		// -1 is returned.
		int id = -1;
		for (var i = 0; i < this.list.Count; i++)
		{
			if (this.list[i].Id == mapId)
			{
				id = this.list[i].SuitID;
				return id;
			}
		}
		Logger.LogError("Not Find  MapId in ChapterConfigDB");
		return id;
	}
	public MapRewardData GetDataByMapId(int mapid)
	{
		// An absent id is logged, but null is still returned, so callers need to check.
		MapRewardData mapRe = list.Find(m => m.Id == mapid);
		
		if (mapRe == null)
		{
			Logger.LogError("Not Find  MapRewardData in MapRewardDataDB id ="+ mapid);
		}
		return mapRe;
	}

	public int GetFirstMapId()
	{
		// The first map is the row whose Order is 1.
		MapRewardData mapRe = list.Find(m => m.Order == 1);

		if (mapRe == null)
		{
			Logger.LogError("Not Find  GetFirstMapId in MapRewardDataDB Order =" + 1);
		}
		return mapRe.Id;
	}

	public int GetNextMapId(int id)
	{
		MapRewardData mapRe = list.Find(m => m.Id == id);

		if (mapRe == null)
		{
			Logger.LogError("Not Find  MapRewardData in MapRewardDataDB id =" + id);
			return -1;
		}
		// An unknown id or the last map logs and returns -1, as GetSuitIdByMapId does.
		int order = mapRe.Order + 1;
		MapRewardData nextMapRe = list.Find(m => m.Order == order);
		if (nextMapRe == null)
		{
			Logger.LogError("Not Find  GetFirstMapId in MapRewardDataDB Order =" + 1);
			return -1;
		}
		return nextMapRe.Id;
	}
}
