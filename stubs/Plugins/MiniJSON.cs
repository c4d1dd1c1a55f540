// Stands in for the MiniJSON plug-in class: JSON to and from Hashtable / ArrayList / string / double / bool (parsing through System.Text.Json).
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
    // Objects become Hashtables, arrays ArrayLists, numbers doubles; null for text that is not JSON.
    public static object jsonDecode(string json)
    {
        if (json == null) return null;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Convert(doc.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = Convert(p.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    public static string jsonEncode(object json)
    {
        StringBuilder sb = new StringBuilder();
        Encode(json, sb);
        return sb.ToString();
    }

    static void Encode(object value, StringBuilder sb)
    {
        if (value == null) sb.Append("null");
        else if (value is string || value is char || value is Enum) EncodeString(value.ToString(), sb);
        else if (value is bool) sb.Append((bool)value ? "true" : "false");
        else if (value is IDictionary)
        {
            sb.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                if (!first) sb.Append(',');
                first = false;
                EncodeString(entry.Key.ToString(), sb);
                sb.Append(':');
                Encode(entry.Value, sb);
            }
            sb.Append('}');
        }
        else if (value is IEnumerable)
        {
            sb.Append('[');
            bool first = true;
            foreach (object item in (IEnumerable)value)
            {
                if (!first) sb.Append(',');
                first = false;
                Encode(item, sb);
            }
            sb.Append(']');
        }
        else if (value is IConvertible && value.GetType().IsPrimitive || value is decimal)
            sb.Append(System.Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
        else EncodeString(value.ToString(), sb);
    }

    static void EncodeString(string s, StringBuilder sb)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }
}
