/*
 * Holds one novice system's settings read by NoviceSystemDB: the normal and break start groups,
 * the last group, the trigger scene and level, and the pass and open flags.
 */
#region using

using UnityEngine;
using System;
using Protocols;

#endregion

[Serializable]
public sealed class NoviceSystemInfo
{
    #region variables

    public NoviceSystem System;
    public int StartGroup;
    public int BreakStartGroup;
    public int StartScaleGroup;
    public int FinishGroup;
    public int LastGroup;
    public GameScene TriggerScene;
    public int TriggerLevel;

    public bool IsPass;
    public bool IsOpen;

    #endregion
}
