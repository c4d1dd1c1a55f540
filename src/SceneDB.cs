using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene table: per GameScene the controller prefab (a ResourcesType.Prefabs name) and the bundles
/// loaded before it. A scene without a row uses the prefab "Scenes/&lt;GameScene name&gt;" and no bundles.
/// </summary>
public class SceneDB : SingletonVirtualDataBase<SceneDB>
{
    public const string DefaultPrefabDir = "Scenes/";

    [DbField(DbFieldType.List)]
    public List<SceneInfo> Scenes = new List<SceneInfo>();

    public SceneInfo GetSceneInfo(GameScene scene)
    {
        return Scenes.Find(m => m.Scene == scene);
    }

    public List<SAssetBundle> GetSceneBundles(GameScene scene)
    {
        SceneInfo info = GetSceneInfo(scene);
        return null != info ? info.Bundles : null;
    }

    public string GetScenePrefab(GameScene scene)
    {
        SceneInfo info = GetSceneInfo(scene);
        if (null != info && !string.IsNullOrEmpty(info.PrefabName))
        {
            return info.PrefabName;
        }
        return DefaultPrefabDir + scene;
    }
}

/// <summary>
/// Bundles column: "ResType:ResName" entries separated by the inner column separator.
/// </summary>
[Serializable]
public class SceneInfo
{
    public GameScene Scene;
    public string PrefabName;
    [DataField(DataFieldType.NotRead)]
    public List<SAssetBundle> Bundles = new List<SAssetBundle>();

    public void CustomImport(Dictionary<string, string> rawData)
    {
        string raw;
        if (!rawData.TryGetValue("Bundles", out raw))
        {
            return;
        }
        foreach (string entry in raw.Split(new string[] { AbsDatabase.InnerColSeparator }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = entry.Split(':');
            SAssetBundle bundle = new SAssetBundle();
            bundle.ResType = (ResourcesType)Enum.Parse(typeof(ResourcesType), parts[0].Trim());
            bundle.ResName = parts[1].Trim();
            Bundles.Add(bundle);
        }
    }
}
