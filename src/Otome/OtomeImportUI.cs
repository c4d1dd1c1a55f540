/*
 * Attribute carrying a UI type, a display name and a width for a member.
 */
using System;

namespace Otome
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public class OtomeImportUI : Attribute
	{
		public OtomeUIType UIType;
		public string Name;
		public float Width = 0;
	}
}
