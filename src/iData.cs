using System;

/// <summary>
/// Common base of the entries a bag list shows (items, skills, quests); the list tells them apart by type.
/// </summary>
[Serializable]
public class iData
{
}
