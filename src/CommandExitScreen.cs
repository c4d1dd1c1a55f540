/*
 * Scenario command that moves a named character off the screen in the given direction at the given
 * speed, handing itself to the character's ExitScreen.
 */
using UnityEngine;
using Otome;

[System.Serializable]
public class CommandExitScreen : CommandBase
{
    [OtomeImport(false, Order = 5)]
    public string targetName;
    [OtomeImport(false, Order = 6)]
    public int direction;
    [OtomeImport(false, Order = 7)]
    public float speed;

    public CommandExitScreen()
    {
        type = CommandType.ExitScreen;
    }

    public override void Execute()
    {
        CharacterBehaviorController behavior = CommandHelper.GetBehavior(targetName);
        // If no character or behaviour is found, the command ends at once so the scenario does not
        // wait on it.
        if (behavior != null)
            behavior.ExitScreen(this);
        else
            State = CommandState.Done;
    }

    public override void Break()
    {
        CharacterBehaviorController behavior = CommandHelper.GetBehavior(targetName);
        if (behavior != null)
            behavior.BreakShotScreen();
    }
}
