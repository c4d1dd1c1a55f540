/*
 * Holds the match title table, loaded as a list of MatchTitleData rows, and looks titles up by Id.
 */
using System.Collections.Generic;

using UnityEngine;

public class MatchTitleDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)]
    public List<MatchTitleData> Titles = new List<MatchTitleData>();

    public MatchTitleData GetPKTitleDataById(int id)
    {
        // List.Find returns the first row whose Id matches, or null when none does.
        return Titles.Find(m =>
            {
                return m.Id == id;
            });
    }
}


[System.Serializable]
public class MatchTitleData
{
    public int Id;
    public string Name;
    public int Star;
    public int Grade;
    public int MaxGrade;

    public int Gold;
    public int Diamond;
    public int PkPoint;

    public string AtlasName;
    public string IconName;
}
