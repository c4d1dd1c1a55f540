/*
 * Searches for one guild by number or lists recommended guilds, and both share one scroll grid of
 * UISociatyItem rows. IsShowRecommend tells which of the two is on screen. Searches and refreshes
 * are broadcast through the MsgSociaty messenger for another class to answer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds a guild by its shown number, or lists the recommended ones.
/// </summary>
public class UISociatySearchView : MonoBehaviour
{
    public UIInput IdInput;
    public UISociatyItem ItemPrefab;
    public UIGrid ItemGrid;
    public UIScrollView ScrollView;
    private GridShowInfo<UISociatyItem, SociatyNetInfo> m_GridInfo;
    private bool m_HasSociaty;

    public bool IsShowing
    {
        get { return gameObject.activeSelf; }
    }

    public bool IsShowRecommend { get; private set; }

    public void ShowRecommend(List<SociatyNetInfo> list, bool hasSociaty)
    {
        IsShowRecommend = true;
        ShowList(list, hasSociaty);
    }

    public void ShowSearchResult(SociatyNetInfo info, bool hasSociaty)
    {
        IsShowRecommend = false;
        // A single search result is shown as a one-row list.
        ShowList(new List<SociatyNetInfo>() { info }, hasSociaty);
    }

    private void ShowList(List<SociatyNetInfo> list, bool hasSociaty)
    {
        m_HasSociaty = hasSociaty;
        if (m_GridInfo == null)
        {
            m_GridInfo = new GridShowInfo<UISociatyItem, SociatyNetInfo>(ItemPrefab, ItemGrid, ScrollView);
            // Reads m_HasSociaty at fill time, so the latest call's value applies.
            m_GridInfo.InitCallback = (item, info) => item.Show(info, m_HasSociaty);
        }
        gameObject.SetActive(true);
        UI_CommonLogic.ShowScrollGrid(m_GridInfo, list);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickSearch()
    {
        int id;
        // Input that is not a whole number after trimming, such as an empty box or "12a", sends
        // nothing.
        if (int.TryParse(IdInput.value.Trim(), out id))
        {
            Messenger<MsgSociaty>.Broadcast<int>(MsgSociaty.SearchSociaty, id);
        }
    }

    public void OnClickRefresh()
    {
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.RefreshRecommend);
    }
}
