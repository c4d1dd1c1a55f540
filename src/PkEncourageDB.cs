using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What each boyfriend says after a match, won or lost.
/// </summary>
public class PkEncourageDB : AutoImportDatabase
{
    [DbField(DbFieldType.List)]
    public List<PkEncourage> Encourages = new List<PkEncourage>();

    public PkEncourage GetEncourage(int boyfriendId)
    {
        return Encourages.Find(m => m.BoyFriendId == boyfriendId);
    }
}

[Serializable]
public class PkEncourage
{
    public int BoyFriendId;
    public string Icon;
    public string WinEncourage;
    public string LoseEncourage;
}
