/*
 * Keeps the NPC list and moves it to and from CSV. ImportData replaces the list with one NpcData
 * per remaining reader row. ExportData writes a six-column header row and then one row per NPC.
 * GetNpcDataById searches whatever list is currently loaded.
 */
#region using

using UnityEngine;
using System.Collections.Generic;

#endregion

/// <summary>
/// NPC信息
/// </summary>
[System.Serializable]
public class NpcDB : MonoBehaviour
{
    #region Fields.

    /// <summary>
    /// NPC列表
    /// </summary>
    public List<NpcData> Npcs = new List<NpcData>();

    #endregion //Fields.

    #region Public methods.
    /// <summary>
    /// Matches on mapId, not roleId, and returns the first hit. Returns null with a warning when
    /// nothing matches.
    /// </summary>
    public NpcData GetNpcDataById(int mapId)
    {
        var reslut = Npcs.Find((NpcData m) => {
            return m.mapId == mapId;
        });

        if (reslut == null)
        {
            Logger.LogWarning("The Npc data not found id is " + mapId);
        }

        return reslut;
    }

    public void ImportData(CSVReader reader)
    {
        // Clearing first means an import replaces the current list rather than appending to it.
        Npcs.Clear();

        while (reader.MoveNext())
        {
            NpcData info = new NpcData();
            info.ImportData(reader);

            Npcs.Add(info);
        }
    }

    public void ExportData(CSVReader reader)
    {
        reader.AddColumn("角色Id", true);
        reader.AddColumn("名称", true);
        reader.AddColumn("地图Id", true);
        reader.AddColumn("普通Ico", true);
        reader.AddColumn("通关Ico", true);
        reader.AddColumn("简介", true);

        reader.EndRow();

        foreach (var item in Npcs)
        {
            item.ExportData(reader);
        }
    }

    #endregion //Public methods.
}

[System.Serializable]
public class NpcData
{
    public string name;
    public int roleId;
    public string iconname;
    public string introdece;
    public Vector3 LocalPlacePos;

    public Sprite normalIco;
    public Sprite clearIco;
    public int mapId;
    //头像
    public Sprite Avatar;

	// NPC身上的Effect
	public GameObject Effect;

    public void ImportData(CSVReader reader)
    {
        // Reads from column 1 in the same order as the export header: role id, name, map id, two
        // icon names, then the introduction.
        int col = 1;
        roleId = reader.GetInt(col++);
        name = reader.GetString(col++);
        mapId = reader.GetInt(col++);
        string normal = reader.GetString(col++);
        string clear = reader.GetString(col++);
        introdece = reader.GetString(col++);
    }

    /// <summary>
    /// Needs normalIco and clearIco to be set, since their sprite names are written as the two icon
    /// columns.
    /// </summary>
    public void ExportData(CSVReader reader)
    {
        reader.AddColumn(roleId);
        reader.AddColumn(name, true);
        reader.AddColumn(mapId);
        reader.AddColumn(normalIco.name, true);
        reader.AddColumn(clearIco.name, true);
        reader.AddColumn(introdece, true);

        reader.EndRow();
    }
}
