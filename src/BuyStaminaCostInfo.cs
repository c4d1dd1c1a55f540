/*
 * Serializable entry linking a Time value to a diamond cost and the stamina it gives.
 */
using System;

[Serializable]
public struct BuyStaminaCostInfo
{
	public int Time;

	public int CostDiamondValue;

	public int GetStaminaValue;
}
