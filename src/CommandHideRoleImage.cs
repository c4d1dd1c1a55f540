/*
 * Scenario command holding a role image position, imported at order six.
 */
using UnityEngine;
using Otome;

[System.Serializable]
public class CommandHideRoleImage : CommandBase
{
    [OtomeImport(false, Order = 6)]
    public int Position;
    public override void Execute()
    {

    }
}
