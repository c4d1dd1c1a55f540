/*
 * A reward cell that shows either an item or a currency token with a count. Both InitItem
 * overloads first remember the icon's starting atlas as defaultAtlas and then branch. Items go
 * through InitItemInfo, which reads ItemDB and sizes the icon. Tokens go through InitTokenInfo,
 * which switches back to defaultAtlas and picks the icon, name and size by reward type. Whether
 * the cell's object name contains "Bigger" decides between large and small sizes.
 * DisplayItemInfoCompare orders such entries for sorting.
 */
using System;
using UnityEngine;

public class UI_CommonDisplayItem : MonoBehaviour
{
    
    public UILabel nameLabel;
    public UISprite itemIcon;
    public UILabel ItemCountLabel;

    /// <summary>
    /// Count 标题要显示
    /// </summary>
    public bool IsShowCountTitle;

    private int itemID;
    /// <summary>
    /// When false, clicks never open item details.
    /// </summary>
    public bool IsEnableClick = true;
    
    enum DisplayType//物品类型
    {
        Item,       //物品
        Token       //代币
    }
    private DisplayType displayType;

    /// <summary>
    /// The atlas the icon had on first init. Token icons are drawn from it even after an item has
    /// swapped the icon's atlas.
    /// </summary>
    private UIAtlas defaultAtlas;  //默认图集

    public void InitItem(DisplayItemInfo  info)
    {
        gameObject.SetActive(true);

        // Captured only once, before any item atlas is assigned, so later calls keep the original
        // atlas.
        if (defaultAtlas == null)
        {
            defaultAtlas = itemIcon.atlas;
        }

         // Any reward type other than Item is shown as a token, using info.Count unchanged.
         if (info.RewardType == Protocols.RewardType.Item)
        {
            InitItemInfo(info.itemId, info.Count);
        }
        else
        {
            InitTokenInfo(info.RewardType, info.Count);  
        }
    }

    public void InitItem(Protocols.RewardItem reawrdItem)  
    {
        gameObject.SetActive(true);

        if (defaultAtlas == null)
        {
            defaultAtlas = itemIcon.atlas;
        }

        if (reawrdItem.type == Protocols.RewardType.Item)  //物品
        {
            InitItemInfo(reawrdItem.value, reawrdItem.count);
        }
        else
        {
            // For PK points a nonzero value is taken as the token amount itself; for other tokens a
            // nonzero value is multiplied by the count, a count of 0 counting as 1 as the server
            // grants it. When value is zero the count is shown instead. For example value 50,
            // count 3 shows 150.
            int tokenCount = reawrdItem.value != 0 ? (reawrdItem.type == Protocols.RewardType.PKPoint ? reawrdItem.value : reawrdItem.value * Mathf.Max(1, reawrdItem.count)) : reawrdItem.count;  //PK代币 直接返回的就是代币的量 来自关卡挑战里面获得的， 其他的 返回的count 是要乘以value的
            InitTokenInfo(reawrdItem.type, tokenCount);  
        }
    }

    /// <summary>
    /// 初始化物品信息
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="itemCount"></param>
    private void InitItemInfo(int itemId,int itemCount)
    {
        displayType = DisplayType.Item;

        ItemData itemData = ItemDB.Instance.GetItemById(itemId);
        itemID = itemId;
        // With an unknown id the previous name and sprite remain, but the count and size are still
        // updated and itemID points to the new id.
        if (itemData != null)
        {
            if (nameLabel != null)
            {
                nameLabel.text = itemData.name;
            }
            
            itemIcon.atlas = itemData.atlas;
            itemIcon.spriteName = itemData.icoName;
        }

        UpdateCountLab(itemCount);
        UpdateItemIconSize();
    }

    /// <summary>
    /// 初始化代币信息
    /// </summary>
    /// <param name="rewardType"></param>
    /// <param name="rewardValue"></param>
    private void InitTokenInfo(Protocols.RewardType rewardType, int rewardValue)
    {
        displayType = DisplayType.Token;

        itemIcon.atlas = defaultAtlas;

        // PKPoint uses the PKToken constant key. Other types use their enum name as the key.
        string tokenKey = rewardType == Protocols.RewardType.PKPoint ? "PKToken" : rewardType.ToString();

        itemIcon.spriteName = UiInfoDB.Instance.GetTokenDisPlayIcon(rewardType);

        if (nameLabel != null)
        {
            // Without a separate count label the amount is added to the name, e.g. the token name
            // followed by "x150". Otherwise the name holds only the token name.
            if (ItemCountLabel == null)
            {
                nameLabel.text = string.Format("{0}x{1}", GameConstDB.Instance.GetConstByKey(tokenKey), rewardValue);
            }
            else
            {
                nameLabel.text = GameConstDB.Instance.GetConstByKey(tokenKey);
            }
        }

        UpdateCountLab(rewardValue);
        UpdateIconSize(rewardType);
    }

