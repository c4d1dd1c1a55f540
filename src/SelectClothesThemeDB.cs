/*
 * Holds clothes theme rows looked up by Id. CustomImport turns the raw "ThemeImage" cell into a
 * list of integer item ids.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

public class SelectClothesThemeDB : SingletonVirtualDataBase<SelectClothesThemeDB>
{
    [DbField(DbFieldType.List)]
    public List<SelectClothesThemeData> selectClothesThemeDatas = new List<SelectClothesThemeData>();

    /// <summary>
    /// Returns the first row with a matching Id, or logs a warning and returns null.
    /// </summary>
    public SelectClothesThemeData GetThemeDataById(int id)
    {
        SelectClothesThemeData data = null;
        data = selectClothesThemeDatas.Find(m => m.Id == id);
        if (data == null)
        {
            Logger.LogWarning(string.Format("SelectClothesThemeData not found by id {0}", id));
        }
        return data;
    }
}

[Serializable]
public class SelectClothesThemeData
{
    public int Id;
    public List<int> ThemeItems;
    public int ThemeId;
    public string ThemeName;

    public void CustomImport(Dictionary<string, string> rawData)
    {
        // Indexing the dictionary throws KeyNotFoundException when the "ThemeImage" column is
        // absent.
        string[] s = rawData["ThemeImage"].Split(';');

        ThemeItems = new List<int>();
        for (int i = 0; i < s.Length; i++)
        {
            // int.Parse throws FormatException on any non-integer piece, including the single
            // empty piece that an empty cell produces.
            ThemeItems.Add(int.Parse(s[i]));
        }

    }
}
