/*
 * Extension helpers for writing colours and vectors to a CSVReader and reading them back, parsing
 * semicolon-separated numbers into Vector3 and Color, toggling NGUI forwarded events, setting
 * label text, listing bounds corners and deriving a camera's horizontal half angle. Color and
 * Vector3 are structs passed by value, so the Import and Parse methods only deliver their result
 * through the return value.
 */
using UnityEngine;
using System.Text;

public static class Extensions
{
    public static void ExportColor(this Color color, CSVReader reader)
    {
        if (reader == null)
        {
            Logger.LogError("CSVReader is null.");
            return;
        }

        // Colours take three columns; alpha is not written.
        reader.AddColumn(color.r);
        reader.AddColumn(color.g);
        reader.AddColumn(color.b);
    }
    public static Color ImportColor(this Color color, CSVReader reader, ref int col)
    {
        if (reader == null)
        {
            Logger.LogError("CSVReader is null.");
            return color;
        }

        // Reads three consecutive columns and advances col past them, matching the layout
        // ExportColor writes.
        color.r = reader.GetFloat(col++);
        color.g = reader.GetFloat(col++);
        color.b = reader.GetFloat(col++);
        // Alpha is not stored, so it is always set opaque.
        color.a = 1f;

        return color;
    }
    public static void ExportVector3(this Vector3 v3, CSVReader reader)
    {
        if (reader == null)
        {
            Logger.LogError("CSVReader is null.");
            return;
        }

        // The vector is one column in the form "x;y;z", the form ImportVector3 splits again.
        reader.AddColumn(string.Join(";", new string[] {
            v3.x.ToString(),
            v3.y.ToString(),
            v3.z.ToString()
        }), true);
    }
    public static Vector3 ImportVector3(this Vector3 v3, CSVReader reader, ref int col)
    {
        if (reader == null)
        {
            Logger.LogError("CSVReader is null.");
            return v3;
        }

        // Uses a single column, so col advances by one.
        string str = reader.GetString(col++);
        float[] datas = GlobalFunc.GetDatasFromSemicolonStr<float>(str); 
        // Anything other than exactly three values is logged and the input vector is returned
        // unchanged.
        if (datas.Length == 3)
        {
            v3.x = datas[0];
            v3.y = datas[1];
            v3.z = datas[2];
        }
        else
        {
            Logger.LogError(string.Format("{0} can't parse to Vector3", str));
        }

        return v3;
    }
    public static Vector3 ParseVector3(this Vector3 v3, float[] values)
    {
        // Accepts one to three values.
        if (null == values || values.Length <= 0 || values.Length > 3)
        {
            Logger.LogError("values is null or out of range.");
            return v3;
        }

        // Values fill x, y, z in order; missing ones keep the input's components, so [5] applied
        // to (1, 2, 3) gives (5, 2, 3).
        for (int i = 0; i < values.Length; i++)
        {
            v3[i] = values[i];
        }

        return v3;
    }
    public static Vector3 ParseVector3(this Vector3 v3, string values)
    {
        if (string.IsNullOrEmpty(values))
        {
            Logger.LogError("ParseVector3 error， values is null or empty.");
            return v3;
        }
        float[] datas = GlobalFunc.GetDatasFromSemicolonStr<float>(values);
        return v3.ParseVector3(datas);
    }
    public static Color ParseColor(this Color color, float[] values)
    {
        // Accepts one to four values, filling r, g, b, a in order and leaving the rest as they
        // were.
        if (null == values || values.Length <= 0 || values.Length > 4)
        {
            Logger.LogError("values is null or out of range.");
            return color;
        }

        for (int i = 0; i < values.Length; i++)
        {
            color[i] = values[i];
        }

        return color;
    }
    public static Color ParseColor(this Color color, string values)
    {
        if (string.IsNullOrEmpty(values))
        {
            Logger.LogError("values is null or empty.");
            return color;
        }
        float[] datas = GlobalFunc.GetDatasFromSemicolonStr<float>(values);
        return color.ParseColor(datas);
    }
    /// <summary>
    /// Sets the forwarding flag that matches eventType; a value not handled by the switch leaves
    /// events unchanged.
    /// </summary>
    public static void SetEventTriger(this UIForwardEvents events, ENguiEventType eventType, bool val)
    {
        switch (eventType)
        {
            case ENguiEventType.Hover:
                events.onHover = val;
                break;
            case ENguiEventType.Press:
                events.onPress = val;
                break;
            case ENguiEventType.Click:
                events.onClick = val;
                break;
            case ENguiEventType.DoubleClick:
                events.onDoubleClick = val;
                break;
            case ENguiEventType.Select:
                events.onSelect = val;
                break;
            case ENguiEventType.Drag:
                events.onDrag = val;
                break;
            case ENguiEventType.Drop:
                events.onDrop = val;
                break;
            case ENguiEventType.Submit:
                events.onSubmit = val;
                break;
            case ENguiEventType.Scroll:
                events.onScroll = val;
                break;
        }
    }
    public static void SetText(this UILabel label, string value)
    {
        if (null != label)
        {
            // Turns the two-character sequence backslash-n, as it appears in text data, into a
            // real line break.
            label.text = value.Replace(@"\n", "\n");
        }
    }
    public static Vector3[] GetBoundsCorners(this Bounds bounds)
    {
        Vector3 mExtents = bounds.extents;
        Vector3 v = mExtents;
        Vector3[] corners = new Vector3[8];
        int count = 0;
        // Corner index is 4i + 2j + k, with a set bit meaning the positive extent on x, y or z;
        // index 0 is center minus extents and index 7 is center plus extents.
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                for (int k = 0; k < 2; k++)
                {
                    v.x = mExtents.x * (i != 0 ? 1 : -1);
                    v.y = mExtents.y * (j != 0 ? 1 : -1);
                    v.z = mExtents.z * (k != 0 ? 1 : -1);
                    corners[count++] = bounds.center + v;
                }
            }
        }

        return corners;
    }
    public static float OrthogonalHalfFov(this Camera cam)
    {
        if(null != cam)
        {
            // Converts the vertical field of view into a horizontal half angle in radians: 60
            // degrees at aspect 16/9 gives atan(0.577 * 1.778), about 0.80.
            return Mathf.Atan(Mathf.Tan(cam.fieldOfView / 2 * Mathf.Deg2Rad) * cam.aspect);
        }
        // A null camera yields 1.
        return 1;
    }
}
