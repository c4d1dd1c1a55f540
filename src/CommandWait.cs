using UnityEngine;
using Otome;

[System.Serializable]
public class CommandWait : CommandBase
{
    [OtomeImport(false, Order = 5)]
    public float time;

    public CommandWait()
    {
        type = CommandType.Wait;
    }

    public override void Execute()
    {
        // The controller's timer marks the command done when it runs out.
        ScenarioController.Instance.StartTimer(time);
    }

    public override void Break()
    {
        ScenarioController.Instance.BreakTimer();
    }
}
