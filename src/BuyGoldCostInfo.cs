/*
 * Serializable entry linking a Time value to a diamond cost and the gold it gives.
 */
using System;

[Serializable]
public struct BuyGoldCostInfo
{
	public int Time;

	public int CostDiamondValue;

	public int CanGetGoldValeu;
}
