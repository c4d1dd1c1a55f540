/*
 * Holds area rows loaded from a CSV table and looks them up by map id. AreaDB.ImportData clears
 * the list and then builds one Areadata per row until the reader runs out. ExportData writes a
 * four-column header row first, then asks each Areadata to write its own row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AreaDB : MonoBehaviour
{
    public List<Areadata> allLocalAreadata = new List<Areadata>();

    /// <summary>
    /// Returns the first entry whose mapId matches; when none does, it logs an error and returns
    /// null, so callers must check the result.
    /// </summary>
    public Areadata GetAreaDataById(int mapId)
    {
        Areadata data = allLocalAreadata.Find(m=>m.mapId == mapId);
        if (data == null)
        {
            Logger.LogError("The Npc data not found id is " + mapId);
        }
        return data;
    }

    public void ImportData(CSVReader reader)
    {
        // Clearing first means a repeated import replaces the table instead of appending to it.
        allLocalAreadata.Clear();
        while (reader.MoveNext())
        {
            Areadata data = new Areadata();
            data.ImportData(reader);
            allLocalAreadata.Add(data);
        }
    }

    public void ExportData(CSVReader reader)
    {
        reader.AddColumn("角色Id", true);
        reader.AddColumn("名称", true);
        reader.AddColumn("通关Ico", true);
        reader.AddColumn("简介", true);
        reader.EndRow();

        foreach (var item in allLocalAreadata)
        {
            item.ExportData(reader);
        }
    }
}
/// <summary>
/// Only roleId, name, mapId and introdece go through the CSV methods; the remaining fields are not
/// read or written there.
/// </summary>
[Serializable]
public class Areadata
{
    public string name;
    public Color nameColor;
    public string NameBgSprite;

    public int roleId;
    public string iconname;
    public string introdece;
    public int mapId;
    public GameObject Effect;

    #region  Export
    public void ImportData(CSVReader reader)
    {
        // Reading starts at column index 1, and the field order roleId, name, mapId, introdece is
        // the same order ExportData writes them in.
        int col = 1;
        roleId = reader.GetInt(col++);
        name = reader.GetString(col++);
        mapId = reader.GetInt(col++);
        introdece = reader.GetString(col++);
    }


    public void ExportData(CSVReader reader)
    {
        reader.AddColumn(roleId);
        reader.AddColumn(name, true);
        reader.AddColumn(mapId);
        reader.AddColumn(introdece, true);
        reader.EndRow();
    }

    #endregion
}
