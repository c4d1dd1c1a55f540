/// <summary>
/// Layer indices: Default, TransparentFX, Water and UI sit at Unity's built-in layer numbers, and
/// the custom layers run from 8 to 16.
/// </summary>
public enum EGameLayer
{
	Default,
	TransparentFX,
	Water = 4,
	UI = 5,
	Player = 8,
	Effect,
	LogUI,
	AcceptRaycast,
	Loading,
	Effect_Cam,
	NoviceGuide,
	Tips,
	Background
}
