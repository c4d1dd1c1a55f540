/*
 * Bit flags for axes that can be combined, so X | Z equals 5.
 */
using System;

[Flags]
public enum AxialComponent
{
	None = 0,
	X = 1,
	Y = 2,
	Z = 4
}
