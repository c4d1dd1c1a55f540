/*
 * Fills a scroll grid with item cells for a list of clothes and shows the view; Hide only
 * deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The clothes a shown player wears.
/// </summary>
public class UICollocationView : MonoBehaviour
{
    public UI_GameItem ItemPrefab;
    public UIGrid ItemGrid;
    public UIScrollView ScrollView;
    private GridShowInfo<UI_GameItem, ItemData> m_GridInfo;

    public void Show(List<ItemData> items)
    {
        // The grid helper is built on the first Show and reused, so later calls only refill it.
        if (m_GridInfo == null)
        {
            m_GridInfo = new GridShowInfo<UI_GameItem, ItemData>(ItemPrefab, ItemGrid, ScrollView);
            // Each cell gets the item's name, its level as stars, its atlas and its icon.
            m_GridInfo.InitCallback = (ctrl, data) => ctrl.InitItem(new SItemData()
            {
                ItemName = data.name,
                StarLevel = data.level,
                Atals = data.atlas,
                ItemSpriteName = data.icoName
            });
        }
        gameObject.SetActive(true);
        UI_CommonLogic.ShowScrollGrid(m_GridInfo, items);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
