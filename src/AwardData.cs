/*
 * Wraps a RewardItem by copying its type, value and count, and fills a sprite and label to show
 * it. An item reward shows the item's own atlas, icon and name; any other reward type shows a
 * token icon with the text name×(count*value).
 */
using Protocols;
using System;
using ErrorID = Protocols.Error.ErrorID;

[System.Serializable]
public class AwardData : RewardItem
{
    private ItemData item;

    public AwardData()
	{
	}
    public AwardData(RewardItem data)
    {
        InitData(data);
	}

    public ItemData AwardItem
    {
        get 
        {
            if (type != RewardType.Item)
                return null;
            // The cached ItemData is fetched again whenever value no longer matches its id, so a
            // changed value still resolves to the right item.
            if(item == null || item.id != value)
            {
                item = ItemDB.Instance.GetItemById(value);
            }
            return item; 
        }
    }

    public void InitData(RewardItem raw)
    {
        type = raw.type;
        value = raw.value;
        count = raw.count;
    }

    /// <summary>
    /// 展示设置
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="label"></param>
    public bool SetDisplayInfo(UISprite sprite, UILabel label)
    {
        // Returns true for a non-item reward even when no token icon is found, and false for an
        // item reward or a null sprite.
        if (null == sprite)
            return false;

        var tmp = AwardItem;
        if (tmp == null)
        {
            TokenIcon icon = UiInfoDB.Instance.GetTokenInfo(type);
            if (icon != null)
            {
                sprite.spriteName = icon.DisplayIcon;
                // A token reward with value 10 and count 3 shows the token name followed by ×30.
                label.SetText(String.Format("{0}×{1}", icon.TokenName, count * value));
            }

            return true;
        }
        else
        {
            sprite.atlas = tmp.atlas;
            sprite.spriteName = tmp.icoName;
            label.SetText(tmp.name);
        }

        return false;
    }
}
