/*
 * Holds the bag items and a per-player set of "new item" markers saved to a local ini file.
 * SerializerNetData rebuilds Items from a server snapshot, opens the ini and loads the saved
 * marker ids. It must run first, because the save and load paths use the ini it creates.
 * UpdatePackageItems applies later changes, raising an event per entry and marking newly gained
 * items as new. Markers are grouped by show type in newItems, and firstShowTypes counts marked
 * items per first-class show type. UseNewItem clears a marker and rewrites the file, and the query
 * methods filter Items by show type, item type, style types or name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Protocols;

public class PackageNetData : NetDataBase
{
    public List<Item> Items = new List<Item>();
    private IniFile newItemsDataIni;
#region New Item Data

    private string newItemSavePath = "NewItemData.ini"; //新物品本地化存储文件名
    private string newItemSection = "NewAccount";      //新物品Section名称
    private string playerInfoSecito = "PlayerInfo";//玩家信息
    /// <summary>
    /// Number of player-name slots in the ring under the PlayerInfo section. Reusing a slot drops
    /// that player's saved markers.
    /// </summary>
    private int MaxCachedCountNum = 10; //最大存储玩家ID数量
    //临时新物品列表
    private Dictionary<ItemShowType, List<int>> newItems = new Dictionary<ItemShowType, List<int>>();
    //新物品类型列表
    private Dictionary<ItemShowType, int> firstShowTypes = new Dictionary<ItemShowType, int>();
    /// <summary>
    /// 临时新物品列表
    /// </summary>
    public Dictionary<ItemShowType, List<int>> TemporyAllNewItems { get { return newItems; } }
    /// <summary>
    /// 物品类型列表
    /// </summary>
    public List<ItemShowType> TemporyNewItemFirstShowType { get { return new List<ItemShowType>(firstShowTypes.Keys); } }
    /// <summary>
    /// 读取本地数据
    /// </summary>
    private void LoadLocalData()
    {
        newItemsDataIni.ParseIni();
        _LoadLocalNewItemData();
    }
    /// <summary>
    /// 初始化玩家存储信息
    /// </summary>
    private void _InitSaveInfoData()
    {
        string playerName = GameMainController.Instance.MainActorAttr.Name;
        // Advances the NowRank slot and writes the current name there. Example: NowRank "9"
        // becomes (9 + 1) % 10 = 0, so the name in slot 0 loses its marker entry before slot 0
        // takes the current name. A missing or unparseable NowRank starts at 0 and removes
        // nothing.
        string sNowRank = newItemsDataIni.GetString(playerInfoSecito, "NowRank", string.Empty);
        int iNowRank = 0;
        if (!int.TryParse(sNowRank, out iNowRank))
        {
            iNowRank = 0;
        }
        else
        {
            iNowRank = (iNowRank + 1) % MaxCachedCountNum;

            string oldPlayerName = newItemsDataIni.GetString(playerInfoSecito, iNowRank.ToString(), string.Empty);
            if (!string.IsNullOrEmpty(oldPlayerName))
            {
                newItemsDataIni.RemoveConfig(newItemSection, oldPlayerName);
            }
        }
        //当前角色的名称
        newItemsDataIni.SetString(playerInfoSecito, "NowRank", iNowRank.ToString());
        newItemsDataIni.SetString(playerInfoSecito, iNowRank.ToString(), playerName);

        return;
    }

    /// <summary>
    /// 读取新物品的本地数据
    /// </summary>
    private void _LoadLocalNewItemData()
    {
        string playerName = GameMainController.Instance.MainActorAttr.Name;
        // Each saved id goes through UpdateNewItem, which keeps it only if it is still owned. An
        // empty or missing entry registers the player in the slot ring instead.
        string sNewItemIds = newItemsDataIni.GetString(newItemSection, playerName, string.Empty);
        if (!string.IsNullOrEmpty(sNewItemIds))
        {
            //读取数据
            var datas = sNewItemIds.GetDatasFromSemicolonStr<string>(StringSplitOptions.None);
            foreach (string strId in datas)
            {
                int id = 0;
                if (int.TryParse(strId, out id))
                {
                    UpdateNewItem(id);
                }
            }
        }
        else
        {
            //没有找到,将当前的玩家姓名存储了.
            _InitSaveInfoData();
        }
    }
    /// <summary>
    /// 存储
    /// </summary>
    public void SaveLocalNewItemData()
    {
        // Writes every marked id followed by ";" and ends with 0; ids 5 and 7 give "5;7;0". With
        // no markers the value is "0", which is not empty, so the next load reads it instead of
        // taking the slot-registration path.
        StringBuilder NewItemsId = new StringBuilder();
        foreach (var item in newItems)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                NewItemsId.Append(item.Value[i]);
                NewItemsId.Append(";");
            }
        }
        NewItemsId.Append(0);
        newItemsDataIni.SetString(newItemSection, GameMainController.Instance.MainActorAttr.Name, NewItemsId.ToString());
        newItemsDataIni.SaveIni();
    }
    /// <summary>
    /// 增加新的物品
    /// </summary>
    /// <param name="newItemId"></param>
    void UpdateNewItem(int newItemId)
    {
        //判断是否拥有这个物品(过滤数据没有拥有的数据)
        if (!OwnedItem(newItemId))
        {
            return;
        }
        /// 获取当前
        ItemData currData = ItemDB.Instance.GetItemById(newItemId);
        // Ids that are not owned or have no item data are never marked.
        if (currData == null)
        {
            return;
        }
        //统计总的物品的类型
        ItemShowType curShowType = ItemShowTypeDB.Instance.GetItemShowType(currData.type);
        if (!newItems.ContainsKey(curShowType))
        {
            newItems[curShowType] = new List<int>();
        }
        if (!newItems[curShowType].Contains(currData.id))
        {
            newItems[curShowType].Add(currData.id);
        }
        else
        {
            return;
        }
        //获取类型对应的第一类类型
        ItemShowType curFirstClassShowType = ItemShowTypeDB.Instance.GetItemFirstClassShowType(currData.type);
        // The first-class counter grows only when the id was not already listed.
        // It therefore counts distinct items.
        if (!firstShowTypes.ContainsKey(curFirstClassShowType))
        {
            firstShowTypes[curFirstClassShowType] = 1;
        }
        else
        {
            firstShowTypes[curFirstClassShowType] += 1;
        }
    }
    /// <summary>
    /// 判断是否是新物品
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public bool IsNewItem(int itemId)
    {
        // With no markers at all, returns false without looking the item up.
        if (newItems.Count == 0)
        {
            return false;
        }
        var curItem = ItemDB.Instance.GetItemById(itemId);
        if (curItem != null)
        {
            ItemShowType itemShowType = ItemShowTypeDB.Instance.GetItemShowType(curItem.type);
            if (newItems.ContainsKey(itemShowType))
            {
                return newItems[itemShowType].Contains(itemId);
            }
        }
        return false;
    }
    /// <summary>
    /// 使用新物品
    /// </summary>
    /// <param name="itemId"></param>
    public void UseNewItem(int itemId)
    {
        var curItem = ItemDB.Instance.GetItemById(itemId);
        if (curItem != null)
        {
            ItemShowType itemShowType = ItemShowTypeDB.Instance.GetItemShowType(curItem.type);
            if (newItems.ContainsKey(itemShowType))
            {
                // Empty buckets are removed, so newItems.Count == 0 means there are no markers at
                // all; IsNewItem relies on that.
                bool wasNew = newItems[itemShowType].Contains(itemId);
                if (wasNew)
                {
                    //移除指定的新物品
                    newItems[itemShowType].Remove(itemId);
                    //如果道具的数量为0,就移除这个ShowType
                    if (newItems[itemShowType].Count == 0)
                    {
                        newItems.Remove(itemShowType);
                    }
                }
                //处理存储类型的信息
                ItemShowType firstClassShowType = ItemShowTypeDB.Instance.GetItemFirstClassShowType(curItem.type);
                // This counter is decremented only when this particular id was marked.
                if (wasNew && firstShowTypes.ContainsKey(firstClassShowType))
                {
                    //正常移除
                    firstShowTypes[firstClassShowType] -= 1;
                    // A first-class type whose count reaches 0 is removed, so
                    // TemporyNewItemFirstShowType lists only types that still have marked items.
                    if (firstShowTypes[firstClassShowType] <= 0)
                    {
                        firstShowTypes.Remove(firstClassShowType);
                    }
                }
                // Runs whenever the item's show type had markers, even when this id was not one of
                // them.
                SaveLocalNewItemData();
            }
        }
    }
    #endregion
    public override void SerializerNetData(VersionProto info)
    {
        PackageInfo rsp = info.data as PackageInfo;
        Items.Clear();
        Version = info.version;

        // Grid entries without a positive count, and items whose ItemData is missing after
        // Serialize, are left out.
        foreach (GridItem gi in rsp.items)
        {
            if (gi.Count <= 0)
            {
                continue;
            }

            Item item = new Item();
            item.Serialize(gi);

            if (item.ItemData != null)
            {
                Items.Add(item);
            }
        }
        // Items is filled before the ini is loaded, so OwnedItem can filter the saved ids.
        newItemsDataIni = new IniFile(GameFileUtil.GetFilePath(GameFileType.Config, newItemSavePath, GameFileUseType.Write), false);
        LoadLocalData();
    }
    /// <summary>
    /// 改变物品
    /// </summary>
    /// <param name="items"></param>
    public void UpdatePackageItems(List<GridItem> items)
    {
        foreach (GridItem gi in items)
        {
            EventBagItemUpdateInfo eventInfo = new EventBagItemUpdateInfo();
            eventInfo.ItemId = gi.ItemId;
            eventInfo.ItemCount = gi.Count;
            Item item = Items.Find((Item m) => { return m.Id == gi.ItemId; });
            // IsFirstGet is true when the id was not in Items before this update.
            eventInfo.IsFirstGet = item == null;
            if (item != null)
            {
                // A count of 0 removes the item, and any other count overwrites it. Unknown ids
                // are added only when they resolve to item data, and only those reach
                // UpdateNewItem.
                if (gi.Count == 0)
                {
                    Items.Remove(item);
                }
                else
                {
                    item.Serialize(gi);
                }
            }
            else
            {
                item = new Item();
                item.Serialize(gi);
                if (item.ItemData != null)
                {
                    Items.Add(item);
                    UpdateNewItem(item.Id);
                }
            }
            // The event is sent for every incoming entry, including entries that were not added.
            EventController.Instance.EventSystem.SendEvent(eventInfo);
        }
        //背包数据存档
        SaveData(NetDataType.Package);
        // The bag save and the ini save each run once after all entries, not once per item.
        SaveLocalNewItemData();
    }
    /// <summary>
    /// 通过指定的类型,获得物品数据
    /// <param name="showType">二级分类</param>
    /// </summary>
    public List<Item> GetPackageItemByShowType(ItemShowType showType)
    {
        return GetItemByShowType(showType);
    }
    /// <summary>
    /// 获取指定3级类型的物品
    /// </summary>
    /// <param name="showType"></param>
    /// <returns></returns>
    public List<Item> GetItemByShowType(ItemShowType showType)
    {
        // Builds a new list on each call, so callers can change it without touching Items.
        List<Item> searchRes = new List<Item>();
        foreach (var item in Items)
        {
            // The None show type (no tab) always yields an empty list.
            if (ItemShowTypeDB.Instance.GetItemShowType(item.ItemType) == showType && showType != ItemShowType.None)
            {
                searchRes.Add(item);
            }
        }
        return searchRes;
    }
    /// <summary>
    /// 通过类型获取物品数据
    /// </summary>
    /// <param name="showType"></param>
    /// <returns></returns>
    public List<ItemData> GetBagItemsByShowType(ItemShowType showType)
    {
        List<ItemData> dataRes = new List<ItemData>();
        //根据类型获取背包中物品列表
        List<Item> searchRes = GetPackageItemByShowType(showType);
        foreach (var item in searchRes)
        {
            if (item != null && item.ItemData != null)
            {
                dataRes.Add(item.ItemData);
            }
        }
        return dataRes;
    }
    /// <summary>
    /// 通过物品类型搜索
    /// </summary>
    /// <param name="types">道具类型</param>
    public List<ItemData> SearchBagItems(ItemShowType showType, params StyleType[] types)
    {
        // An item stays only if its main style types contain every requested type. Example: asking
        // for A and B excludes an item that has only A. With no types, every item with data in the
        // show type is returned.
        List<Item> searchRes = GetItemByShowType(showType);
        List<ItemData> finalData = new List<ItemData>();
        foreach (var item in searchRes)
        {
            if (item == null||item.ItemData==null)
            {
                continue;
            }
            bool curRes = true;
            var gendreTypes = ItemDB.Instance.GetMainSytleTypeById(item.ItemData.id);
            //此物品不含任何一个性别类型，if条件中屏蔽掉了null的情况
            if (types != null)
            {
                for (int i = 0; i < types.Length; i++)
                {
                    if (!gendreTypes.Contains(types[i]))
                    {
                        curRes = false;
                        break;
                    }
                }
            }

            if (curRes)
            {
                finalData.Add(item.ItemData);
            }
        }
        return finalData;
    }
    /// <summary>
    /// 通过大类型搜索
    /// </summary>
    /// <param name="itemType"></param>
    /// <returns></returns>
    public List<Item> GetPackageItemByType(ItemType type)
    {
        List<Item> node = new List<Item>();
        foreach (var item in Items)
        {
            if (item.ItemType == type && item.ItemData != null)
            {
                node.Add(item);
            }
        }
        return node;
    }
    /// <summary>
    /// 通过大类型搜索
    /// </summary>
    /// <param name="itemType"></param>
    /// <returns></returns>
    public List<ItemData> GetBagItemsByItemType(ItemType itemType)
    {
        var searchRes = GetPackageItemByType(itemType);
        List<ItemData> result = new List<ItemData>();
        foreach (var item in searchRes)
        {
            if (item != null && item.ItemData != null)
            {
                result.Add(item.ItemData);
            }
        }
        return result;
    }
    /// <summary>
    /// 通过物品名称搜索
    /// </summary>
    /// <param name="itemName">物品名称</param>
    public List<ItemData> SearchBagItems(string itemName)
    {
        // Null or empty text returns null rather than an empty list.
        if (string.IsNullOrEmpty(itemName))
        {
            return null;
        }
        List<ItemData> node = new List<ItemData>();
        foreach (var item in Items)
        {
            if (item.ItemData == null)
            {
                continue;
            }
            ItemData idData = item.ItemData;
            // Matches any substring of the name and keeps only items whose numeric type is below
            // 100.
            if (idData != null && idData.name.Contains(itemName) && (int)idData.type < 100)
            {
                node.Add(idData);
            }
        }
        return node;
    }
    /// <summary>
    /// 获得包裹物品Item by id
    /// </summary>
    public Item GetItemById(int id)
    {
        return Items.Find((Item m) => { return m.Id == id; });
    }

    /// <summary>
    /// 是否拥有物品
    /// </summary>
    public bool OwnedItem(int id)
    {
        Item item = GetItemById(id);
        // An item that is present with a count of 0 or less counts as not owned.
        if (item == null || item.Count <= 0)
        {
            return false;
        }

        return true;
    }
}
