/*
 * Turns imported tip rows into per-scene tip groups and picks a random tip for the scene being
 * loaded, falling back to the group with SceneId 0. ImportFinished must run before GetLoadingTips,
 * because lookups read only the grouped list that it builds.
 */
using Protocols;
using System.Collections.Generic;
using UnityEngine;

public class LoadingTipsDB : AutoImportDatabase
{
    public static LoadingTipsDB Instance;

    [SerializeField]
    List<LoadingTipsData> loadignInfos = new List<LoadingTipsData>();

    [DbField(DbFieldType.List)]
    [HideInInspector]
    [SerializeField]
    List<TipsItemData> TipsItemDatas = new List<TipsItemData>();
    /// <summary>
    /// Groups the flat rows by SceneId in first-seen order. For example, rows (3,"a"), (0,"b"),
    /// (3,"c") give scene 3 ["a","c"] and scene 0 ["b"]. The flat list is then cleared, so only the
    /// grouped form remains.
    /// </summary>
    protected override void ImportFinished()
    {
        loadignInfos.Clear();
        foreach (var item in TipsItemDatas)
        {
            var data = loadignInfos.Find((LoadingTipsData m) => {
                return m.SceneId == item.SceneId;
            });
            if (data == null)
            {
                data = new LoadingTipsData();
                data.SceneId = item.SceneId;
                loadignInfos.Add(data);
            }
            data.TipsList.Add(item.TipsData);
        }

        TipsItemDatas.Clear();
    }

    public string GetLoadingTips()
    {
        var TargetScene = SceneManager.TargetScene;
        var CurScene = SceneManager.CurScene;

        // Prefers the target scene when it is nonzero; otherwise uses the current scene.
        int curScene = (int)((int)TargetScene != 0 ? TargetScene : CurScene);

        var data = loadignInfos.Find((LoadingTipsData m) => {
            return m.SceneId == curScene;
        });

        if (data == null)
        {
            data = loadignInfos.Find((LoadingTipsData m) => {
                return m.SceneId == 0;
            });
            if (data == null)
            {
                Logger.LogWarning("[LoadingTips]Please fill The info In Default data");
                return string.Empty;
            }
        }

        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Count - 1.
        return data.TipsList[Random.Range(0, data.TipsList.Count)];
    }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}

[System.Serializable]
public class LoadingTipsData
{
    public int SceneId;
    public List<string> TipsList = new List<string>();
}
