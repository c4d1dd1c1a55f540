using System.Collections.Generic;
using UnityEngine;
using Otome;

/// <summary>
/// One part of a scenario script: its scene, background, music and characters, and its passages
/// played in order.
/// </summary>
[System.Serializable]
public class DialogPart : OtomeImporter
{
    [OtomeImport(false, Order = 0)]
    public int id;
    [OtomeImport(false, Order = 1)]
    public string tag;
    [OtomeImport(false, Order = 2)]
    public string sceneName;
    [OtomeImport(false, Order = 3)]
    public int backgroundIndex;
    [OtomeImport(false, Order = 4)]
    public string BGM;
    [OtomeImport(false, Order = 5)]
    public bool FadeIn;
    [OtomeImport(false, Order = 6)]
    public Vector3 mainRolePosition;
    [OtomeImport(false, Order = 7)]
    public Vector3 mainRoleRotate;
    [OtomeImport(true)]
    public List<CharacterData> Character = new List<CharacterData>();
    [OtomeImport(true)]
    public List<DialogPassage> Passage = new List<DialogPassage>();

    public DialogPassage GetPassageById(int passageId)
    {
        return Passage.Find(m => m.id == passageId);
    }
}
