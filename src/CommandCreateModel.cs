/*
 * Scenario command carrying the model name, on-body flag and world position and rotation, all
 * passed to ScenarioController.CreateModel as the whole command.
 */
using UnityEngine;
using Otome;

[System.Serializable]
public class CommandCreateModel : CommandBase
{
    [OtomeImport(false, Order = 5)]
    public string modelName;
    [OtomeImport(false, Order = 6)]
    public bool isOnBody;
    [OtomeImport(false, Order = 7)]
    public Vector3 worldPosition;
    [OtomeImport(false, Order = 8)]
    public Vector3 worldRotate;

    public CommandCreateModel()
    {
        type = CommandType.CreateModel;
    }

    public override void Execute()
    {
        // CreateModel marks the command done itself.
        ScenarioController.Instance.CreateModel(this);
    }
}
