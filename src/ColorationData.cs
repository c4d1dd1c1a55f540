/*
 * Serializable record of one coloration entry: a product with its button color and dye id, a gold
 * cost, a dye count, and two materials that each have an id, button color and dye id.
 */
using System;

[Serializable]
public class ColorationData
{
	public int Id;
	public int ProductId;
	public int ProductButtonColor;
	public int ProductDyeId;
	public int CostGold;
	public int DyeCount;
	public int Material1Id;
	public int Material1ButtonColor;
	public int Material1DyeId;
	public int Material2Id;
	public int Material2ButtonColor;
	public int Material2DyeId;
}
