/*
 * Looks up a character by name and passes this command to its AnimationController to play or to
 * stop the animation, logging a missing target or controller only on Execute.
 */
using System;
using Otome;
using UnityEngine;

[Serializable]
public class CommandPlayAnimation : CommandBase
{

	[OtomeImport(false, Order = 5)]
	public String targetName;
	[OtomeImport(false, Order = 6)]
	public int animationType;
	[OtomeImport(false, Order = 7)]
	public int motionState;
	[OtomeImport(false, Order = 8)]
	public float playSpeed;
	[OtomeImport(false, Order = 9)]
	public float delay;
	[OtomeImport(false, Order = 10)]
	public int replayTime;
	public CommandPlayAnimation()
	{
		type = CommandType.PlayAnimation;
	}

	public override void Execute()
	{
		GameObject target = ScenarioController.Instance.GetCharacterByName(targetName);
		if (target)
		{
			AnimationController animationController = target.GetComponent<AnimationController>();
			if (animationController != null)
				animationController.PlayAnimation(this);
			else
			{
				Logger.LogError(String.Format("[ANI] target {0} animation contorller is null", targetName));
			}
		}
		else
		{
			Logger.LogError(String.Format("[ANI] can not find target {0}", targetName));
		}
	}
	public string Dump()
	{
		// Casting to AnimationType prints the enum name when the value is defined and the plain
		// number otherwise; targetName and replayTime are not included.
		return String.Format("{0} Mtn {1} Spd {2} dl {3}", (AnimationType)animationType, motionState, playSpeed, delay);
	}
	public override void Break()
	{
		GameObject target = ScenarioController.Instance.GetCharacterByName(targetName);
		if (target)
		{
			AnimationController animationController = target.GetComponent<AnimationController>();
			if (animationController != null)
				animationController.BreakAnimation();
		}
	}
}
