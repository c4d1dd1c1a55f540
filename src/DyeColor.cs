/*
 * Serializable pairing of a dye index with its background color string.
 */
using System;

[Serializable]
public class DyeColor
{
	public int index;
	public string colorbg;
}
