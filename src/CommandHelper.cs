using UnityEngine;

/// <summary>
/// Finds the behaviour of a scenario character that a command names.
/// </summary>
public static class CommandHelper
{
    public static CharacterBehaviorController GetBehavior(string targetName)
    {
        GameObject target = ScenarioController.Instance.GetCharacterByName(targetName);
        if (!target)
            return null;
        CharacterBehaviorController behavior = target.GetComponent<CharacterBehaviorController>();
        if (behavior == null)
            Logger.LogError("Can't find component CharacterBehaviorController in GameObject : " + targetName);
        return behavior;
    }
}
