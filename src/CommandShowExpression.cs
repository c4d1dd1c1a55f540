/*
 * Scenario command that shows an expression on a named character for a duration by passing itself
 * to the character's behaviour. A missing character ends the command at once.
 */
using UnityEngine;
using Otome;

[System.Serializable]
public class CommandShowExpression : CommandBase
{
    [OtomeImport(false, Order = 5)]
    public string targetName;
    [OtomeImport(false, Order = 6)]
    public string expressionName;
    [OtomeImport(false, Order = 7)]
    public int direction;
    [OtomeImport(false, Order = 8)]
    public float duration;

    public CommandShowExpression()
    {
        type = CommandType.ShowExpression;
    }

    public override void Execute()
    {
        CharacterBehaviorController behavior = CommandHelper.GetBehavior(targetName);
        if (behavior != null)
            behavior.ShowExpression(this);
        else
            State = CommandState.Done;
    }

    /// <summary>
    /// Looks the character up again by name rather than keeping the one Execute found, then calls
    /// BreakExpression.
    /// </summary>
    public override void Break()
    {
        CharacterBehaviorController behavior = CommandHelper.GetBehavior(targetName);
        if (behavior != null)
            behavior.BreakExpression();
    }
}
