/*
 * Base component for table-backed databases. ExportData writes a row of comment markers and a row
 * of column names through a CSVReader. ImportData walks the reader's rows and calls ProcessData
 * once per row, starting at column 1. Subclasses supply Comments, Names and ProcessData; the base
 * ProcessData does nothing, so importing through the base alone reads no data.
 */
using UnityEngine;

/// <summary>
/// 通用数据库组件.
/// </summary>
public class AbsDatabase : MonoBehaviour, IDatabase
{
    public const string InnerColSeparator = ";";
    public const string ColSeparator = "|";

    public virtual string[] Comments
    {
        get { return new string[] { "#" }; }
    }

    public virtual string[] Names
    {
        get { return new string[] { string.Empty }; }
    }

    public virtual void ExportData(CSVReader reader)
    {
        if (reader != null)
        {
            foreach (var comment in Comments)
            {
                reader.AddColumn(comment, true);
            }
            reader.EndRow();

            foreach (var name in Names)
            {
                reader.AddColumn(name, true);
            }
            reader.EndRow();
        }
    }

    protected virtual void ProcessData(CSVReader reader, int col)
    {
    }

    public virtual void ImportData(CSVReader reader)
    {
        if (reader != null)
        {
            // The reader is moved to row 2 before reading, matching the two header rows that
            // ExportData writes. The loop ends at GetRowCount or as soon as MoveNext returns
            // false, whichever comes first.
            reader.MoveRow(2);
            for (var r = 0; r < reader.GetRowCount(); r++)
            {
                ProcessData(reader, 1);

                if (reader.MoveNext())
                {
                    reader.MoveRow(0);
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            Logger.LogError(string.Format("Parameter 'reader' is null."));
        }
    }
}
