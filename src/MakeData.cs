/*
 * Crafting recipe row: a product, a drawing paper, a gold cost and up to four material entries
 * built from a raw column dictionary.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MakeData
{
	public int ProductId;
	public int DrawingPaperId;
	public int ConsumeGold;
	public List<MaterialEntry> Materials;

    public MaterialEntry GetMaterialByIndex(int index)
    {
        // Any index at or past Count yields null instead of reaching the indexer.
        if (Materials.Count <= index)
            return null;
        return Materials[index];
    }

	public void CustomImport(Dictionary<string, string> rawData)
	{
		Materials = new List<MaterialEntry>();
		// Reads RawDressId1..4 with Count1..4; a blank id skips that slot and an id that parses to
		// 0 is dropped, so ids "5", "", "0", "7" give two materials.
		for (int i = 1; i <= 4; ++i)
		{
			if (!string.IsNullOrEmpty(rawData["RawDressId" + i]))
			{
				var entry = new MaterialEntry();
				entry?.ImportData(rawData["RawDressId" + i], rawData["Count" + i]);
				if (entry != null && entry.ItemId != 0)
					Materials.Add(entry);
			}
		}
	}
}
