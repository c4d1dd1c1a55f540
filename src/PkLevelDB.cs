/*
 * Holds the clothing PK level rows and lists the style types that a level id uses. The rows are
 * reachable through a static Instance, set in Awake and cleared in OnDestroy.
 */
#region using

using UnityEngine;
using System.Collections.Generic;
using Protocols;
using System;

#endregion

/// <summary>
/// 服装pk等级的DB
/// </summary>
[System.Serializable]
public class PkLevelDB : AutoImportDatabase
{
    #region Fields.
    public static PkLevelDB Instance;
    [DbField(DbFieldType.List)]
    public List<PkLevelData> pkLevels = new List<PkLevelData>();

    #endregion //Fields.

    #region Public methods.

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Returns the first row with that Id, or null after logging an error.
    /// </summary>
    public PkLevelData GetDataById(int id)
    {
        var data = pkLevels.Find ((PkLevelData m) => {
            return m.Id == id; });

        if(data == null)
        {
            Logger.LogError ("Load PkLevelData faild id is " + id);
        }

        return data;
    }

    /// <summary>
    /// Needs an existing id, because the looked-up row is read without a null check. Styles with a
    /// positive value are added in a fixed order, mapping Lively to Vivacious, Lovely to Cute,
    /// Purity to Pure and Cooler to Cool. For example, Grace 5 and Sexy 2 with all others 0 give
    /// [Grace, Sexy].
    /// </summary>
    public List<StyleType> GetStyleTypeById(int id)
    {
        List<StyleType> styles = new List<StyleType> ();
        PkLevelData data = GetDataById (id);
        if(data.Gorgeous > 0)
        {
            styles.Add (StyleType.Gorgeous);
        }
        if(data.Simple > 0)
        {
            styles.Add (StyleType.Simple);
        }
        if(data.Grace > 0)
        {
            styles.Add (StyleType.Grace);
        }
        if(data.Lively > 0)
        {
            styles.Add (StyleType.Vivacious);
        }
        if(data.Mature > 0)
        {
            styles.Add (StyleType.Mature);
        }
        if (data.Lovely > 0)
        {
            styles.Add (StyleType.Cute);
        }
        if(data.Sexy > 0)
        {
            styles.Add (StyleType.Sexy);
        }
        if(data.Purity > 0)
        {
            styles.Add (StyleType.Pure);
        }
        if(data.Cooler > 0)
        {
            styles.Add (StyleType.Cool);
        }
        if(data.Warm > 0)
        {
            styles.Add (StyleType.Warm);
        }

        return styles;

    }

    #endregion //Public methods.

    #region Non-public methods.

    void OnDestroy()
    {
        Instance = null;
    }
    #endregion //Non-public methods.
}

[System.Serializable]
public class PkLevelData
{
    public string Name;

    public int Id;

    public string LevelDes;
    public int Gorgeous;

    public int Simple;

    public int Grace;

    public int Lively;

    public int Mature;

    public int Lovely;

    public int Sexy;

    public int Purity;

    public int Cooler;

    public int Warm;

    /// <summary>
    /// Reads the Style1 column into this field; the next field reads Style2 the same way.
    /// </summary>
    [DataField(DataFieldType.Read, FieldName = "Style1")]
    public ItemSpecialStyle FirstSpecialStyle;

    [DataField(DataFieldType.Read, FieldName = "Style2")]
    public ItemSpecialStyle SecondSpecialStyle;

}
