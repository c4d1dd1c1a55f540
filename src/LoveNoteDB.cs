using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The love note: per boyfriend and note page the preferences (gifts he likes...) it can record.
/// </summary>
public class LoveNoteDB : SingletonVirtualDataBase<LoveNoteDB>
{
    [DbField(DbFieldType.List)]
    public List<LoveNote> LoveNotes = new List<LoveNote>();

    public List<LoveNote> GetLoveNotes(int boyfriendId, ELoveNoteType noteType)
    {
        return LoveNotes.FindAll(m => m.BoyFriendId == boyfriendId && m.NoteType == noteType);
    }

    /// <summary>
    /// Whether the note records infoId (a gift id for the gift page).
    /// </summary>
    public bool CheckLoveNote(int boyfriendId, ELoveNoteType noteType, int infoId)
    {
        return LoveNotes.Exists(m => m.BoyFriendId == boyfriendId && m.NoteType == noteType && m.Preference.InfoId == infoId);
    }
}

[Serializable]
public class LoveNote
{
    public int BoyFriendId;
    public ELoveNoteType NoteType;
    public PlayerPrefInfo Preference = new PlayerPrefInfo();
}

[Serializable]
public class PlayerPrefInfo
{
    public int InfoId;
    public string InfoName;
    public string IconName;
    public Color FontColor = Color.white;
}
