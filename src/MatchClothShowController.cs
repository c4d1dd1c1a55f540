/*
 * Lists a set of clothing item ids as rows on a scrolling grid. Show hides every cached row and
 * then handles each listed id in turn. It reuses cached rows in order or loads a new row prefab,
 * looks up the item and fills the row, numbering it by its place in the list. Finally the grid is
 * laid out and the scroll view goes back to its start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MatchClothShowController : MonoBehaviour
{
    public UIGrid Grid;

    public string TemplateName = "Template_MatchDressItem";

    private List<MatchClothShow> cacheCloths = new List<MatchClothShow>();
    AssetNameCache assetCache = new AssetNameCache();
    void OnDestroy()
    {
        assetCache.UnloadAll();
    }

    public void Show(List<int> cloths)
    {
        foreach (MatchClothShow child in cacheCloths)
        {
            child.gameObject.SetActive(false);
        }

        // Counts the rows handed out so far; it advances only for ids that get a row, so cache
        // slots stay packed even when ids are skipped.
        int used = 0;
        for (int i = 0; i < cloths.Count; i++)
        {
            // Ids below 5 are skipped, yet i still advances, so numbers keep gaps
            // matching the list position.
            if (cloths[i] < 5)
            {
                continue;
            }

            MatchClothShow obj = null;
            if (used < cacheCloths.Count)
            {
                // Existing rows are reused in order before any new prefab is loaded.
                obj = cacheCloths[used++];
            }
            else
            {
                obj = ResourceMgr.LoadAsset<MatchClothShow>(AssetManage.AssetType.Prefab, TemplateName);
                assetCache.Cache(AssetManage.AssetType.Prefab, TemplateName);
                if (obj != null)
                {
                    cacheCloths.Add(obj);
                    used++;
                }
                else
                {
                    Logger.LogError("Load prefab failed the name is " + TemplateName);
                }
            }

            if (Grid)
            {
                Grid.AddChild(obj.transform);

                //重置位置和缩放比例
                GlobalFunc.ResetTransform(obj.transform);

                ItemData data = ItemDB.Instance.GetItemById((int)cloths[i]);
                if (data != null)
                {
                    // Numbers are 1-based list positions, so the ids 3, 10 and 12 give rows
                    // numbered 2 and 3.
                    obj.Show(data, i + 1);
                }
                else
                {
                    Logger.LogError("Item data is null id is " + (int)cloths[i]);
                }
            }
        }

        gameObject.SetActive(true);

        if (Grid)
        {
            Grid.Reposition();
            // ResetPosition after Reposition scrolls the view back to the start for the new
            // contents.
            Grid.GetComponentInParent<UIScrollView>().ResetPosition();
        }
    }
}
