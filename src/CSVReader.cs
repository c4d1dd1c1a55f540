using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Table text: rows of cells split by AbsDatabase.ColSeparator; a cell that starts with a double
/// quote runs to the closing one and may hold separators, line breaks and doubled quotes. Reading walks a current row (Row, from 0); writing
/// appends cells with AddColumn and closes the row with EndRow; ToString gives the written text. A written row starts with the
/// empty marker column that the tables' rows have (AbsDatabase reads a row from column 1).
/// </summary>
public class CSVReader
{
    static readonly char Separator = AbsDatabase.ColSeparator[0];

    List<List<string>> rows = new List<List<string>>();
    List<string> newRow;
    int row;

    public CSVReader()
    {
    }

    public CSVReader(string text)
    {
        Parse(text ?? string.Empty);
    }

    public int Row
    {
        get { return row; }
    }

    void Parse(string text)
    {
        List<string> cur = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool any = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"')
                    cell.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"')
                    cell.Append(text[++i]);
                else
                    quoted = false;
            }
            else if (c == '"' && cell.Length == 0)
            {
                quoted = true;
                any = true;
            }
            else if (c == Separator)
            {
                cur.Add(cell.ToString());
                cell.Length = 0;
                any = true;
            }
            else if (c == '\r' || c == '\n')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    i++;
                if (any || cell.Length > 0)
                {
                    cur.Add(cell.ToString());
                    rows.Add(cur);
                }
                cur = new List<string>();
                cell.Length = 0;
                any = false;
            }
            else
            {
                cell.Append(c);
                any = true;
            }
        }
        if (any || cell.Length > 0)
        {
            cur.Add(cell.ToString());
            rows.Add(cur);
        }
    }

    public int GetRowCount()
    {
        return rows.Count;
    }

    public int GetColumnCount(int rowIndex)
    {
        return rowIndex >= 0 && rowIndex < rows.Count ? rows[rowIndex].Count : 0;
    }

    /// <summary>
    /// Moves the current row by offset (0 stays); false when it ends outside the table.
    /// </summary>
    public bool MoveRow(int offset)
    {
        row = Math.Max(0, row + offset);
        return row < rows.Count;
    }

    public bool MoveNext()
    {
        if (row + 1 >= rows.Count)
            return false;
        row++;
        return true;
    }

    public IEnumerable GetCurRow()
    {
        return row < rows.Count ? rows[row] : new List<string>();
    }

    public string GetString(int col)
    {
        if (row < rows.Count && col >= 0 && col < rows[row].Count)
            return rows[row][col];
        return string.Empty;
    }

    public int GetInt(int col)
    {
        int value;
        int.TryParse(GetString(col).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        return value;
    }

    public float GetFloat(int col)
    {
        float value;
        float.TryParse(GetString(col).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    /// <summary>
    /// One cell "x;y;z"; missing parts stay 0.
    /// </summary>
    public Vector3 GetVector3(int col)
    {
        string[] parts = GetString(col).Split(AbsDatabase.InnerColSeparator[0]);
        Vector3 v = Vector3.zero;
        float f;
        for (int i = 0; i < parts.Length && i < 3; i++)
        {
            if (float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                v[i] = f;
        }
        return v;
    }

    /// <summary>
    /// Cells are kept as written text: escape (or a separator, quote or line break in the text)
    /// puts the cell in quotes.
    /// </summary>
    public void AddColumn(object value, bool escape = false)
    {
        if (newRow == null)
            newRow = new List<string> { string.Empty };
        string text = value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        if (escape || text.IndexOfAny(new char[] { Separator, '"', '\r', '\n' }) >= 0)
            text = "\"" + text.Replace("\"", "\"\"") + "\"";
        newRow.Add(text);
    }

    public void EndRow()
    {
        rows.Add(newRow ?? new List<string>());
        newRow = null;
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        foreach (List<string> r in rows)
        {
            sb.Append(string.Join(AbsDatabase.ColSeparator, r.ToArray()));
            sb.Append('\n');
        }
        return sb.ToString();
    }
}
