/*
 * Scenario command that removes the named model through ScenarioController and finishes within the
 * same call.
 */
using UnityEngine;
using Otome;

[System.Serializable]
public class CommandRemoveModel : CommandBase
{
    [OtomeImport(false, Order = 5)]
    public string modelName;

    public CommandRemoveModel()
    {
        type = CommandType.RemoveModel;
    }

    public override void Execute()
    {
        ScenarioController.Instance.RemoveModel(modelName);
        State = CommandState.Done;
    }
}