    /// <summary>
    /// 更新物品／代币的数量显示
    /// </summary>
    /// <param name="itemCount"></param>
    private void UpdateCountLab(int itemCount)
    {
        // Cells without a count label skip this. With IsShowCountTitle a count of 3 shows "x3";
        // without it, "3".
        if (ItemCountLabel)
        {
            if (this.IsShowCountTitle)
            {
                this.ItemCountLabel.text = string.Format("x{0}", itemCount);
            }
            else
            {
                this.ItemCountLabel.text = itemCount.ToString();
            }
        }
    }
    
    /// <summary>
    /// 显示 物品详情
    /// </summary>
    public void OnItemClick()
    {
        // Token cells and cells with clicks disabled open nothing.
        if (displayType == DisplayType.Token || !IsEnableClick)
            return;

        DetailController.ShowItemDetail(itemID);
    }

    /// <summary>
    /// 更新ICon大小
    /// </summary>
    private void UpdateIconSize(Protocols.RewardType rewardType)
    {
        // Cells named with "Bigger" get 80-wide token icons, and other cells get 60-wide ones.
        // Guild token icons are 20 taller than wide in both cases.
        if (transform.name.Contains("Bigger"))
        {
            if (rewardType == Protocols.RewardType.GuildToken)
            {
                itemIcon.width = 80;
                itemIcon.height = 100;
            }
            else
            {
                itemIcon.width = 80;
                itemIcon.height = 80;
            }
        }
        else
        {
            if (rewardType == Protocols.RewardType.GuildToken)
            {
                itemIcon.width = 60;
                itemIcon.height = 80;
            }
            else
            {
                itemIcon.width = 60;
                itemIcon.height = 60;
            }
        }
    }


    private void UpdateItemIconSize()
    {
        // Item icons are square: 110 for "Bigger" cells and 70 otherwise.
        if (transform.name.Contains("Bigger"))
        {
            itemIcon.width = 110;
            itemIcon.height = 110;
        }
        else
        {
            itemIcon.width = 70;
            itemIcon.height = 70;
        }
    }
}

public class DisplayItemInfoCompare
{
    //先物品后货币：物品按id从大到小排序，货币按 钻石 > 精力 > PK代币 > 金币的顺序
    public static int Compare(DisplayItemInfo x, DisplayItemInfo y)
    {
        // Items map to their negated id and tokens map to 1-4 (Diamond, Stamina, PKPoint, Gold).
        // Ascending order therefore puts items with larger ids first: ids 20 and 5 map to -20 and
        // -5. Any other reward type maps to 0.
        int xNumber = 0;
        int yNumber = 0;

        if (x.RewardType == Protocols.RewardType.Item)
        {
            xNumber = -x.itemId;
        }
        if (x.RewardType == Protocols.RewardType.Diamond)
        {
            xNumber = 1;
        }
        if (x.RewardType == Protocols.RewardType.Stamina)
        {
            xNumber = 2;
        }
        if (x.RewardType == Protocols.RewardType.PKPoint)
        {
            xNumber = 3;
        }

        if (x.RewardType == Protocols.RewardType.Gold)
        {
            xNumber = 4;
        }

        if (y.RewardType == Protocols.RewardType.Item)
        {
            yNumber = -y.itemId;
        }
        if (y.RewardType == Protocols.RewardType.Diamond)
        {
            yNumber = 1;
        }
        if (y.RewardType == Protocols.RewardType.Stamina)
        {
            yNumber = 2;
        }
        if (y.RewardType == Protocols.RewardType.PKPoint)
        {
            yNumber = 3;
        }

        if (y.RewardType == Protocols.RewardType.Gold)
        {
            yNumber = 4;
        }

        // The difference is the result. For example, x Diamond (1) against y Gold (4) gives -3, so
        // Diamond sorts first.
        return xNumber - yNumber;

    }
}
