/*
 * Effect theme database in which each imported theme row becomes one part entry holding up to five
 * level entries, and each level lists three materials. Lookups go from theme to part to level:
 * GetEffectPartData finds a part by theme id and int position, and GetEffectLevelData adds the
 * level step. GetScrollInfo runs the other way, mapping a scroll item back to its theme id and
 * position. Instance is set in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ManufactureEffectDB : AutoImportDatabase
{
    public static ManufactureEffectDB Instance;
    [DbFieldAttribute(DbFieldType.List)]
    public List<EffectThemeData> EffectThemes = new List<EffectThemeData>();



    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// effectId and position stay unchanged when no part uses the scroll; when several parts do,
    /// the last match in list order wins, because neither loop stops early.
    /// </summary>
    public void GetScrollInfo(int itemId, ref int effectId, ref int position)
    {
        foreach (var data in EffectThemes)
        {
            foreach (var part in data.Parts)
            {
                if (part.ScrollId == itemId)
                {
                    effectId = data.Id;
                    // The position is the ItemType cast to int, the same encoding that
                    // GetEffectPartData and GetEffectLevel accept.
                    position = (int)part.Part;
                }
            }
        }
    }

    /// <summary>
    /// A theme is returned only when it has the id and also a part of the given type, so a theme
    /// with that id but no such part gives null; among duplicate ids, the first match in list order
    /// is returned.
    /// </summary>
    public EffectThemeData GetEffectThemeDataById(int id,ItemType part)
    {
        foreach (var data in EffectThemes)
        {
            foreach (var item in data.Parts)
            {
                if (data.Id == id&&item.Part==part)
                {
                    return data;
                }
            }
           
        }
        return null;
    }

    /// <summary>
    /// Scans every theme and part and returns the first part whose theme id and int-cast type both
    /// match, or null.
    /// </summary>
    public EffectPartEntry GetEffectPartData(int themeId,int position)
    {
        foreach (var data in EffectThemes)
        {
            foreach (var item in data.Parts)
            {
                if (data.Id == themeId&&(int)item.Part==position)
                {
                    return item;
                }
            }
        }
        return null;
    }

    public EffectLevelEntry GetEffectLevelData(int themeId, int position,int level)
    {
        // null comes back both when the part is missing and when the part has no entry for that
        // level.
        var part = GetEffectPartData(themeId, position);
        if(part!=null)
            return part.GetEffectLevelByLevel(level);
        return null;
    }
}

/// <summary>
/// One imported theme row; CustomImport builds Parts with a single entry, so the part-type lookups
/// below can match only that entry's type.
/// </summary>
[Serializable]
public class EffectThemeData
{
    public string Title;
    public int ReadId;
    public int Id;
    public string Describe;
    public string AtlasName;
    public string IconName;
    public string Source;
    public List<EffectPartEntry> Parts;

    public int GetUpgradeCostGold(int position,int level)
    {
        // -1 stands for a missing part or level, so callers test for it before treating the result
        // as a gold amount.
        var effect=GetEffectLevel(position, level);
        if (effect != null)
            return effect.CostGold;
        return -1;
    }
    public EffectLevelEntry GetEffectLevel(int position , int level)
    {
        // The int position is cast back to ItemType, matching the value that GetScrollInfo
        // produces.
        var effectPart = GetEffectPartByType((ItemType)position);
        if (effectPart != null)
            return effectPart.GetEffectLevelByLevel(level);
       
        return null;
    }

    public EffectPartEntry GetEffectPartByType(ItemType type)
    {
        return Parts.Find(m => m.Part == type);
    }
    public void CustomImport(Dictionary<string, string> rawData)
    {
        // Parts is replaced, not appended to, so a repeated import leaves only this row's part.
        Parts = new List<EffectPartEntry>();
        var entry = new EffectPartEntry();
        entry.ImportData(rawData);
        Parts.Add(entry);
    }
}

[Serializable]
public class EffectPartEntry
{
    public ItemType Part;   //部位 类型
    public int ScrollId;    //卷轴ID
    public List<EffectLevelEntry> Effects;

    public EffectLevelEntry GetEffectLevelByLevel(int level)
    {
        // Returns the first entry with that level, or null when there is none.
        return Effects.Find(m => m.Level == level);
    }
    public void ImportData(Dictionary<string,string> rawData)
    {
        // ItemType and ScrollID must parse as integers; int.Parse throws on blank or non-numeric
        // text, while the level slots below may be blank.
        Part = (ItemType)int.Parse(rawData["ItemType"]);
        ScrollId = int.Parse(rawData["ScrollID"]);
        Effects = new List<EffectLevelEntry>();
        // Level slots 1..5 are optional, and a blank EffectName skips its slot; for example, names
        // only in slots 1 and 3 give two entries, read from Level1 and Level3.
        for (int i = 1; i <= 5; i++)
        {
            if (!string.IsNullOrEmpty(rawData["EffectName" + i]))
            {
                EffectLevelEntry effect = new EffectLevelEntry();
                effect.ImportData(rawData, i);
                Effects.Add(effect);
            }
        }
    }
}

[Serializable]
public class EffectLevelEntry
{
    public string EffectName;
    public int Level;
    public int CostGold;
    public List<MaterialEntry> Materials ;

    public GameObject LoadEffect()
    {
        // A warning is logged when nothing loads, and the result is returned either way.
        var go = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, EffectName);
        if (!go)
            Logger.LogWarning("Load clothingEffect failed name is " + EffectName);
        return go;
    }
    public void ImportData(Dictionary<string,string> rawData,int number)
    {
        EffectName = rawData["EffectName" + number];
        Level = int.Parse(rawData["Level" + number]);
        CostGold = int.Parse(rawData["CostGold" + number]);
        // Adds three materials in a fixed order of material, tool and crystal; no slot is skipped,
        // so every id and count column must hold a number.
        Materials = new List<MaterialEntry>();
        MaterialEntry mat = new MaterialEntry();
        mat.ImportData(rawData["MaterialId"+number], rawData["MaterialCount" + number]);
        Materials.Add(mat);

        mat = new MaterialEntry();
        mat.ImportData(rawData["ToolId" + number], rawData["ToolCount" + number]);
        Materials.Add(mat);

        mat = new MaterialEntry();
        mat.ImportData(rawData["CrystalId" + number], rawData["CrystalCount" + number]);
        Materials.Add(mat);
    }
}

[Serializable]
public class MaterialEntry
{
    public int ItemId;
    public int Count;

    public void ImportData(CSVReader reader, ref int col)
    {
        // Reads the id and then the count from consecutive columns and advances col by two, so
        // reads can be chained along one row.
        ItemId = reader.GetInt(col++);
        Count = reader.GetInt(col++);
    }

    public void ImportData(string id,string count)
    {
        // Both strings go through int.Parse, which throws on empty or non-numeric text.
        ItemId = int.Parse(id);
        Count = int.Parse(count);
    }
}
