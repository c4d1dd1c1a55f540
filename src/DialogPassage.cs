using System.Collections.Generic;
using Otome;

/// <summary>
/// One line of a scenario: who speaks, the 2D portraits on both sides, the voice, and the commands
/// run with it.
/// </summary>
[System.Serializable]
public class DialogPassage : OtomeImporter
{
    [OtomeImport(false, Order = 0)]
    public int id;
    [OtomeImport(false, Order = 1)]
    public string tag;
    [OtomeImport(false, Order = 2)]
    public string speaker;
    [OtomeImport(false, Order = 3)]
    public string content;
    [OtomeImport(false, Order = 4)]
    public string roleA;
    [OtomeImport(false, Order = 5)]
    public string ExpA;
    [OtomeImport(false, Order = 6)]
    public string roleB;
    [OtomeImport(false, Order = 7)]
    public string ExpB;
    [OtomeImport(false, Order = 8)]
    public string Voice;
    [OtomeImport(false, Order = 9)]
    public bool isAuto;
    [OtomeImport(false, Order = 10)]
    public bool isBreak;
    [OtomeImport(true)]
    public List<CommandBase> Command = new List<CommandBase>();
}
