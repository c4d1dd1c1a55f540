/*
 * Scenario command that plays the named background music, or stops the music when the name is
 * empty. It then marks itself done and reports this to the scenario controller.
 */
using UnityEngine;
using Otome;

[System.Serializable]
public class CommandBGMControl : CommandBase
{
    [OtomeImport(false, Order = 5)]
    public string BGM;

    public CommandBGMControl()
    {
        type = CommandType.BGMControl;
    }
	public override void Execute ()
	{
		if(string.IsNullOrEmpty(BGM))
		{
			AudioController.Instance.StopBGM();
		}
		else
		{
			AudioController.Instance.PlayBGM(BGM,true,true);
		}
        State = CommandState.Done;

        ScenarioController.Instance.SetCommandDone(CommandType.BGMControl);
	}
	public override void Break ()
	{
	}
}
