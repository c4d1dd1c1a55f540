/*
 * Separators shared by export and import: '|' between cells and ':' between a field name and its
 * value, plus marker strings.
 */
using System;

namespace Otome
{
	public class ImportConst
	{
		public static char Delimiter = '|';
		public static char KeyValueDelimiter = ':';
		public static char[] KeyValueDelimiterPara = new char[]{KeyValueDelimiter};
		public static string ElementBegin = "BEGIN";
		public static string ElementEnd = "END";

		public static string ScenarioVersion = "Version:0.9";
	}
}
