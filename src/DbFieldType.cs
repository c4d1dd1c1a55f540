/*
 * Field shape, either a single value or a collection, with None at 0.
 */
using System;

public enum DbFieldType
{
	None,
	Array,
	List,
	Single
}
