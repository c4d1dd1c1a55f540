/*
 * Scenario command holding a background name, imported at order five.
 */
using UnityEngine;
using Otome;

[System.Serializable]
public class CommandSet2DBackground : CommandBase {

    [OtomeImport(false, Order = 5)]
    public string BackgroundName;
    public override void Execute()
    {

    }

}
