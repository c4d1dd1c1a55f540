using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scenario settings: the 2D portraits of the characters and the backgrounds a part picks by
/// backgroundIndex (1-based).
/// </summary>
public class ScenarioConfig : MonoBehaviour
{
    public List<ScenarioCharacter> Characters = new List<ScenarioCharacter>();
    public List<string> Backgrounds = new List<string>();
}

[System.Serializable]
public class ScenarioCharacter
{
    public string CharacName;
    public string AtlasName;
    public Vector3 FaceOffsetLeft;
    public Vector3 FaceOffsetRight;
}
