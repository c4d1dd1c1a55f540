/*
 * Scenario command that brings a named character onto the screen. Execute finds the character's
 * CharacterBehaviorController through CommandHelper and passes it the whole command with target
 * position, direction and speed. A missing character or component ends the command at once.
 */
using UnityEngine;
using Otome;

[System.Serializable]
public class CommandEnterScreen : CommandBase
{
    [OtomeImport(false, Order = 5)]
    public string targetName;
    [OtomeImport(false, Order = 6)]
    public Vector3 targetPosition;
    [OtomeImport(false, Order = 7)]
    public int direction;
    [OtomeImport(false, Order = 8)]
    public float speed;

    public CommandEnterScreen()
    {
        type = CommandType.EnterScreen;
    }

    public override void Execute()
    {
        CharacterBehaviorController behavior = CommandHelper.GetBehavior(targetName);
        if (behavior != null)
            behavior.EnterScreen(this);
        else
            State = CommandState.Done;
    }

    /// <summary>
    /// Uses the same BreakShotScreen as the exit command.
    /// </summary>
    public override void Break()
    {
        CharacterBehaviorController behavior = CommandHelper.GetBehavior(targetName);
        if (behavior != null)
            behavior.BreakShotScreen();
    }
}
