/*
 * Copies an importer's attribute-marked fields to and from a list of name/string pairs so its
 * settings can be stored as text. A reflection scan finds, per importer type, the fields marked
 * with OtomeImportAttribute, sorted by their Order, plus the methods marked with OtomeImportUI.
 * The scan result is cached in a static table so later calls skip reflection. DoSerialize walks
 * the cached fields to fill the list. DoDeserialize walks the list and writes each converted value
 * back by name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Otome.Import;

namespace Otome
{
	/// <summary>
	/// One stored field: its name and its value converted to a string.
	/// </summary>
	[Serializable]
	public class OtomeSerializeValuePair
	{
		public string ValueName;
		public string Value;

		public OtomeSerializeValuePair()
		{
		}

		public OtomeSerializeValuePair(string name,string val)
		{
			this.ValueName = name;
			this.Value = val;
		}
	}

	public class OtomeSerializeOverrider
	{
		/// <summary>
		/// Tags the struct with the given identify and the importer's instance ID, then rebuilds
		/// its list from the importer's marked fields.
		/// </summary>
		public static void DoSerialize(OtomeImporter imp,string identify, OtomeSerializeStuct data = null)
		{
            if(null == data)
            {
                data = new OtomeSerializeStuct();
            }
            data.identify = identify;
            data.instanceID = imp.GetInstanceID();
			var l = data.list;
			var type = imp.GetType();
			// Clearing first stops a reused struct from keeping pairs left over from an earlier
			// call.
			l.Clear();
			var speedUp = ReflectionSpeedUp.GetSpeedUpRecorder(type);
			foreach(var p in speedUp.fieldNeedToSerialize)
			{
				var f = p.Value;
				var pair = new OtomeSerializeValuePair();
				pair.ValueName = f.Name;
				// ImporterImpl.ChangeType reverses this string conversion when DoDeserialize runs.
				pair.Value = ImporterImpl.ValToString(f.GetValue(imp));
				l.Add(pair);
			}
		}
		/// <summary>
		/// A name that matches no field is logged and skipped, so the remaining pairs are still
		/// applied.
		/// </summary>
		public static void DoDeserialize(OtomeImporter imp, OtomeSerializeStuct data)
		{
			var l = data.list;
			var type = imp.GetType();
			var speedUp = ReflectionSpeedUp.GetSpeedUpRecorder(type);
			foreach(var pair in l)
			{
				FieldInfo field = null;
				if(!speedUp.fieldNeedToSerialize.TryGetValue(pair.ValueName, out field))
				{
					// The fallback also resolves names of public fields that carry no import
					// attribute.
					field = type.GetField(pair.ValueName);
				}
				if(null == field)
				{
                    Logger.LogError("Can not find field {0} for object {1}", pair.ValueName, data.identify);
					continue;
				}
				// The stored string is converted to the field's declared type before it is
				// assigned.
				field.SetValue(imp, ImporterImpl.ChangeType(pair.Value, field.FieldType));
			}
		}
	}

    public class ReflectionSpeedUp
    {
        /// <summary>
        /// Each type is scanned once, on its first request, and the entry is never removed here.
        /// </summary>
        static System.Collections.Generic.Dictionary<Type, SpeedUpRecorder> serialSpeedUp = new System.Collections.Generic.Dictionary<Type, SpeedUpRecorder>();
        static public SpeedUpRecorder GetSpeedUpRecorder(Type type)
        {
            SpeedUpRecorder ret = null;
            if(false == serialSpeedUp.TryGetValue(type, out ret))
            {
                ret = new SpeedUpRecorder();
                var memInfos = type.GetMembers();
                List<KeyValuePair<int, FieldInfo>> tList = new List<KeyValuePair<int, FieldInfo>>();
                foreach(var m in memInfos)
                {
                    var attrs = m.GetCustomAttributes(typeof(OtomeImportAttribute),true);
                    if(attrs.Length > 0)
                    {
                        var minfo = m as FieldInfo;
                        // Only the first matching attribute's Order is used when sorting.
                        var attr = attrs[0] as OtomeImportAttribute;
                        tList.Add(new KeyValuePair<int, FieldInfo>(attr.Order, minfo));
                    }
                }

                var minfos = type.GetMethods();
                foreach(var m in minfos)
                {
                    var attrs = m.GetCustomAttributes(typeof(OtomeImportUI), true);
                    if (attrs.Length > 0)
                    {
                        var attr = attrs[0] as OtomeImportUI;
                        ret.UILayoutInfo.Add(m, attr);
                    }
                }

                // Sorts by ascending Order, so fields with orders 3, 1, 2 are added as 1, 2, 3.
                tList.Sort(delegate (KeyValuePair<int, FieldInfo> left, KeyValuePair<int, FieldInfo> right)
                {
                    if (left.Key > right.Key) return 1;
                    else if (left.Key == right.Key) return 0;
                    return -1;
                });
                foreach(var vp in tList)
                {
                    var fld = vp.Value;
                    ret.fieldNeedToSerialize.Add(fld.Name, fld);
                }

                serialSpeedUp.Add(type, ret);
            }
            return ret;
        }
    }
    //reflection speed up record.
    public class SpeedUpRecorder
    {
        public Dictionary<string, FieldInfo> fieldNeedToSerialize = new Dictionary<string, FieldInfo>();
        public Dictionary<MethodInfo, OtomeImportUI> UILayoutInfo = new Dictionary<MethodInfo, OtomeImportUI>();
        /// <summary>
        /// Returns null and logs a warning when the name is not among the marked fields.
        /// </summary>
        public FieldInfo GetFieldByName(string name)
        {
            FieldInfo ret = null;
            if(false == fieldNeedToSerialize.TryGetValue(name, out ret))
            {
                Logger.LogWarning(string.Format("Can not find field {0}", name));
            }
            return ret;
        }
    }

}
