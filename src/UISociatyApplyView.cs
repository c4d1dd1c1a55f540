/*
 * Shows the join requests through a GridShowInfo that is built on the first Show and filled by
 * UI_CommonLogic.ShowScrollGrid. Its bind callback records each control it binds in m_Items, which
 * SelectTarget walks to mark one requester.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The list of requests to join, with how many there are against the limit.
/// </summary>
public class UISociatyApplyView : MonoBehaviour
{
    public UILabel ApplyNumLabel;
    public UISociatyApplyItem ItemPrefab;
    public UIGrid ItemGrid;
    public UIScrollView ScrollView;
    private GridShowInfo<UISociatyApplyItem, ApplyInfo> m_GridInfo;
    /// <summary>
    /// Holds every control bound at least once; hidden ones stay in the list, which is why
    /// SelectTarget checks activeSelf.
    /// </summary>
    private List<UISociatyApplyItem> m_Items = new List<UISociatyApplyItem>();

    public bool IsShowing { get; private set; }

    public void Show(List<ApplyInfo> applies)
    {
        if (m_GridInfo == null)
        {
            m_GridInfo = new GridShowInfo<UISociatyApplyItem, ApplyInfo>(ItemPrefab, ItemGrid, ScrollView);
            m_GridInfo.InitCallback = (item, info) =>
            {
                item.ShowItem(info);
                item.SetSelected(false);
                // The Contains check keeps a reused control from being added twice.
                if (!m_Items.Contains(item))
                {
                    m_Items.Add(item);
                }
            };
        }
        IsShowing = true;
        gameObject.SetActive(true);
        UI_CommonLogic.ShowScrollGrid(m_GridInfo, applies);
    }

    public void Hide()
    {
        IsShowing = false;
        gameObject.SetActive(false);
    }

    public void ShowApplyNum(int count, int limit)
    {
        ApplyNumLabel.text = string.Format("{0}/{1}", count, limit);
    }

    public void SelectTarget(ulong roleId)
    {
        foreach (UISociatyApplyItem item in m_Items)
        {
            // Matches only a shown control whose data carries this role id.
            bool selected = item.gameObject.activeSelf && item.InitData != null && item.InitData.roleId == roleId;
            item.SetSelected(selected);
            if (selected)
            {
                // The selected control also broadcasts its click, as if the player had tapped it.
                item.OnClickItem();
            }
        }
    }
}
