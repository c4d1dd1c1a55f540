using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A temporary project root for a test: the repository's prefab files named in copies, plus the
/// test's own table prefabs.
/// </summary>
static class TestProject
{
    public static string RepoRoot
    {
        get
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Game.csproj")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            return root;
        }
    }

    public static string Init(string[] copies, params string[] prefabs)
    {
        string root = Path.Combine(Path.GetTempPath(), "GameTests-" + Guid.NewGuid().ToString("N"));
        string dir = Path.Combine(root, "Assets", "Resources", "Prefabs");
        Directory.CreateDirectory(dir);
        foreach (string name in copies)
        {
            File.Copy(Path.Combine(RepoRoot, "Assets", "Resources", "Prefabs", name + ".prefab"), Path.Combine(dir, name + ".prefab"));
        }
        for (int i = 0; i + 1 < prefabs.Length; i += 2)
        {
            File.WriteAllText(Path.Combine(dir, prefabs[i] + ".prefab"), prefabs[i + 1]);
        }
        EngineHost.PersistentDataPath = Path.Combine(root, "data");
        EngineHost.Init(root);
        EngineHost.Reset();
        return root;
    }

    /// <summary>
    /// A table prefab: one object with the table component and its serialized rows.
    /// </summary>
    public static string Table(string type, string fields)
    {
        return "{\"name\":\"" + type + "\",\"components\":[{\"type\":\"" + type + "\",\"fields\":{" + fields + "}}]}";
    }
}
