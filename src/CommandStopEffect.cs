/*
 * Scenario command that stops the named effect through ScenarioController's static StopEffect and
 * finishes immediately.
 */
using UnityEngine;
using Otome;

[System.Serializable]
public class CommandStopEffect : CommandBase
{
    [OtomeImport(false, Order = 5)]
    public string effectName;

    public CommandStopEffect()
    {
        type = CommandType.StopEffect;
    }

    public override void Execute()
    {
        ScenarioController.StopEffect(effectName);
        State = CommandState.Done;
    }
}
