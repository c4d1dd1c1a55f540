/*
 * Builds and queries the mall catalogue, grouped by display category. The base class stores one
 * list of MallItemData per leaf ItemShowType and offers lookups by category, item type and mall
 * item id; it also updates ownership from an item update message. MallNetworkDB, the single shared
 * instance, fills those lists from the active rows of the static mall table. Each row is converted
 * once into a MallItemData and added to every category its semicolon-separated labels name, so one
 * object can sit in several lists and a change to it shows in all. After filling, each list is
 * sorted so unlocked goods come first.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Protocols;

public class MallBaseNetworkDb : IItemNetworkDb<MallItemData>
{
    //商城项展示类型 - 数据列表
    protected Dictionary<ItemShowType, List<MallItemData>> mallDataDict = new Dictionary<ItemShowType, List<MallItemData>>();

    /// <summary>
    /// True once any category list exists, even an empty one; Release makes it false again.
    /// </summary>
    public bool HasData
    {
        get
        {
            return mallDataDict.Count > 0;
        }
    }

    /// <summary>
    /// 获得商品列表
    /// </summary>
    /// <param name="showType">Insteadof MallItemType2.</param>
    /// <returns></returns>
    public virtual IList<MallItemData> GetItemDatas(ItemShowType showType)
    {
        // Returns the stored list itself, or null when the category has no list.
        List<MallItemData> retList = null;
        mallDataDict.TryGetValue(showType, out retList);
        return retList;
    }

    /// <summary>
    /// The goods whose item is of the given type, from every show type list, each once.
    /// </summary>
    public virtual IList<MallItemData> GetItemDatas(ItemType itemType)
    {
        // One MallItemData can sit in several category lists, so the Contains check keeps each
        // good once. Goods with no AssociateItem are skipped.
        List<MallItemData> retList = new List<MallItemData>();
        foreach (var curMallDataList in mallDataDict.Values)
        {
            foreach (var item in curMallDataList)
            {
                ItemData data = item.AssociateItem;
                if (data != null && data.type == itemType && !retList.Contains(item))
                {
                    retList.Add(item);
                }
            }
        }
        return retList;
    }

    /// <summary>
    /// 根据itemId获得商品
    /// </summary>
    /// <param name="mallItemId"></param>
    /// <returns></returns>
    public virtual MallItemData GetMallItem(int mallItemId)
    {
        MallItemData retData = null;
        foreach (var curMallDataList in mallDataDict.Values)
        {
            // Searches the lists in dictionary order and returns the first match; a good listed in
            // several categories is the same shared object either way.
            retData = curMallDataList.Find(
                delegate (MallItemData item)
                {
                    if(item.MallItemId == mallItemId)
                    {
                        return true;
                    }
                    return false;
                }
            );
            if (retData != null) //如果找到了直接跳出 避免浪费时间
            {
                break;
            }
        }
        return retData;
    }
    /// <summary>
    /// 获取展示类型对应的列表，不存在则创建；全部类型和非叶子类型返回null
    /// </summary>
    /// <param name="showType"></param>
    /// <returns></returns>
    protected List<MallItemData> GetTypeDataList(ItemShowType showType)
    {
        //需要排除不在当前展示类型中的和混合的类型，比如全部 和 Uncategory
        if (showType == ItemShowType.All || !ItemShowTypeDB.Instance.IsLeafNode(showType))
        {
            return null;
        }

        // Lists are created lazily and stored, so HasData turns true as soon as one valid label is
        // seen.
        List<MallItemData> targetList = null;
        if(!mallDataDict.TryGetValue(showType,out targetList))
        {
            targetList = new List<MallItemData>();
            mallDataDict[showType] = targetList;
        }
        return targetList;
    }

    //处理itemUpdate
    protected virtual void OnItemUpdateNtf(Protocol msgentry)
    {
        // Nothing happens when parsing yields null.
        ItemUpdateNtf typedMessage = NetworkLogic.ParseProtocol<ItemUpdateNtf>(msgentry);

        if (typedMessage != null)
        {
            //返回道具进行更新
            MallItemData item = null;

            foreach (GridItem newItem in typedMessage.updateData)
            {
                // Looks each update up by its ItemId through GetMallItem, which compares against
                // MallItemId. A match gets IsHad set when Count is above zero and HasItemCount set
                // to Count.
                item = this.GetMallItem(newItem.ItemId);

                if (item != null)
                {
                    item.IsHad = newItem.Count > 0;
                    item.HasItemCount = newItem.Count;
                }
            }
        }
    }

    public void Release()
    {
        // Only empties the dictionary; MallItemData objects already handed out keep their values.
        mallDataDict.Clear();
    }
}

public class MallNetworkDB : MallBaseNetworkDb
{
    private MallNetworkDB() { }
    /// <summary>
    /// Created eagerly, and the constructor is private, so this is the only instance.
    /// </summary>
    public static readonly MallNetworkDB Instance = new MallNetworkDB();

    /// <summary>
    /// 把购买的商品登记为已拥有
    /// </summary>
    /// <param name="itemIds"></param>
    public void UpdateMallItemState(List<int> itemIds)
    {
        // Returns without changes when GlobalFunc.CheckField rejects the list.
        if (!GlobalFunc.CheckField("MallNetworkDB.UpdateMallItemState", itemIds))
            return;

        // Each id is marked owned in the Recommend list and in the list found through its item
        // type; when both lookups return the same shared object, it is simply set twice.
        for (int i = itemIds.Count - 1; i >= 0; i--)
        {
            //本地更新
            _ChangeItemHadState(this.GetItemData(ItemShowType.Recommend, itemIds[i]), true);
            _ChangeItemHadState(this.GetItemData(itemIds[i]), true);
        }
    }

    private void _ChangeItemHadState(MallItemData data, bool isHad)
    {
        if (data != null)
        {
            data.IsHad = isHad;
        }
    }

    /// <summary>
    /// 从mallDataDict中根据show type获得具体商品
    /// </summary>
    /// <param name="showType"></param>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public MallItemData GetItemData(ItemShowType showType, int itemId)
    {
        MallItemData retData = null;

        List<MallItemData> list = null;
        // A category with no list gives null without searching the other lists.
        if (this.mallDataDict.TryGetValue(showType, out list))
        {
            retData = list.Find(
                delegate (MallItemData item)
                {
                    return item.MallItemId == itemId;
                }
            );
            return retData;
        }
        return null;
    }

    /// <summary>
    /// 从mallDataDic中获得itemData，直接传入mallItemId
    /// </summary>
    /// <param name="mallItemId"></param>
    /// <returns></returns>
    public MallItemData GetItemData(int mallItemId)
    {
        MallItemData mdata = null;

        // The id is first used as an ItemDB key. If its item type maps to a category other than
        // All, only that list is searched, and a miss returns null with no further scan.
        // Otherwise, including ids ItemDB does not know, every list is searched for a MallItemId
        // equal to the id.
        ItemData data = ItemDB.Instance.GetItemById(mallItemId);
        if (data != null)
        {
            ItemShowType itemShowType = SingletonVirtualDataBase<MallShowTypeDB>.Instance.GetMallItemShowTypeByItemType(data.type); //通过类型获取对应的商品展示区域
            if (itemShowType != ItemShowType.All)
            {
                return GetItemData(itemShowType, mallItemId);             //如果能获取展示区域就直接获取mallData
            }
        }
        foreach (KeyValuePair<ItemShowType, List<MallItemData>> mallD in mallDataDict)
        {
            mdata = mallD.Value.Find(
                delegate (MallItemData cdata)
                {
                    return cdata.MallItemId == mallItemId;
                }
            );
            if (mdata != null)
            {
                break;
            }
        }
        return mdata;
    }

    /// <summary>
    /// 重新分类
    /// </summary>
    /// <param name="itemMallData"></param>
    /// <returns></returns>
    private MallItemData ParseItemMallData2MallItemData(ItemMallData itemMallData)
    {
        // A row whose ItemId is missing from ItemDB still yields a new MallItemData, left with
        // default values.
        MallItemData retData = new MallItemData();
        ItemData data = ItemDB.Instance.GetItemById(itemMallData.ItemId);                           
        if (data != null)
        {
            retData.Name = data.name;
            retData.ItemIconName = data.icoName;
            retData.MallItemId = itemMallData.Id;                               
            retData.ItemId = data.id;
            // PayType 0 means Gold; any other value means Diamond.
            retData.Token = itemMallData.PayType == 0 ? RewardType.Gold : RewardType.Diamond;
            retData.Price = itemMallData.Price;
            int[] orders = GlobalFunc.GetDatasFromSemicolonStr<int>(itemMallData.Order);         //order 通过；分离   0代表arrange order    1代表recommend order
            // Example: Order "5;9" sets ArrangementOrder 5 and RecommendOrder 9, while "5" sets
            // both to 5. Three or more values use only the first value, for both.
            if (orders.Length == 2)
            {                               
                retData.ArrangementOrder = orders[0];
                retData.RecommendOrder = orders[1];
            }
            else if (orders.Length >= 1)
            {
                retData.ArrangementOrder = orders[0];
                retData.RecommendOrder = orders[0];
            }

            // The GM flag unlocks everything and leaves UnlockCondition unset; in the other branch
            // UnlockCondition is always stored.
            if (GameMainController.Instance.MainActorAttr.GmUnlockMall >= 1)
            {
                retData.IsLock = false;
            }
            else
            {
                //解锁信息
                int unlockCondition = SingletonVirtualDataBase<MallItemUnlockDB>.Instance.GetUnlockConditionId(itemMallData.ItemId);
                // A nonzero condition is a level id. The good stays locked until that level has
                // server data and a grade whose enum value is above 1. A zero condition leaves
                // IsLock at its default.
                if (unlockCondition != 0)
                {
                    //获得剧情解锁
                    OtomeLevel oLevel = GlobalNetworkDB.Instance.GetOtomeLevelData(unlockCondition);
                    retData.IsLock = (oLevel == null || (int)oLevel.Grade <= 1);
                }
                retData.UnlockCondition = unlockCondition;
            }
            if (itemMallData.IsOnDiscount)
            {
                retData.Discount = itemMallData.Discount;
            }

            //购买状态
            retData.SaleType = (SaleType)itemMallData.DisplayLabel;
            // Ownership is taken from the player's package at build time; OnItemUpdateNtf and
            // UpdateMallItemState change it later.
            retData.IsHad = GameMainController.Instance.GetPackageNetData.OwnedItem(itemMallData.ItemId);
        }
        return retData;
    }
    /// <summary>
    /// 序列化商城列表
    /// </summary>
    public void SerializeLocalMallDatas()
    {
        // Existing lists are appended to, not rebuilt; Release empties them.
        List<ItemMallData> itemDataList = SingletonVirtualDataBase<ItemMallDB>.Instance.GetCurActiveMallItemData();
        foreach (ItemMallData imd in itemDataList)
        {

            //根据labels添加
            string[] labels = GlobalFunc.GetDatasFromSemicolonStr<string>(imd.Lables);
            // Each nonempty label adds the good to one category list. Unknown labels map to All
            // and are logged; non-leaf categories are skipped without a log.
            for (int i = 0; i < labels.Length; i++)
            {
                if (string.IsNullOrEmpty(labels[i]))
                {
                    continue;
                }
                ItemShowType showType = SingletonVirtualDataBase<MallShowTypeDB>.Instance.GetMallItemShowType(labels[i]);
                if (showType == ItemShowType.All)
                {
                    Logger.LogError("[cannot find key '{0}' in ShowTypeLabelMap]", labels[i]);
                    continue;
                }

                List<MallItemData> targetList = null;
                targetList = GetTypeDataList(showType);
                if(targetList == null)
                {
                    // Labels that map to All or a non-leaf type are skipped; other labels and
                    // items are still added.
                    continue;
                }

                //如果数据已经生成，就直接分类添加到列表
                MallItemData mallItemData = GetItemData(imd.ItemId);
                // GetItemData is given imd.ItemId. When it finds an object already placed under
                // another label, that object is reused so all lists share it; otherwise a new one
                // is built from the row.
                if(mallItemData == null)
                {
                    mallItemData = ParseItemMallData2MallItemData(imd);                         //通过ItemMallData 来筛选出mall相关数据生成新的MallItemData
                }

                if (targetList != null)
                {
                    targetList.Add(mallItemData);
                }
            }
        }

        foreach (KeyValuePair<ItemShowType, List<MallItemData>> mallDataDic in mallDataDict)
        {
            if (mallDataDic.Value != null)
            {
                // Example for a non-Recommend list with both goods unlocked: ArrangementOrder 5
                // against 9 gives 9 − 5 = 4 > 0, so the 9 comes first. Equal orders fall back to
                // ItemId ascending, and the Recommend list uses RecommendOrder the same way. Each
                // list is sorted on its own, so one object can hold different positions in
                // different lists.
                mallDataDic.Value.Sort(delegate (MallItemData x, MallItemData y)       //已解锁全部排在前面，lock相同时按排序值降序，排序值相同按ItemId升序
                {
                    return x.IsLock == y.IsLock ? (mallDataDic.Key != ItemShowType.Recommend ?
                    (y.ArrangementOrder != x.ArrangementOrder ?
                        y.ArrangementOrder - x.ArrangementOrder
                        : x.ItemId - y.ItemId) :             //通过ArrangementOrder降序排序
                        (y.RecommendOrder != x.RecommendOrder ?
                        y.RecommendOrder - x.RecommendOrder
                        : x.ItemId - y.ItemId)) :  //通过RecommendOrder降序排序
                        (!x.IsLock ? -1 : 1);
                });

            }
        }
    }
}
