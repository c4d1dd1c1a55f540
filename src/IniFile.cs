/*
 * Keeps a settings file in memory as section name → key/value map, with m_Order recording the
 * order sections first appeared or were added. ParseIni and the setters both create sections
 * through GetOrAddSection, so the map and the order list stay in step, and each successful change
 * passes through Changed. Getters read memory only, so values on disk are seen only after
 * ParseIni.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// A settings file of [Section] lines and Key=Value lines ('#' and ';' start comments). ParseIni
/// reads the file into memory (a missing file leaves it empty); the setters change the memory only,
/// and SaveIni writes everything back, unless autoSave was asked for, which saves on every change.
/// </summary>
public class IniFile
{
    private string m_Path;
    private bool m_AutoSave;
    private Dictionary<string, Dictionary<string, string>> m_Sections = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// The order SaveIni writes sections in; it holds exactly the keys of m_Sections, since only
    /// GetOrAddSection adds and RemoveSection removes.
    /// </summary>
    private List<string> m_Order = new List<string>();

    public IniFile(string path, bool autoSave)
    {
        m_Path = path;
        m_AutoSave = autoSave;
    }

    public void ParseIni()
    {
        // Clearing first makes a re-parse drop in-memory edits that were never saved.
        m_Sections.Clear();
        m_Order.Clear();
        if (string.IsNullOrEmpty(m_Path) || !File.Exists(m_Path))
        {
            return;
        }
        // Null until the first header, so key lines before any [Section] are dropped.
        Dictionary<string, string> section = null;
        foreach (string raw in File.ReadAllLines(m_Path, Encoding.UTF8))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line[0] == '#' || line[0] == ';')
            {
                continue;
            }
            // A repeated header reopens the same section and a later duplicate key overwrites:
            // "[a]", "k=1", "[a]", "k=2" leaves a.k = "2".
            if (line[0] == '[' && line[line.Length - 1] == ']')
            {
                section = GetOrAddSection(line.Substring(1, line.Length - 2).Trim());
                continue;
            }
            // eq <= 0 skips lines without '=' or with an empty key; only the first '=' splits, so
            // "a=b=c" stores "b=c" under "a".
            int eq = line.IndexOf('=');
            if (section == null || eq <= 0)
            {
                continue;
            }
            section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }
    }

    public void SaveIni()
    {
        StringBuilder sb = new StringBuilder();
        foreach (string name in m_Order)
        {
            sb.Append('[').Append(name).Append(']').AppendLine();
            // Keys come out in dictionary order, and comment lines read by ParseIni are not
            // written back.
            foreach (KeyValuePair<string, string> kv in m_Sections[name])
            {
                sb.Append(kv.Key).Append('=').Append(kv.Value).AppendLine();
            }
            sb.AppendLine();
        }
        try
        {
            // Written as UTF-8 without a byte order mark; a failure is only logged, so callers see
            // no error.
            File.WriteAllText(m_Path, sb.ToString(), new UTF8Encoding(false));
        }
        catch (Exception e)
        {
            Logger.LogException(e);
        }
    }

    /// <summary>
    /// The section's entries, or null when there is no such section.
    /// </summary>
    public Dictionary<string, string> GetSectionInfo(string section)
    {
        Dictionary<string, string> values;
        m_Sections.TryGetValue(section, out values);
        return values;
    }

    public string GetString(string section, string key, string defaultValue)
    {
        Dictionary<string, string> values = GetSectionInfo(section);
        string value;
        if (values != null && values.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public int GetInt(string section, string key, int defaultValue)
    {
        int value;
        return int.TryParse(GetString(section, key, null), out value) ? value : defaultValue;
    }

    public void SetString(string section, string key, string value)
    {
        GetOrAddSection(section)[key] = value;
        Changed();
    }

    public void SetInt(string section, string key, int value)
    {
        SetString(section, key, value.ToString());
    }

    /// <summary>
    /// Adds value to the number stored under key (a missing key counts as 0).
    /// </summary>
    public void AddInt(string section, string key, int value)
    {
        // Stored "5" plus 3 stores "8".
        SetInt(section, key, GetInt(section, key, 0) + value);
    }

    public void RemoveConfig(string section, string key)
    {
        Dictionary<string, string> values = GetSectionInfo(section);
        if (values != null && values.Remove(key))
        {
            // Changed runs only when a key was actually removed, so removing a missing key never
            // saves.
            Changed();
        }
    }

    public void RemoveSection(string section)
    {
        if (m_Sections.Remove(section))
        {
            m_Order.Remove(section);
            Changed();
        }
    }

    private Dictionary<string, string> GetOrAddSection(string section)
    {
        Dictionary<string, string> values;
        if (!m_Sections.TryGetValue(section, out values))
        {
            values = new Dictionary<string, string>();
            m_Sections.Add(section, values);
            m_Order.Add(section);
        }
        return values;
    }

    private void Changed()
    {
        if (m_AutoSave)
        {
            SaveIni();
        }
    }
}
