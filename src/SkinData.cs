using UnityEngine;

/// <summary>
/// A skin tone the character's skin materials are tinted with.
/// </summary>
[System.Serializable]
public class SkinData
{
    public int id;
    public Color color = Color.white;
}
