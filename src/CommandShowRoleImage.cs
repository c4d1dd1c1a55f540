/*
 * Scenario command holding a texture name and a position, imported at orders five and six.
 */
using UnityEngine;
using Otome;

[System.Serializable]
public class CommandShowRoleImage : CommandBase
{
    [OtomeImport(false, Order = 5)]
    public string TextureName;
    [OtomeImport(false, Order = 6)]
    public int Position;


    public override void Execute()
    {

    }
}
