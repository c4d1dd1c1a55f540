using UnityEngine;
using Otome;

/// <summary>
/// Offers the player a choice: answer i shows the i-th of choices and goes on at the i-th of tags
/// (both lists split by ';').
/// </summary>
[System.Serializable]
public class CommandInsertBrance : CommandBase
{
    [OtomeImport(false, Order = 5)]
    public string choices;
    [OtomeImport(false, Order = 6)]
    public string tags;

    public CommandInsertBrance()
    {
        type = CommandType.InsertBranch;
    }

    public string[] Choices
    {
        get { return Split(choices); }
    }

    public string[] Tags
    {
        get { return Split(tags); }
    }

    private static string[] Split(string text)
    {
        return string.IsNullOrEmpty(text) ? new string[0] : text.Split(AbsDatabase.InnerColSeparator[0]);
    }

    public override void Execute()
    {
        ScenarioController.Instance.ShowBranchDialog(this);
    }
}
