/*
 * Scenario command that starts a named effect of the given type at a position and rotation through
 * ScenarioController.
 */
using UnityEngine;
using Otome;

[System.Serializable]
public class CommandPlayEffect : CommandBase
{
    [OtomeImport(false, Order = 5)]
    public string effectName;
    [OtomeImport(false, Order = 6)]
    public int effectType;
    [OtomeImport(false, Order = 7)]
    public Vector3 position;
    [OtomeImport(false, Order = 8)]
    public Vector3 rotation;

    public CommandPlayEffect()
    {
        type = CommandType.PlayEffect;
    }

    public override void Execute()
    {
        // The effect keeps playing until a StopEffect command names it.
        ScenarioController.Instance.PlayEffect(this);
        // Marked done right after starting, so the next command does not wait for the effect.
        State = CommandState.Done;
    }
}
