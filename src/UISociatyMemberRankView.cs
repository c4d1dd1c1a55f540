/*
 * Shows the member ranking in a scroll grid, filling each grid item from one MemberNetInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISociatyMemberRankView : MonoBehaviour
{
    public UIMemberRankItem ItemPrefab;
    public UIGrid ItemGrid;
    public UIScrollView ScrollView;
    private GridShowInfo<UIMemberRankItem, MemberNetInfo> m_GridInfo;

    public void Show(List<MemberNetInfo> ranks)
    {
        // Built on the first Show call, then reused for each later list.
        if (m_GridInfo == null)
        {
            m_GridInfo = new GridShowInfo<UIMemberRankItem, MemberNetInfo>(ItemPrefab, ItemGrid, ScrollView);
            m_GridInfo.InitCallback = (item, info) => item.Show(info);
        }
        gameObject.SetActive(true);
        UI_CommonLogic.ShowScrollGrid(m_GridInfo, ranks);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
