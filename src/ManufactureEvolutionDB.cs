/*
 * Evolution table looked up by id, with a static Instance set in Awake. Each row carries a gold
 * cost, a percent, an evolve level, two linked item ids, and a material list built from raw
 * columns.
 */
using System;
using System.Collections.Generic;

public class ManufactureEvolutionDB : AutoImportDatabase
{
    public static ManufactureEvolutionDB Instance;
    [DbFieldAttribute(DbFieldType.List)]
    public List<EvolutionData> EvolutionDatas = new List<EvolutionData>();

    void Awake()
    {
        Instance = this;
    }

    public EvolutionData GetEvolutionDataById(int id)
    {
        return EvolutionDatas.Find(m => m.Id == id);
    }
    public int GetMaxLevelId(int id)
    {
        // An unknown id yields 0; a row at evolve level 3 returns its own id, and any other row
        // returns EvolveItem2, so a level-1 row with EvolveItem2 = 205 gives 205.
        var result = 0;
        var data = GetEvolutionDataById(id);
        if(data!=null)
        {
            if (data.EvolveLevel == 3)
                result = data.Id;
            else
            {
                result = data.EvolveItem2;
            }
        }
        return result;
    }
}
[Serializable]
public class EvolutionData
{
    public int Id;
    public int CostGold;
    public int Percent;
    public int EvolveLevel;
    public int EvolveItem1;
    public int EvolveItem2;
    public List<MaterialEntry> Materials;

    public void CustomImport(Dictionary<string, string> rawData)
    {
        Materials = new List<MaterialEntry>();
        // Up to two evolve materials are read, each skipped when its id column is blank, and an
        // optional raw item is added last, so Materials holds zero to three entries in that order.
        for (int i = 1; i <= 2; ++i)
        {
            if (!string.IsNullOrEmpty(rawData["EvolveMaterialId" + i]))
            {
                MaterialEntry entry = new MaterialEntry();
                entry.ImportData(rawData["EvolveMaterialId" + i], rawData["Count" + i]);
                Materials.Add(entry);
            }
        }
        if(!string.IsNullOrEmpty(rawData["EvolveRawItem"]))
        {
            MaterialEntry entry = new MaterialEntry();
            entry.ImportData(rawData["EvolveRawItem"], rawData["RawCount"]);
            Materials.Add(entry);
        }
    }
}
