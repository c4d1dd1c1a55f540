using System;
using UnityEngine;

/// <summary>
/// One item of a chapter's exchange: the item, how many the player owns, and its price in stones.
/// </summary>
public class UISociatyExItem : MonoBehaviour
{
    public UI_GameItem Item;
    public UILabel OwnLabel;
    public UILabel PriceLabel;
    private GuildLevelMall m_Data;
    private Action<GuildLevelMall> m_ClickAction;

    public void InitExItem(GuildLevelMall data)
    {
        m_Data = data;
        ItemData item = ItemDB.Instance.GetItemById(data.Item.ItemId);
        if (item != null)
        {
            Item.InitItem(new SItemData()
            {
                ItemName = item.name,
                ItemSpriteName = item.icoName,
                Atals = item.atlas,
                HoldCount = 1
            });
        }
        PriceLabel.text = string.Format(GameConstDB.Instance.GetConstByKey("SociatyExPrice"), data.Item.Token1Cost, data.Item.Token2Cost, data.Item.Token3Cost);
        UpdateOwnInfoLab(data.Item.ItemId);
        gameObject.SetActive(true);
    }

    public void RegClickAction(Action<GuildLevelMall> clickAction)
    {
        m_ClickAction = clickAction;
    }

    /// <summary>
    /// Refreshes the owned count when the changed item is this one.
    /// </summary>
    public void UpdateOwnInfoLab(int itemId)
    {
        if (m_Data == null || m_Data.Item.ItemId != itemId)
        {
            return;
        }
        ItemData item = ItemDB.Instance.GetItemById(itemId);
        OwnLabel.text = (item != null ? item.OnlineCount : 0).ToString();
    }

    public void OnClickExchange()
    {
        if (m_ClickAction != null)
        {
            m_ClickAction(m_Data);
        }
    }
}
