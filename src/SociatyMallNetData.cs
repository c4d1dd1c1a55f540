using System;
using System.Collections.Generic;
using Protocols;

/// <summary>
/// The guild's two malls as the server last sent them: the Taolele goods (items for guild
/// tokens, refreshed daily) and the Jean court (suits unlocked by guild activity).
/// </summary>
public class SociatyMallNetData
{
    static SociatyMallNetData instance;

    public static SociatyMallNetData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SociatyMallNetData();
            }
            return instance;
        }
    }

    public GuildTaoMallListNtf TaoMallData { get; private set; }
    public GuildJeanMallListNtf JeanMallData { get; private set; }

    /// <summary>
    /// Diamonds a refresh costs once the free ones are used.
    /// </summary>
    public int TaoLeleCostDiamond
    {
        get { return ConstValueDB.Instance.GetConstByKey("TaoMallRefreshDiamond"); }
    }

    public void SerializeTaoMallData(GuildTaoMallListNtf ntf)
    {
        TaoMallData = ntf;
    }

    public void SerializeJeanMallData(GuildJeanMallListNtf ntf)
    {
        JeanMallData = ntf;
    }

    public GuildTaoMallGoods GetTaoMallGoodItemData(int goodsId)
    {
        return TaoMallData != null ? TaoMallData.Goods.Find(m => m.GoodsId == goodsId) : null;
    }

    /// <summary>
    /// The Taolele goods as mall entries (priced in guild tokens).
    /// </summary>
    public List<MallItemData> GetMallDatas()
    {
        List<MallItemData> datas = new List<MallItemData>();
        if (TaoMallData == null)
        {
            return datas;
        }
        foreach (GuildTaoMallGoods goods in TaoMallData.Goods)
        {
            ItemData item = ItemDB.Instance.GetItemById(goods.GoodsId);
            if (item == null)
            {
                continue;
            }
            Item owned = GameMainController.Instance.GetPackageNetData.GetItemById(goods.GoodsId);
            datas.Add(new MallItemData
            {
                MallItemId = goods.GoodsId,
                ItemId = goods.GoodsId,
                Name = item.name,
                Atlas = item.atlas,
                ItemIconName = item.icoName,
                Token = RewardType.GuildToken,
                Price = goods.Price,
                IsSelledOut = goods.IsExchanged,
                HasItemCount = owned != null ? owned.Count : 0,
                IsHad = owned != null && owned.Count > 0,
            });
        }
        return datas;
    }

    public List<GuildJeanMallGoods> GetJumboCourtDatas()
    {
        return JeanMallData != null ? new List<GuildJeanMallGoods>(JeanMallData.Goods) : new List<GuildJeanMallGoods>();
    }

    public GuildJeanMallGoods GetJumboCourtItemDataByPapperId(int paperSuitId)
    {
        return JeanMallData != null ? JeanMallData.Goods.Find(m => m.PaperSuitId == paperSuitId) : null;
    }
}
