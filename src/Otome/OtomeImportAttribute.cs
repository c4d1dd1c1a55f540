/*
 * Marks fields for export and import: Order sorts plain fields ascending, and NewLine puts each
 * collection item on its own line.
 */
using System;

namespace Otome
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public class OtomeImportAttribute : Attribute
	{
		public int Order = 50;
		public bool NewLine;
		public string ShowName;
		public bool DynamicType;
		public OtomeImportAttribute(bool newLine = false)
		{
			NewLine = newLine;
		}
	}
}
