using System.Collections.Generic;
using Otome;

/// <summary>
/// One scenario command. The script gives each its own class; a passage holds them as read, and
/// ScenarioController runs a fresh copy made by CreateCommandByType, Copy and ResumeSerializeData.
/// </summary>
[System.Serializable]
public class CommandBase : OtomeImporter
{
    [OtomeImport(false, Order = 0)]
    public CommandType type;
    [OtomeImport(false, Order = 1)]
    public bool isContinue;
    [System.NonSerialized]
    public CommandState State;
    public OtomeSerializeStuct serializeData = new OtomeSerializeStuct();

    public virtual void Execute()
    {
        State = CommandState.Done;
    }

    public virtual void Break()
    {
    }

    /// <summary>
    /// A command read from the script holds its values in its fields, one kept as a plain
    /// CommandBase only in its serialize data; either way they end in this copy's serialize data.
    /// </summary>
    public void Copy(CommandBase src)
    {
        type = src.type;
        isContinue = src.isContinue;
        if (src.GetType() != typeof(CommandBase))
        {
            OtomeSerializeOverrider.DoSerialize(src, src.GetType().Name, serializeData);
        }
        else
        {
            serializeData.identify = src.serializeData.identify;
            serializeData.list = new List<OtomeSerializeValuePair>(src.serializeData.list);
        }
    }

    public void ResumeSerializeData()
    {
        OtomeSerializeOverrider.DoDeserialize(this, serializeData);
    }

    /// <summary>
    /// A type without a command class gives null.
    /// </summary>
    public static CommandBase CreateCommandByType(CommandType type)
    {
        switch (type)
        {
            case CommandType.Wait: return new CommandWait();
            case CommandType.PlayAnimation: return new CommandPlayAnimation();
            case CommandType.ShowChoicesDialog: return new CommandShowChoicesDialog();
            case CommandType.PlayEffect: return new CommandPlayEffect();
            case CommandType.StopEffect: return new CommandStopEffect();
            case CommandType.ShowExpression: return new CommandShowExpression();
            case CommandType.InsertBranch: return new CommandInsertBrance();
            case CommandType.SwitchToTag: return new CommandSwitchToTag();
            case CommandType.CreateModel: return new CommandCreateModel();
            case CommandType.RemoveModel: return new CommandRemoveModel();
            case CommandType.CameraRotateAround: return new CommandCameraRotateAround();
            case CommandType.EnterScreen: return new CommandEnterScreen();
            case CommandType.ExitScreen: return new CommandExitScreen();
            case CommandType.BGMControl: return new CommandBGMControl();
        }
        return null;
    }
}
