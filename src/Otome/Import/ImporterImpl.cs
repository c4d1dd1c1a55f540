/*
 * Turns objects into delimited text and back by reflecting on their public fields marked with
 * OtomeImportAttribute. Export writes a header cell with the object's name, then "name:value|"
 * cells: plain fields sorted by Order, then one cell per item of each generic collection. Items of
 * OtomeImporter subclasses export themselves under the collection's field name. Import walks
 * CSVReader rows cell by cell and keeps a stack of the objects being filled: a header cell naming
 * a collection of importers creates and pushes a new element, and _SeekField pops back to
 * whichever object owns each later field name. ValToString and ChangeType must agree on each
 * value's text form.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

namespace Otome.Import
{
	public class ImporterImpl
	{
		/// <summary>
		/// Orders by ascending Order. List.Sort is not stable, so fields sharing an Order (50 by
		/// default) may come out in any relative order.
		/// </summary>
		static int _ExportOrderCompare(KeyValuePair<int,FieldInfo> left, KeyValuePair<int,FieldInfo> right)
		{
			return left.Key > right.Key ? 1 : (left.Key == right.Key ? 0 : -1 );
		}

		public static string Export(object obj, string objName = null)
		{
			StringBuilder sb = new StringBuilder();
			Type t = obj.GetType();

			sb.AppendFormat("{0}{1}",objName != null ? objName : t.Name, ImportConst.Delimiter.ToString());

			List<FieldInfo> listGenerics = new List<FieldInfo>();
			List<FieldInfo> listGenericsNewLine = new List<FieldInfo>();
			List< KeyValuePair<int, FieldInfo> > listNonGeneric = new List<KeyValuePair<int, FieldInfo>>();
			// GetMembers lists only public members, so non-public marked fields are never
			// exported.
			foreach( MemberInfo info in t.GetMembers())
			{
				object[] attrs = info.GetCustomAttributes(typeof(OtomeImportAttribute),true);
				if (attrs.Length == 0)
					continue;
					
				FieldInfo fieldInfo = null;
				OtomeImportAttribute otomeAttr = null;
				// The attribute may sit on any kind of member; a marked property or method fails
				// the FieldInfo cast and is logged and skipped.
				try
				{
					fieldInfo = (FieldInfo)info;
					otomeAttr = attrs[0] as OtomeImportAttribute;
				}
				catch(Exception e)
				{
					Logger.LogError("[OtomeImporter] Exporting [{0}] failed! Cannot cast to FieldInfo. {1}", info.Name, e.Message);
					continue;
				}

				// NewLine only affects generic fields; on any other field it is ignored and the
				// field is sorted with the plain ones.
				if (otomeAttr.NewLine && fieldInfo.FieldType.IsGenericType)
					listGenericsNewLine.Add(fieldInfo);
				else if (fieldInfo.FieldType.IsGenericType)
					listGenerics.Add(fieldInfo);
				else
					listNonGeneric.Add ( new KeyValuePair<int, FieldInfo>(otomeAttr.Order, fieldInfo) );
			}

			listNonGeneric.Sort(_ExportOrderCompare);
			foreach( KeyValuePair<int, FieldInfo> field in listNonGeneric)
				sb.Append( _ExportField(field.Value, obj));

			foreach( FieldInfo field in listGenerics)
			{
				IEnumerable enumerator = field.GetValue(obj) as IEnumerable;
				foreach( object generic in enumerator)
				{
					// IsSubclassOf is false for an item whose type is exactly OtomeImporter, so
					// such items are written through ToString like plain values.
					if (generic.GetType().IsSubclassOf(typeof(OtomeImporter)))
					{
						OtomeImporter imp = generic as OtomeImporter;
						// The nested export starts with the collection's field name as a bare
						// header cell, which Import uses to create and push a new element.
						sb.Append(imp.Export(field.Name));
					}
					else
						sb.Append( _ExportFieldInner(field.Name, generic));
				}
			}

			bool exportedSpace = false;
			foreach( FieldInfo field in listGenericsNewLine)
			{
				IEnumerable enumerator = field.GetValue(obj) as IEnumerable;
				foreach( object generic in enumerator)
				{
					exportedSpace = true;
					if (generic.GetType().IsSubclassOf(typeof(OtomeImporter)))
					{
						OtomeImporter imp = generic as OtomeImporter;
						sb.AppendFormat("\n{0}",imp.Export(field.Name));
					}
					else
						sb.AppendFormat("\n{0}",_ExportFieldInner(field.Name, generic));
				}
			}

			// The trailing newline is added only when some new-line item was written, so the next
			// record starts on its own line.
			if (exportedSpace)
				sb.Append("\n");

			return sb.ToString();
		}
		
		private static string _ExportField(FieldInfo info, object obj)
		{
			return _ExportFieldInner(info.Name, info.GetValue(obj));
		}
		
		private static string _ExportFieldInner(string name, object val)
		{
			// For example, name "hp" and value 10 give "hp:10|".
			string ret = string.Format("{0}{1}{2}{3}",name,ImportConst.KeyValueDelimiter, ValToString(val),ImportConst.Delimiter.ToString());

			return ret;
		}

		public static bool Import(CSVReader reader, object objIn)
		{
			Stack<ObjRecursion> kvpStack = new Stack<ObjRecursion>();
			// The root sits at the bottom of the stack under its type name and is never left
			// popped, since _SeekField restores the stack whenever it would empty it.
			kvpStack.Push(new ObjRecursion(){obj=objIn,name=objIn.GetType().Name});
			
			// The do/while reads the current row before MoveNext, so the reader must already be
			// positioned on the first row.
			do
			{
				IEnumerable listPara = reader.GetCurRow();
				foreach(string para in listPara)
				{
					// Empty cells, such as the one after a row's final '|', are skipped.
					if (para == null || string.Empty == para)
						continue;

					string name;
					string typeName;
					// Splits at the first ':' only: "hp:10" gives name "hp" and value "10", while
					// a header cell "Items" gives value null. The out variable typeName receives
					// that value text.
					_GetPropertyNameAndValue(para, out name, out typeName);

					FieldInfo info = null;
					if (!_SeekField(ref kvpStack, name, out info))
						continue;

					// Read after _SeekField, which may have popped the stack to the object that
					// owns the field.
					object obj = kvpStack.Peek().obj;

					if (info == null)
					{
						Logger.LogError("Can not import field {0} in obj {1}, type is not generic!", name, obj);
						continue;
					}

					Type propertyType = info.FieldType;
					if (propertyType.IsGenericType)
					{
						// Collections must implement IList so that elements can be appended; a
						// generic field of any other kind is logged and skipped.
						IList list = info.GetValue(obj) as IList;
						if( list == null)
						{
							Logger.LogError("Only support List collection. {0} type is {1} import failed!",info.Name,info.FieldType);
							continue;
						}
						
						propertyType = info.FieldType.GetGenericArguments()[0];
						if (propertyType.IsSubclassOf(typeof(OtomeImporter)))
						{
							// A value after a collection name is taken as a type name and matched
							// case-insensitively; if no such type is found, the declared element
							// type is used.
							if (typeName != null)
							{
								Type type = Type.GetType(typeName, false, true);
								if (type != null)
									propertyType = type;
							}

							// Needs a parameterless constructor. The new element is pushed so that
							// the following cells fill its fields, and it is already in the list
							// before any of them are set.
							OtomeImporter importer = Activator.CreateInstance(propertyType) as OtomeImporter;
							kvpStack.Push(new ObjRecursion(){obj=importer, name=info.Name});

							list.Add(importer);
						}
						else
						{
							try
							{
								// Other element types gain one entry per cell; for example,
								// "Tags:a" then "Tags:b" append "a" and "b" to a List<string>.
								object val = ChangeType(typeName, propertyType);
								list.Add(val);
							}
							catch (Exception e)
							{
								Logger.LogError("[OtomeImporter] Importing [{0}] failed! Convert [{1}] [{2}] failed! {3}", para, propertyType, typeName, e.Message );
								continue;
							}
						}
					}
					else
					{
						// A non-collection field needs a value, so a bare name cell is logged and
						// skipped.
						if (typeName == null)
						{
							Logger.LogError("Can not import field {0} in obj {1}, type is not generic!", name, obj);
							continue;
						}

						try
						{
							object val = ChangeType(typeName, propertyType);
							info.SetValue(obj, val);
						}
						catch (Exception e)
						{
							Logger.LogError("[OtomeImporter] Importing [{0}] failed! Convert [{1}] [{2}] failed! {3}", para,propertyType, typeName, e.Message );
							continue;
						}
					}
				}
			}while (reader.MoveNext());
			
			// Conversion failures are only logged, so the result is true whenever the rows are
			// read through.
			return true;
		}
		
		/// <summary>
		/// Decides which stacked object owns the field called name and leaves that object on top.
		/// The stack is passed by ref because the restore path replaces it.
		/// </summary>
		private static bool _SeekField(ref Stack<ObjRecursion> objStack, string name, out FieldInfo parseField)
		{
			parseField = null;

			object obj = objStack.Peek().obj;
			string objName = objStack.Peek().name;
			Type objType = obj.GetType();
			parseField = objType.GetField(name, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);

			if (parseField == null)
			{
				// With only the root left there is nothing to unwind: the cell is skipped, with a
				// warning unless the name is ScenarioDB's type name.
				if (objStack.Count == 1)
				{
					if (name != typeof(ScenarioDB).Name)
						Logger.LogWarning(string.Format ("Can not import field {0} in obj {1}", name, obj));
					return false;
				}
				else if (name == objName)
				{
					// A header cell repeating the current element's own name starts its next
					// sibling, so the code pops back to the parent, whose collection field of that
					// name creates the new element. If the parent lacks that field, parseField
					// stays null and the caller logs the cell.
					objStack.Pop();
					obj = objStack.Peek().obj;
					objName = objStack.Peek().name;
					objType = obj.GetType();
					parseField = objType.GetField(name, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
				}
				else
				{
					// The Stack constructor copies in pop order, which reverses the stack; copying
					// the backup again at the restore below reverses it back to the original
					// order.
					Stack<ObjRecursion> stackBk = new Stack<ObjRecursion>(objStack);
					// Unwinds toward the root until some object has the field; when one is found,
					// the popped levels stay removed.
					while (objStack.Count > 0)
					{
						Type t = objStack.Peek().obj.GetType();
						parseField = t.GetField(name, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
						if (parseField != null)
						{
							obj = objStack.Peek().obj;
							objName = objStack.Peek().name;
							objType = obj.GetType(); 
							break;
						}

						objStack.Pop();
					}

					if (objStack.Count == 0)
					{
						Logger.LogError("Can not import field {0} in obj {1}", name, obj);
						objStack = new Stack<ObjRecursion>(stackBk);
						obj = objStack.Peek().obj;
						objName = objStack.Peek().name;
						objType = obj.GetType();
						return false;
					}
				}
			}

			return true;
		}
		
		private static bool _GetPropertyNameAndValue(string para, out string name, out string val)
		{
			// A count of 2 keeps any later ':' in the value, so "items:2::a:1,::" gives name
			// "items" and value "2::a:1,::".
			string[] splitted = para.Split(ImportConst.KeyValueDelimiterPara,2);
			if (splitted.Length == 2)
			{
				name = splitted[0];
				val = splitted[1];
				return true;
			}

			name = splitted[0];
			val = null;
			return false;
		}

		/// <summary>
		/// One stack level holds the object being filled and the name it was entered under: its
		/// type name for the root, or the collection field name for elements. _SeekField compares
		/// that name with header cells.
		/// </summary>
		private struct ObjRecursion
		{
			public object obj;
			public string name;
		}
		
		/// <summary>
		/// Parses text written by ValToString into a value of properType; every failure is logged
		/// and turned into null instead of an exception.
		/// </summary>
		public static object ChangeType( string val, Type properType)
		{
			try
			{
				// Enum.Parse accepts member names, matched case-sensitively, or numeric text.
				if (properType.IsEnum)
					return Enum.Parse(properType, val);
				else if (properType == typeof(UnityEngine.Vector3))
				{
					UnityEngine.Vector3 v = new UnityEngine.Vector3();
					// Expects "x,y,z", for example "1,2.5,3"; fewer than three parts throws, so
					// the result is null.
					string[] splitted = val.Split(new char[]{','});
					// Parsed with the invariant culture, as ValToString formats it.
					v.x= (float)Convert.ToDouble(splitted[0], CultureInfo.InvariantCulture);
					v.y= (float)Convert.ToDouble(splitted[1], CultureInfo.InvariantCulture);
					v.z= (float)Convert.ToDouble(splitted[2], CultureInfo.InvariantCulture);
					return v;
				}
				else if (properType == typeof(UnityEngine.Vector3[]))
				{
					// Only one vector is held, matching ValToString, which writes only the first
					// element; text that does not split into three parts leaves that vector at
					// zero.
					UnityEngine.Vector3[] vRet = new UnityEngine.Vector3[1];
					UnityEngine.Vector3 v = new UnityEngine.Vector3();
					string[] splitted = val.Split(new char[]{','});
					if (splitted.Length == 3)
					{
						v.x= (float)Convert.ToDouble(splitted[0], CultureInfo.InvariantCulture);
						v.y= (float)Convert.ToDouble(splitted[1], CultureInfo.InvariantCulture);
						v.z= (float)Convert.ToDouble(splitted[2], CultureInfo.InvariantCulture);
					}
					
					vRet[0] = v;
					return vRet;
				}
				else if (properType.IsArray)
				{
					Type eleType = properType.GetElementType();
					// The format is "N::field:value,...::...". For example, "2::a:1,::a:3,::"
					// splits into "2", "a:1," and "a:3,", giving two elements with a set to 1 and
					// 3. Empty text gives a zero-length array.
					string[] splittedArray = val.Split(new string[]{"::"},System.StringSplitOptions.RemoveEmptyEntries);
					int total = 0;
					if (splittedArray.Length > 0)
						total = Convert.ToInt32(splittedArray[0]);

					Array retArray = Array.CreateInstance(eleType, total);

					Dictionary<string, string> dicValues = new Dictionary<string, string>();
					for( int i= 1; i <= total; ++i)
					{
						// Each element needs a parameterless constructor; fields not named in the
						// text keep their constructed values.
						object obj = Activator.CreateInstance(eleType);
						retArray.SetValue(obj, i - 1);

						dicValues.Clear();
						string para = splittedArray[i];
						string[] splitted = para.Split(new char[]{','},System.StringSplitOptions.RemoveEmptyEntries);
						foreach(string spl in splitted)
						{
							// Pairs split on every ':', so a value containing ':' has more than
							// two parts and is logged and dropped.
							string[] sevitts = spl.Split(new char[]{':'});
							if (sevitts.Length != 2)
								Logger.LogError("Import {0} failed",spl);
							else
								dicValues [ sevitts[0] ] = sevitts[1];
						}
						
						if (dicValues.Count > 0)
						{
							// Fields are matched by the keys of fieldNeedToSerialize, and each
							// value is converted by recursing into ChangeType with the field's
							// type.
							SpeedUpRecorder eleRecorder = ReflectionSpeedUp.GetSpeedUpRecorder(eleType);
							foreach( KeyValuePair<string, FieldInfo> fInfo in eleRecorder.fieldNeedToSerialize)
							{
								string strVal = null;
								FieldInfo fField = fInfo.Value;
								if (dicValues.TryGetValue(fInfo.Key, out strVal))
									fField.SetValue(obj, ChangeType(strVal, fField.FieldType));
							}
						}
					}

					return retArray;
				}
				else
					return Convert.ChangeType(val,properType);
			}
			catch( Exception e)
			{
				Logger.LogError("Convert {0} to type {1} failed. {2}",val,properType, e.Message);
				return null;
			}
		}
		
		/// <summary>
		/// Writes the text form that ChangeType reads back; null becomes an empty string.
		/// </summary>
		public static string ValToString( object obj)
		{
			if (obj == null)
				return string.Empty;
			
			// Vectors use the invariant culture so the decimal point stays '.' and cannot clash
			// with the ',' separator.
			if (obj.GetType() == typeof(UnityEngine.Vector3))
			{
				UnityEngine.Vector3 v = (UnityEngine.Vector3)obj;
				return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}",v.x,v.y,v.z);
			}
			else if (obj.GetType() == typeof(UnityEngine.Vector3[]))
			{
				// Only the first element of a Vector3 array is written.
				UnityEngine.Vector3 v = (obj as UnityEngine.Vector3[])[0];
				return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}",v.x,v.y,v.z);
			}
			else if (obj.GetType().IsArray)
			{
				Array list = obj as Array;
				// An empty array becomes an empty string, which ChangeType reads back as a
				// zero-length array.
				if (list.Length == 0)
					return string.Empty;
				
				StringBuilder sb = new StringBuilder();
				sb.Append("::");
				Type eleType = obj.GetType().GetElementType();
				SpeedUpRecorder spRec = ReflectionSpeedUp.GetSpeedUpRecorder(eleType);

				int total = 0;
				foreach (object ele in list)
				{
					// Null elements are left out and not counted, so the count matches the groups
					// written.
					if (ele == null)
						continue;
					++total;
					foreach (var fKV in spRec.fieldNeedToSerialize)
					{
						FieldInfo fInfo = fKV.Value;
						object valObj = fInfo.GetValue(ele);
						// Null field values are omitted; other values use ToString, here without a
						// fixed culture.
						if (valObj != null)
							sb.AppendFormat("{0}:{1},", fInfo.Name, valObj.ToString());
					}
					sb.Append("::");
				}
				
				// Prefixes the count; for example, two elements with a=1 and a=3 give
				// "2::a:1,::a:3,::".
				return total.ToString() + sb.ToString();
			}
			else
			{
				// Other values use their own ToString, which Convert.ChangeType in ChangeType must
				// be able to parse back.
				return obj.ToString();
			}
		}
	}
}
