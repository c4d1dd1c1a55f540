/*
 * The side a cloth piece covers, with Single at 0 and therefore the default.
 */
using System;

public enum EClothPart
{
	Single,
	Left,
	Right,
	Both
}
