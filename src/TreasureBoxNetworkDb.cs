/*
 * Holds treasure-box shop data per mall type: TreasureBoxAllNetworkDB maps each TreasureMallType
 * to its own TreasureBoxNetworkDB and routes list responses and ownership updates to it.
 * TreasureBoxNetworkDB rebuilds its show-type groups from a TreasureBoxMallListRsp, filling each
 * MallItemData from ItemDB and the package data. Later updates mark purchased items as owned.
 * Lookups by mall item id search every group and return the first match or null.
 */
using System;
using System.Collections.Generic;
using Protocols;

public class TreasureBoxAllNetworkDB
{
    public static readonly TreasureBoxAllNetworkDB Instance = new TreasureBoxAllNetworkDB();

    private Dictionary<TreasureMallType, TreasureBoxNetworkDB> mallDict = new Dictionary<TreasureMallType, TreasureBoxNetworkDB>();

    public void SerializeNetData(TreasureBoxMallListRsp rsp)
    {
        var type = rsp.MallType;
        // The first response for a type creates its database; later ones refresh the same object,
        // so references to it stay current.
        if (mallDict.ContainsKey(type))
        {
            mallDict[type].SerializeNetData(rsp);
        }
        else
        {
            var netDb = new TreasureBoxNetworkDB();
            netDb.SerializeNetData(rsp);
            mallDict.Add(type, netDb);
        }
    }

    public TreasureBoxNetworkDB GetDataByWishType(TreasureMallType type)
    {
        if (mallDict.ContainsKey(type))
        {
            return mallDict[type];
        }        
        Logger.LogWarning(string.Format("TreasureBoxNetworkDB is null by type is {0}", type));
        // A missing type gets a fresh empty database that is not stored, so changes made to it are
        // lost and the lookup keeps missing until a list response arrives.
        return new TreasureBoxNetworkDB();
    }

    public void UpdateMallItemState(TreasureMallType type, List<int> itemIds)
    {
        if (mallDict.ContainsKey(type))
        {
            mallDict[type].UpdateMallItemState(itemIds);
        }
        else
        {
            Logger.LogWarning(string.Format("TreasureBoxNetworkDB is null by type is {0}", type));
        }
    }
}

public class TreasureBoxNetworkDB : MallBaseNetworkDb
{
    /// <summary>
    /// Copies name, icon and id from ItemDB; ItemId and MallItemId both get the item id. Nothing is
    /// set when the item is unknown or mallData is null, yet SerializeNetData still adds that entry
    /// with default fields.
    /// </summary>
    public static void InitTbMallItemData(MallItemData mallData, int price, int itemId, TreasureTokenType TokenType)
    {               
        var itemData = ItemDB.Instance.GetItemById(itemId);
        if (itemData != null && mallData != null)
        {
            mallData.Name = itemData.name;
            mallData.ItemIconName = itemData.icoName;
            mallData.ItemId = itemData.id;
            mallData.MallItemId = itemData.id;
            // The token is converted by enum name, so RewardType needs a member named like the
            // TreasureTokenType value or Enum.Parse throws.
            mallData.Token = (RewardType)System.Enum.Parse(typeof(RewardType), TokenType.ToString());
            mallData.Price = price;
            mallData.IsHad = GameMainController.Instance.GetPackageNetData.OwnedItem(itemId);
        }
    }

    /// <summary>
    /// 更新协议数据
    /// </summary>
    public void SerializeNetData(TreasureBoxMallListRsp rsp)
    {
        if (rsp != null && rsp.mallLists != null)
        {
            // A full rebuild: every group is cleared, but only when the response and its lists are
            // non-null.
            mallDataDict.Clear();
            MallItemData mallData = null;
            List<MallItemData> mallList = null;
            
            foreach (var item in rsp.mallLists)
            {
                // Keys are item types; several can map to one show type and then share its list,
                // which is re-sorted after each group is appended.
                ItemShowType showType = ItemShowTypeDB.Instance.GetItemShowType((ItemType)item.Key);
                if (showType == ItemShowType.Clothes) //衣服不显示
                    continue;
                if (!mallDataDict.TryGetValue(showType, out mallList))
                {
                    mallList = new List<MallItemData>();
                    mallDataDict[showType] = mallList;
                }
                foreach (var it in item.Value)
                {
                    mallData = new MallItemData();
                    InitTbMallItemData(mallData, it.Cost, it.Id, it.TokenType);
                    mallList.Add(mallData);
                }
                mallList.Sort(MallItemShowLogic.SortItems);
            }
        }
    }
        
    public void UpdateMallItemState(List<int> itemIds)
    {
        // Returns early when GlobalFunc.CheckField rejects itemIds.
        if (!GlobalFunc.CheckField("TreasureBoxNetworkDB.UpdateMallItemState",itemIds))
        {
            return;
        }
        var mallData = default(MallItemData);
        for (int index = itemIds.Count - 1; index >= 0; --index)
        {
            mallData = GetItemData(itemIds[index]);
            if (mallData != null)
            {
                // Ownership is only ever set to true here; ids not in any group are ignored.
                mallData.IsHad = true;
            }
        }
    }

    public MallItemData GetItemData(int mallItemId)
    {
        MallItemData mallData=null;
        foreach (var listPair in mallDataDict)
        {
            // First match across groups in dictionary order; null when absent.
            mallData = listPair.Value.Find(data => data.MallItemId == mallItemId);
            if (mallData != null)
            {
                break;
            }
        }
        return mallData;
    }
}
