/*
 * Shows the guild rank list in a scroll grid of UISociatyItem rows. The grid is built on the first
 * Show call and reused after that.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The guild rank list.
/// </summary>
public class UISociatyRankView : MonoBehaviour
{
    public UISociatyItem ItemPrefab;
    public UIGrid ItemGrid;
    public UIScrollView ScrollView;
    private GridShowInfo<UISociatyItem, SociatyNetInfo> m_GridInfo;
    /// <summary>
    /// The item callback reads this at fill time, so the latest Show call's value applies to every
    /// row it fills.
    /// </summary>
    private bool m_HasSociaty;

    public bool IsShowing
    {
        get { return gameObject.activeSelf; }
    }

    public void Show(List<SociatyNetInfo> list, bool hasSociaty)
    {
        m_HasSociaty = hasSociaty;
        if (m_GridInfo == null)
        {
            m_GridInfo = new GridShowInfo<UISociatyItem, SociatyNetInfo>(ItemPrefab, ItemGrid, ScrollView);
            m_GridInfo.InitCallback = (item, info) => item.Show(info, m_HasSociaty);
        }
        gameObject.SetActive(true);
        // A null list is shown as an empty list.
        UI_CommonLogic.ShowScrollGrid(m_GridInfo, list ?? new List<SociatyNetInfo>());
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
