/*
 * Scenario command that jumps the scenario to the named tag.
 */
using UnityEngine;
using Otome;

[System.Serializable]
public class CommandSwitchToTag : CommandBase
{
    [OtomeImport(false, Order = 5)]
    public string tag;

    public CommandSwitchToTag()
    {
        type = CommandType.SwitchToTag;
    }

    public override void Execute()
    {
        // Done is set before the jump, so the command counts as finished whatever SwitchToTag does
        // next.
        State = CommandState.Done;
        ScenarioController.Instance.SwitchToTag(tag, false);
    }
}
