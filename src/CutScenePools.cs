using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The events a cut scene fires, each at its frame.
/// </summary>
[Serializable]
public class CutSceneEventPool
{
    public List<CutSceneEventEntry> events = new List<CutSceneEventEntry>();
}

[Serializable]
public class CutSceneEventEntry
{
    public int frame;
    public CutSceneBaseEvent handler;
}

/// <summary>
/// The messages that halt a cut scene at their frame until handled.
/// </summary>
[Serializable]
public class InterruptPool
{
    public List<InterruptMessage> messages = new List<InterruptMessage>();
}

[Serializable]
public class InterruptMessage
{
    public int frame;
    public string methodName;
    public string param1;
    public string param2;
}

public class OtomeCutSceneController : MonoBehaviour
{
    public OtomeTake take = new OtomeTake();
}
