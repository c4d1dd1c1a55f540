/*
 * Maps a scene system and an item type to a sort entry. CustomImport turns the raw System column
 * into a GameScene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ManufactureSortDB : SingletonVirtualDataBase<ManufactureSortDB>
{
	[SerializeField]
	[DbFieldAttribute(DbFieldType.List)]
	private List<ManufactureSortData> SortData = new List<ManufactureSortData>();

	public ManufactureSortData GetSortDataBySystemAndType(GameScene system,ItemShowType showType)
	{
		ManufactureSortData data = null;
		// The show type expands into an ordered list of item types, and the first type with an
		// entry for this system wins; the result is null when the show type is unknown or no type
		// matches.
		var showData = ItemShowTypeDB.Instance.GetShowTypeData(showType);
		if (showData != null)
		{
			for (int i = 0; i < showData.ItemTypes.Length; i++)
			{
				data = SortData.Find(m => m.SystemType == system && m.Type == showData.ItemTypes[i]);
				if (data != null)
					return data;
			}
		}
		return data;
	}
}

[Serializable]
public class ManufactureSortData
{
	public int Id;
	public GameScene SystemType;
	public ItemType Type;
	public int FirstId;

	public void CustomImport(Dictionary<string, string> rawData)
	{
		var systemStr = rawData["System"];
		// "1", "2" and "3" select the three manufacture scenes, and any other text, blank
		// included, gives GameScene.None.
		switch (systemStr)
		{
			case "1":
				SystemType = GameScene.ClothManufacture;
				break;
			case "2":
				SystemType = GameScene.ClothColouration;
				break;
			case "3":
				SystemType = GameScene.Evolution;
				break;
			default:
				SystemType = GameScene.None;
				break;
		}
	}
}
