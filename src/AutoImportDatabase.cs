/*
 * Fills a database's [DbField] fields by reflection from CSV text. ImportData reads the header
 * names and gives each [DbField] field an empty list, then runs the base import. Each ProcessData
 * call turns one row into a name-to-text map and adds one ImportElement result to every list.
 * Afterwards each list becomes its field's value and ImportFinished runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A table whose [DbField] fields are filled from the table text: row 1 names the columns, each
/// data row becomes one element (List/Array) or the one value (Single). An element field takes
/// the column named like it (DataField.FieldName renames it, DataFieldType.NotRead skips it);
/// List and array columns hold values split by InnerColSeparator. An element with a
/// CustomImport(Dictionary&lt;string, string&gt;) method gets the raw row by column name after that.
/// </summary>
public class AutoImportDatabase : AbsDatabase
{
    const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    List<string> columnNames = new List<string>();
    Dictionary<FieldInfo, IList> importing = new Dictionary<FieldInfo, IList>();

    protected virtual void ImportFinished()
    {
    }

    public override void ImportData(CSVReader reader)
    {
        // A null reader skips all the reflection work and goes straight to the base class.
        if (reader == null)
        {
            base.ImportData(reader);
            return;
        }

        columnNames.Clear();
        reader.MoveRow(1);
        // Header names are kept by column index and trimmed, so ProcessData can key each row's
        // cells by name.
        foreach (string name in reader.GetCurRow())
        {
            columnNames.Add(name.Trim());
        }
        reader.MoveRow(-1);

        importing.Clear();
        foreach (FieldInfo field in GetType().GetFields(InstanceFields))
        {
            if (field.GetCustomAttributes(typeof(DbFieldAttribute), true).Length > 0)
            {
                // Every [DbField] field starts with a fresh list, so a repeated import keeps no
                // rows from the one before.
                importing[field] = new List<object>();
            }
        }

        // With two rows or fewer the base import is skipped and the lists stay empty: Single
        // fields become null and collection fields empty.
        if (reader.GetRowCount() > 2)
        {
            base.ImportData(reader);
        }

        foreach (KeyValuePair<FieldInfo, IList> pair in importing)
        {
            FieldInfo field = pair.Key;
            DbFieldAttribute attr = (DbFieldAttribute)field.GetCustomAttributes(typeof(DbFieldAttribute), true)[0];
            if (attr.FieldType == DbFieldType.Single)
            {
                // Single takes the first row's element, or null when there was none.
                field.SetValue(this, pair.Value.Count > 0 ? pair.Value[0] : null);
            }
            else
            {
                field.SetValue(this, MakeCollection(field.FieldType, pair.Value));
            }
        }
        importing.Clear();

        ImportFinished();
    }

    protected override void ProcessData(CSVReader reader, int col)
    {
        Dictionary<string, string> rawData = new Dictionary<string, string>();
        // Stops at the shorter of the row and the header. A column with an empty header is
        // dropped, and of two columns with the same name the later one wins.
        for (int c = col; c < reader.GetColumnCount(reader.Row) && c < columnNames.Count; c++)
        {
            if (!string.IsNullOrEmpty(columnNames[c]))
            {
                rawData[columnNames[c]] = reader.GetString(c);
            }
        }

        foreach (KeyValuePair<FieldInfo, IList> pair in importing)
        {
            // Each [DbField] field gets its own element for the row, all parsed from the same row.
            pair.Value.Add(ImportElement(ElementType(pair.Key.FieldType), rawData));
        }
    }

    static Type ElementType(Type type)
    {
        // For example int[] gives int and List<Foo> gives Foo; any other type stands for itself.
        if (type.IsArray)
            return type.GetElementType();
        if (type.IsGenericType && typeof(IList).IsAssignableFrom(type))
            return type.GetGenericArguments()[0];
        return type;
    }

    static object MakeCollection(Type type, IList values)
    {
        Type eleType = ElementType(type);
        if (type.IsArray)
        {
            Array array = Array.CreateInstance(eleType, values.Count);
            values.CopyTo(array, 0);
            return array;
        }
        IList list = (IList)Activator.CreateInstance(type);
        foreach (object value in values)
        {
            list.Add(value);
        }
        return list;
    }

    static object ImportElement(Type type, Dictionary<string, string> rawData)
    {
        object element = Activator.CreateInstance(type);
        // Field lookup ignores case, but CustomImport still gets the row with its keys as written.
        Dictionary<string, string> byName = new Dictionary<string, string>(rawData, StringComparer.OrdinalIgnoreCase);

        // Walks up the inheritance chain with DeclaredOnly, so fields declared in base classes are
        // filled too, each once.
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(InstanceFields | BindingFlags.DeclaredOnly))
            {
                DataFieldAttribute dataField = null;
                object[] attrs = field.GetCustomAttributes(typeof(DataFieldAttribute), true);
                if (attrs.Length > 0)
                    dataField = (DataFieldAttribute)attrs[0];
                if (dataField != null && dataField.Type == DataFieldType.NotRead)
                    continue;
                // Without DataField, only public or [SerializeField] fields are read.
                if (dataField == null && !field.IsPublic && field.GetCustomAttributes(typeof(SerializeField), true).Length == 0)
                    continue;

                string raw;
                string name = dataField != null && dataField.FieldName != null ? dataField.FieldName : field.Name;
                if (!byName.TryGetValue(name, out raw))
                    continue;

                object value = ParseValue(raw, field.FieldType);
                // A null parse result, as from an empty cell, keeps the field's default.
                if (value != null)
                    field.SetValue(element, value);
            }
        }

        MethodInfo customImport = type.GetMethod("CustomImport", InstanceFields, null, new Type[] { typeof(Dictionary<string, string>) }, null);
        if (customImport != null)
        {
            customImport.Invoke(element, new object[] { rawData });
        }
        return element;
    }

    /// <summary>
    /// Empty text leaves the field's default; lists and arrays split on InnerColSeparator.
    /// </summary>
    static object ParseValue(string raw, Type type)
    {
        // Strings come back untrimmed; every other type is trimmed first.
        if (type == typeof(string))
            return raw;
        raw = raw.Trim();
        if (type != typeof(Vector3) && (type.IsArray || (type.IsGenericType && typeof(IList).IsAssignableFrom(type))))
        {
            List<object> values = new List<object>();
            foreach (string part in raw.Split(new string[] { InnerColSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Each part is parsed as the element type and parts that give null are dropped, so
                // empty text gives an empty collection rather than null.
                object value = ParseValue(part, ElementType(type));
                if (value != null)
                    values.Add(value);
            }
            return MakeCollection(type, values);
        }
        if (raw.Length == 0)
            return null;
        if (type == typeof(bool))
        {
            int number;
            // A bool cell in integer form is true when nonzero: "2" gives true and "0" false.
            // Other text goes on to ChangeType.
            if (int.TryParse(raw, out number))
                return number != 0;
        }
        // The parts of a Vector3, separated by InnerColSeparator, are rejoined with commas before
        // conversion.
        if (type == typeof(Vector3))
            raw = raw.Replace(InnerColSeparator, ",");
        return Otome.Import.ImporterImpl.ChangeType(raw, type);
    }
}
