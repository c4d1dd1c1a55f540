/*
 * Keeps the shop items sold for PK points, grouped by show type in the base class's mallDataDict.
 * SerializeDatas turns each goods entry of a CompetitionMallListRsp into a MallItemData and files
 * it under the show type of its associated item, skipping names already present. GetItemDatas
 * refreshes ownership from the package data and sorts a group before returning it, and GetItemData
 * finds an item by mall id outside the Recommend group. A single instance is exposed through
 * Instance.
 */
using System;
using System.Collections.Generic;
using Protocols;

public class PkMallNetworkDb : MallBaseNetworkDb
{
    public static readonly PkMallNetworkDb Instance = new PkMallNetworkDb();

    private PkMallNetworkDb()
    {
           
    }

    public override IList<MallItemData> GetItemDatas(ItemShowType showType)
    {
        List<MallItemData> mallDatas = null;
        if (mallDataDict.TryGetValue(showType, out mallDatas))
        {
            // Ownership is re-read on every call, and the sort rearranges the stored list itself.
            for (int index = mallDatas.Count - 1; index >= 0; --index)
            {
                mallDatas[index].IsHad = GameMainController.Instance.GetPackageNetData.OwnedItem(mallDatas[index].MallItemId);                    
            }
            mallDatas.Sort(MallItemShowLogic.SortItems);
        }
        // null when no list exists for the show type.
        return mallDatas;
    }

    public void SerializeDatas(CompetitionMallListRsp rsp)
    {
        if (rsp == null)
        {
            return;
        }
        PKGoods goods = null;
        MallItemData data = null;
        ItemData item = null;
        // Goods are visited from last to first, so when two share a name the later one in the
        // response is the one kept by _AddItem. Goods whose Id is not in ItemDB are skipped, and
        // existing lists are not cleared first.
        for (int index = rsp.mallGoods.Count - 1; index >= 0; --index)
        {
            goods = rsp.mallGoods[index];
            item = ItemDB.Instance.GetItemById(goods.Id);
            if (item!=null)
            {
                data = new MallItemData()
                {
                    MallItemId= goods.Id,
                    Price=goods.Price,
                    ItemId=goods.AssItemId,
                    Token=RewardType.PKPoint,
                    Name=item.name,
                    Atlas=item.atlas,
                    ItemIconName=item.icoName,
                    IsHad = GameMainController.Instance.GetPackageNetData.OwnedItem(goods.ItemId)
                };
                _AddItem(data);
            }
        }
    }

    private void _AddItem(MallItemData mallItem)
    {
        // Items lacking an associated item or goods data are dropped.
        if (mallItem == null || mallItem.AssociateItem == null)
        {
            return;
        }
            
        var associateData = mallItem.GoodsData;
        if ( associateData == null || mallItem.AssociateItem == null)
        {
            return;
        }
        var showType = ItemShowTypeDB.Instance.GetItemShowType(mallItem.AssociateItem.type);
        var datalist = GetTypeDataList(showType);
        if (datalist != null)
        {
            // Duplicates are detected by Name within the show-type list; a match discards the new
            // item and keeps the stored one.
            MallItemData existData = datalist.Find(m => m.Name == mallItem.Name);
            if (existData == null)
            {
                datalist.Add(mallItem);
            }
            else
            {
                mallItem = null;
            }
        }
    }

    internal MallItemData GetItemData(int id)
    {
        MallItemData data = null;
        foreach (var item in mallDataDict)
        {
            // Recommend is skipped, so an item listed only there is not found and null comes back.
            if (item.Key == ItemShowType.Recommend)
            {
                continue;
            }

            data = item.Value.Find(d => d.MallItemId == id);
            if (data != null)
            {
                break;
            }
        }

        return data;
    }
}
