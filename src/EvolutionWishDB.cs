/*
 * Holds a serialized list of wish entries and answers lookups over it, either by evolve level or
 * by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EvolutionWishDB : SingletonVirtualDataBase<EvolutionWishDB>
{
	[SerializeField]
	[DbFieldAttribute(DbFieldType.List)]
	private List<EvolutionWishData> WishData = new List<EvolutionWishData>();

	public List<EvolutionWishData> GetWishsByLevel(int level)
	{
		// FindAll returns an empty list, not null, when no entry has that level.
		return WishData.FindAll(m => m.EvolveLevel == level);
	}

	public EvolutionWishData GetWishById(int id)
	{
		// Returns null when no id matches; with duplicate ids, the first entry in list order wins.
		return WishData.Find(m => m.Id == id);
	}
}

[Serializable]
public class EvolutionWishData
{
	public int Id;
	public int EvolveLevel;
	public int Percent;
	public int Gold;
	public int Diamond;
	public string Name;
}
