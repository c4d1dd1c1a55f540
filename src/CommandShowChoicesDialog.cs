using UnityEngine;
using Otome;

/// <summary>
/// Asks whether to take the level's challenge; either answer leaves the scenario, so the command
/// stays running.
/// </summary>
[System.Serializable]
public class CommandShowChoicesDialog : CommandBase
{
    public CommandShowChoicesDialog()
    {
        type = CommandType.ShowChoicesDialog;
    }

    public override void Execute()
    {
        ScenarioController.Instance.ShowChoicesDialog(this);
    }
}
