using System;
using UnityEngine;

/// <summary>
/// The events a cut scene fires, each at its frame.
/// </summary>
[Serializable]
public class CutSceneEventPool
{
}

/// <summary>
/// The messages that halt a cut scene at their frame until handled.
/// </summary>
[Serializable]
public class InterruptPool
{
}

[Serializable]
public class InterruptMessage
{
}

public class OtomeCutSceneController : MonoBehaviour
{
}
