/*
 * Fills two ranking lists, an overall one and a friends one, from server rank entries, reusing row
 * objects between calls. LevelRankController keeps one cache list per panel. Each Show call hides
 * every cached row, then walks the incoming list: it reuses the row at the same index or loads a
 * new one from a prefab template, recording the template name so OnDestroy can unload it. Each row
 * is put into its grid and filled by LevelFriendItem.Show or LevelTotalItem.Show. The grid is then
 * repositioned and only the matching panel is switched on.
 */
using System;
using System.Collections.Generic;
using AssetManage;
using UnityEngine;


public class LevelFriendItem : MonoBehaviour
{
    public UISprite Icon;
    public UISprite TopSign;
    public UISprite Grade;
    public UILabel Name;
    public UILabel Point;
    public UILabel Rank;
    public string[] TopSignNames;

    public void Show(Protocols.LevelRankItem data)
    {
        if (Grade)
        {
            Grade.spriteName = "Rank" + data.grade;
        }
        if (Name)
        {
            Name.text = data.name;
        }
        if (Point)
        {
            Point.text = data.score.ToString();
        }
        if (Rank)
        {
            Rank.text = data.rank + ".";
        }
        if (TopSign)
        {
            // Ranks 1 through TopSignNames.Length take the sprite at rank - 1. With three names,
            // rank 3 uses index 2 and rank 4 hides the sign.
            if (data.rank <= TopSignNames.Length)
            {
                TopSign.spriteName = TopSignNames[data.rank - 1];
                TopSign.enabled = true;
            }
            else
            {
                TopSign.enabled = false;
            }
        }

        // The controller hides every cached row before a refill, so this is what makes a reused
        // row visible again.
        gameObject.SetActive(true);
    }
}

public class LevelRankController : MonoBehaviour
{
    public GameObject TotalRank;
    public GameObject FriendRank;
    public UIGrid TotalGrid;
    public UIGrid FriendGrid;

    public string TemplateTotalName = "Template_LeveTotalItem";
    public string TemplateFriendName = "Template_LevelFriendItem";

    /// <summary>
    /// These pools only grow. Rows beyond the current list length stay in the list but inactive,
    /// ready for a longer list later.
    /// </summary>
    private List<LevelTotalItem> cacheTotalObjs = new List<LevelTotalItem>();
    private List<LevelFriendItem> cacheFriendObjs = new List<LevelFriendItem>();

    /// <summary>
    /// Records each loaded template name so OnDestroy can release them all together.
    /// </summary>
    private AssetNameCache assetCache = new AssetNameCache();

    void OnDestroy()
    {
        assetCache.UnloadAll();
    }

    public void ShowTotalRank(List<Protocols.LevelRankItem> list)
    {
        if (list == null)
        {
            return;
        }
        // Hiding first matters when the new list is shorter: after 8 entries, a 5-entry list
        // leaves rows 6 to 8 hidden.
        foreach (var item in cacheTotalObjs)
        {
            item.gameObject.SetActive(false);
        }

        LevelTotalItem obj = null;

        for (int i = 0; i < list.Count; ++i)
        {
            if (i < cacheTotalObjs.Count)
            {
                obj = cacheTotalObjs[i];
            }
            else
            {
                // Runs only when the list is longer than the pool. A null load leaves the pool
                // unchanged, so the next index tries the load again.
                obj = ResourceMgr.LoadAsset<LevelTotalItem>(AssetType.Prefab, TemplateTotalName);
                assetCache.Cache(AssetType.Prefab, TemplateTotalName);
                if (obj != null)
                {
                    cacheTotalObjs.Add(obj);
                }
            }

            if (TotalGrid && null != obj)
            {
                TotalGrid.AddChild(obj.transform);
                GlobalFunc.ResetTransform(obj.transform);

                // The second argument is false only for the entry whose name matches the main
                // actor, so only that row takes SelfColor.
                obj.Show(list[i], !IsSelf(list[i]));
            }
        }

        // Panel switching and layout need all three references. Reposition runs after the rows are
        // activated, so the grid lays out the new set.
        if (TotalGrid && TotalRank && FriendRank)
        {
            TotalRank.SetActive(true);
            FriendRank.SetActive(false);

            TotalGrid.Reposition();
            UIScrollView scollView = TotalGrid.GetComponentInParent<UIScrollView>();
            if (null != scollView)
            {
                scollView.ResetPosition();
            }
        }
    }

    private bool IsSelf(Protocols.LevelRankItem item)
    {
        // Matches by display name, not by role id.
        return item.name == GameMainController.Instance.MainActorAttr.Name;
    }

    public void ShowFriendRank(List<Protocols.LevelRankItem> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (var item in cacheFriendObjs)
        {
            item.gameObject.SetActive(false);
        }

        LevelFriendItem obj = null;

        for (int i = 0; i < list.Count; ++i)
        {
            if (i < cacheFriendObjs.Count)
            {
                obj = cacheFriendObjs[i];
            }
            else
            {
                obj = ResourceMgr.LoadAsset<LevelFriendItem>(AssetType.Prefab, TemplateFriendName);
                assetCache.Cache(AssetType.Prefab, TemplateFriendName);
                if (obj != null)
                {
                    cacheFriendObjs.Add(obj);
                }
            }

            if (FriendGrid && null != obj)
            {
                // As in the overall list, a row that failed to load is skipped.
                FriendGrid.AddChild(obj.transform);
                GlobalFunc.ResetTransform(obj.transform);

                obj.Show(list[i]);
            }
        }

        if (FriendGrid && TotalRank && FriendRank)
        {
            TotalRank.SetActive(false);
            FriendRank.SetActive(true);

            FriendGrid.Reposition();
            FriendGrid.GetComponentInParent<UIScrollView>().ResetPosition();
        }
    }
}

public class LevelTotalItem : MonoBehaviour
{
    public UILabel Grade;
    public UILabel Name;
    public UILabel Point;
    public UISprite TopSign;

    public Color NormalColor;
    public Color SelfColor;

    public string[] TopSignNames;

    public int LimitGrade = 20;

    /// <summary>
    /// Passing isNormal as false gives all three labels SelfColor instead of NormalColor.
    /// </summary>
    public void Show(Protocols.LevelRankItem data, bool isNormal)
    {
        // All four widgets must be assigned. Otherwise nothing is filled and the row is not
        // activated, so it stays hidden after the controller's reset.
        if (Grade && Name && Point && TopSign)
        {
            // Ranks up to LimitGrade show the rank number. Deeper ranks show the percent, or "-"
            // when it is -1. With LimitGrade 20, rank 21 with percent 15 shows "15%".
            Grade.text = data.rank <= LimitGrade ? data.rank.ToString() : (data.percent != -1 ? data.percent + "%" : "-");
            Name.text = data.name;
            // A score of -1 is shown as "-".
            Point.text = data.score != -1 ? data.score.ToString() : "-";

            Color color = isNormal ? NormalColor : SelfColor;
            Point.color = Name.color = Grade.color = color;

            if (data.rank <= TopSignNames.Length)
            {
                TopSign.spriteName = TopSignNames[data.rank - 1];
                TopSign.enabled = true;
            }
            else
            {
                TopSign.enabled = false;
            }

            gameObject.SetActive(true);
        }
    }
}
