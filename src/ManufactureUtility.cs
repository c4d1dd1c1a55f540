/*
 * Drives the filter tabs and item list of the manufacture screens. Init stores the items, loads
 * the card and filter prefabs once, and builds one pooled filter per ShowTypes entry. Picking a
 * filter selects the stored items matching its item types, sorts them by the current scene's
 * rules, pins a configured first item and lays them out as pooled cards. Cards sit in ItemGrid or
 * in the tiled TiledItemGrid, and the pull-up and pull-down handlers move them between the two
 * while toggling the panels. The owning screen hears of card clicks through the callback from Init
 * and reports selection back through UpdateItemState.
 */
using UnityEngine;

using System.Collections.Generic;
using System;


public class ManufactureUtility : MonoBehaviour
{
    public string ManufactureItemName;
    public UIGrid ItemGrid;

    public UIGrid TiledItemGrid;

    public GameObject ItemPanel;
    public UITweener TiledItemPanel;

    public UIGrid FilterGrid;
    /// <summary>
    /// These prefab templates are loaded on the first Init and kept inactive; cards and filters are
    /// clones of them.
    /// </summary>
    private ManufactureItem templateItem;
    private UI_ItemShowType templateFilter;

    public List<ItemShowType> ShowTypes = new List<ItemShowType>();
    public string FilterItemName = "Template_FilterItem";

    private UI_ItemShowType curShowFilter;
    private Action<ManufactureItem> onItemClick;
    private bool isTiledMode;
    private ManufactureItem curSelectedItem;
    /// <summary>
    /// The pools are reused by index across rebuilds. Surplus entries are hidden, not destroyed.
    /// </summary>
    private List<UI_ItemShowType> cacheFilters = new List<UI_ItemShowType>();
    private List<ManufactureItem> cacheObjects = new List<ManufactureItem>();
    private List<ItemData> showItemDatas = new List<ItemData>();

    /// <summary>
    /// Records each prefab name loaded in Init so that OnDestroy can unload them.
    /// </summary>
    private AssetNameCache assetCache = new AssetNameCache();

    void OnDestroy()
    {
        // release all ugui resource
        assetCache.UnloadAll();
    }

    /// <summary>
    /// Needs a filter to have been chosen, because curShowFilter starts null.
    /// </summary>
    public ItemShowType CurrentShowType
    {
        get
        {
            return curShowFilter.ShowType;
        }
    }

    /// <summary>
    /// Needs a card to have been selected through UpdateItemState.
    /// </summary>
    public int CurrentShowItem
    {
        get
        {
            return curSelectedItem.MData.id;
        }
    }

    public UIManufactureItemShow ItemShow;
    /// <summary>
    /// 进化的物品大图
    /// </summary>
    public ManufactureItem GridItemShow;

    public bool IsTiledMode
    {
        get
        {
            return isTiledMode;
        }
    }

    public void Init(List<ItemData> items, Action<ManufactureItem> onItemClick)
    {
        showItemDatas.Clear();
        // Copies the caller's items, so every filter rebuild works from this list and not from the
        // caller's.
        showItemDatas.AddRange(items);
        this.onItemClick = onItemClick;

        if (templateItem == null)
        {
            templateItem = ResourceMgr.LoadAsset<ManufactureItem>(
                AssetManage.AssetType.Prefab, ManufactureItemName);
            assetCache.Cache(AssetManage.AssetType.Prefab, ManufactureItemName);
            // Clones made from the inactive template start inactive and are switched on only once
            // placed.
            templateItem.gameObject.SetActive(false);
        }

        if (templateFilter == null)
        {
            templateFilter = ResourceMgr.LoadAsset<UI_ItemShowType>(
                AssetManage.AssetType.Prefab, FilterItemName);
            assetCache.Cache(AssetManage.AssetType.Prefab, FilterItemName);
            templateFilter.gameObject.SetActive(false);
        }

        if (TiledItemPanel)
        {
            TiledItemPanel.gameObject.SetActive(false);
        }

        CreateFilterItems();
    }

    private void CreateFilterItems()
    {
        if (ShowTypes.Count == 0)
        {
            return;
        }

        // Hides every pooled filter first, so leftovers from a longer earlier list stay hidden.
        HideCacheFilterObjects();

        for (int i = 0; i < ShowTypes.Count; ++i)
        {
            UI_ItemShowType item = null;
            if (i < cacheFilters.Count)
            {
                item = cacheFilters[i];
            }
            else
            {
                item = Instantiate(templateFilter) as UI_ItemShowType;
                cacheFilters.Add(item);
            }

            // Without FilterGrid, clones are still created and pooled but never placed or shown.
            if (FilterGrid)
            {
                FilterGrid.AddChild(item.transform);
                GlobalFunc.ResetTransform(item.transform);
                item.InitData(ShowTypes[i], OnFitlerClick);
                item.gameObject.SetActive(true);
            }
        }

        if (FilterGrid)
        {
            FilterGrid.Reposition();
        }
    }

    /// <summary>
    /// Shows the first filter.
    /// </summary>
    /// <returns>The first filter.</returns>
    public void ShowFirstFilter()
    {
        if (FilterGrid.GetChildList().Count == 0)
        return;
        // The first child is assumed to carry UI_ItemShowType. Clicking it rebuilds the list
        // before the first card is picked.
        var item = FilterGrid.GetChild(0).GetComponent<UI_ItemShowType>();
        OnFitlerClick(item);
        ShowFirstItem();
    }

    public void ShowSpecialItem(ItemShowType showType, int itemId)
    {
        // If the type is not found, this logs and shows the first filter. If the id is not found,
        // it logs and picks the first card of the current grid.
        UI_ItemShowType filter = GetShowTypeItem(showType);
        if (filter != null)
        {
            OnFitlerClick(filter);
        }
        else
        {
            Logger.LogError(string.Format("ShowSpecialItem is error by {0} type is not found", showType));
            ShowFirstFilter();
        }

        // Searches only ItemGrid, whatever the tiled mode.
        ManufactureItem item = GetShowItem(itemId);
        if (onItemClick != null && item != null)
        {
            onItemClick(item);
        }
        else
        {
            Logger.LogError(string.Format("ShowSpecialItem is error by {0} item is not found", itemId));
            ShowFirstItem();
        }

        // The centering is queued through Timer.RegSchedule with 0.3 instead of running at once.
        // The closure skips whichever of item and filter was not found.
        Timer.RegSchedule(0.3f, () =>
            {
                if (item != null)
                {
                    MoveSpeacityItem2center(ItemPanel.transform.FindChild("Scroll View").GetComponent<UIScrollView>(), item.transform);
                }

                if (filter != null)
                {
                    MoveSpeacityItem2center(FilterGrid.transform.parent.GetComponent<UIScrollView>(), filter.transform);
                }
            },
            false);
    }

    private void MoveSpeacityItem2center(UIScrollView scrollView, Transform target)
    {
        if (scrollView == null || target == null)
        { return ; }
        var panel = scrollView.GetComponent<UIPanel>();
        if (panel == null)
        { return; }

        // Negating the target's position in panel space gives the offset that brings it to the
        // panel origin; a target at local (120, -40) yields (-120, 40).
        Vector3 pos = -panel.cachedTransform.InverseTransformPoint(target.transform.position);
        // On an axis the view cannot scroll, the offset component is replaced by the panel's
        // current local coordinate.
        if (!scrollView.canMoveHorizontally)
        {
            Vector3 mPos = panel.cachedTransform.localPosition;
            pos.x = mPos.x;
        }
        if (!scrollView.canMoveVertically)
        {
            pos.y = panel.cachedTransform.localPosition.y;
        }

        scrollView.MoveRelative(pos);
        // Clamps the result so the content does not end up past its scroll bounds.
        scrollView.RestrictWithinBounds(true);
    }

    private UI_ItemShowType GetShowTypeItem(ItemShowType showType)
    {
        // A linear scan that returns the first matching filter, or null.
        foreach (var item in FilterGrid.GetChildList())
        {
            var comp = item.GetComponent<UI_ItemShowType>();
            if (comp != null && comp.ShowType == showType)
            {
                return comp;
            }
        }
        
        return null;
    }

    private ManufactureItem GetShowItem(int itemId)
    {
        foreach (var item in ItemGrid.GetChildList())
        {
            var comp = item.GetComponent<ManufactureItem>();
            if (comp != null && comp.MData.id == itemId)
            {
                return comp;
            }
        }

        return null;
    }

    private void ShowFirstItem()
    {
        // Picks from the grid for the current mode; the first child is assumed to carry a
        // ManufactureItem.
        UIGrid grid = !isTiledMode ? ItemGrid : TiledItemGrid;
        if (grid.GetChildList().Count > 0)
        {
            ManufactureItem item = grid.GetChild(0).GetComponent<ManufactureItem>();
            if (onItemClick != null)
            {
                onItemClick(item);
            }
        }
    }

    private void OnFitlerClick(UI_ItemShowType item)
    {
        // The first call adopts the clicked filter without the same-type check. After that,
        // clicking the current type returns early and the list is not rebuilt.
        if (curShowFilter == null)
        {
            curShowFilter = item;
        }
        else
        {
            if (curShowFilter.ShowType == item.ShowType)
            {
                return;
            }
        }

        UpdateFilterState(item);
        ShowItems();
    }

    private void ShowItems()
    {
        // If there is no ShowTypeData for the type, the grid is left as it was.
        ShowTypeData data = ItemShowTypeDB.Instance.GetShowTypeData(curShowFilter.ShowType);
        if (data != null)
        {
            CreateItem(GetItemsByShowTypeData(data), isTiledMode, curShowFilter.ShowType);
        }
    }

    private void UpdateFilterState(UI_ItemShowType selectedFilter)
    {
        if (selectedFilter != null)
        {
            // A None filter never shows a selected state and does not become curShowFilter here.
            if (selectedFilter.ShowType == ItemShowType.None)
            {
                return;
            }

            if (curShowFilter != null)
            {
                curShowFilter.SelectState(false);
            }

            selectedFilter.SelectState(true);

            curShowFilter = selectedFilter;
        }
    }

    private List<ItemData> GetItemsByShowTypeData(ShowTypeData data)
    {
		List<ItemData> items = new List<ItemData>();

        // Keeps the order of showItemDatas. An item is added once per matching entry in ItemTypes,
        // so a type listed twice adds the item twice.
        foreach (var item in showItemDatas)
        {
            foreach (ItemType type in data.ItemTypes)
            {
                if (item.type == type)
                {
					items.Add(item);
				}
            }
        }
        return items;
    }

    private void HideCacheObjects()
    {
        foreach (var item in cacheObjects)
        {
            item.gameObject.SetActive(false);
        }
    }

    private void HideCacheFilterObjects()
    {
        foreach (var item in cacheFilters)
        {
            item.gameObject.SetActive(false);
        }
    }

    private void CreateItem(List<ItemData> items, bool tiled, ItemShowType showType)
    {
        if (items != null)
        {
            // Sorting runs first, so the pinned item inserted afterwards keeps index 0.
            items = SortItem(items);
            items = InsertFirstItem(items, showType);
            UIGrid grid = !tiled ? ItemGrid : TiledItemGrid;

            // Each needed card takes the pooled object at its index and Show switches it on;
            // pooled cards left over stay hidden.
            HideCacheObjects();
            for (int i = 0; i < items.Count; i++)
            {
                ManufactureItem item = null;
                if (i < cacheObjects.Count)
                {
                    item = cacheObjects[i];
                }
                else
                {
                    item = Instantiate(templateItem) as ManufactureItem;
                    cacheObjects.Add(item);
                }

                if (grid)
                {
                    grid.AddChild(item.transform);
                    GlobalFunc.ResetTransform(item.transform);
                    item.Show(items[i], onItemClick);
                }
            }

            if (grid)
            {
                // Sorting None keeps the order built above instead of letting the grid reorder
                // children. ResetPosition then scrolls back to the start.
                grid.sorting = UIGrid.Sorting.None;
                grid.Reposition();
                grid.GetComponentInParent<UIScrollView>().ResetPosition();
            }
        }
    }

    private List<ItemData> InsertFirstItem(List<ItemData> items, ItemShowType showType)
    {
        // The pinned item is configured per current scene and show type; with no entry the list is
        // unchanged.
        ManufactureSortData sortData = SingletonVirtualDataBase<ManufactureSortDB>.Instance.GetSortDataBySystemAndType(SceneManager.CurScene, showType);
        if (sortData != null)
        {
            ItemData data = items.Find(m => m.id == sortData.FirstId);
            if (data != null)
            {
                items.Remove(data);
                items.Insert(0, data);
            }
            else
            {
                Logger.LogError(string.Format("[Manufacture] not found item by itemlist FirstId {0} showType {1}", sortData.FirstId, sortData.SystemType));
            }
        }

        return items;
    }

    private List<ItemData> SortItem(List<ItemData> items)
    {
        // Scenes without a case keep the filtered order.
        switch (SceneManager.CurScene)
        {
            case GameScene.ClothManufacture:
                {
                    items.Sort(SortItemClothManufacture);
                }
                break;
            case GameScene.Evolution:
                {
                    items.Sort(SortItemEvolution);
                }
                break;
            case GameScene.ClothColouration:
                {
                    items.Sort(SortItemColouration);
                }
                break;
        }
        return items;
    }

    /// <summary>
    /// ManufactureScence 排序
    /// </summary>
    /// <param name="m"></param>
    /// <param name="n"></param>
    /// <returns></returns>
    private int SortItemClothManufacture(ItemData m, ItemData n)
    {
        MakeData dataM = ManufactureMakeDB.Instance.GetDataByID(m.id);
        MakeData dataN = ManufactureMakeDB.Instance.GetDataByID(n.id);
        if (dataM != null && dataN != null)
        {
            // Order of precedence: owned drawing paper first, then makeable, then products not yet
            // owned, then ascending id. Items without a recipe fall straight to id order.
            if (GlobalFunc.OwnItem(dataM.DrawingPaperId) && !GlobalFunc.OwnItem(dataN.DrawingPaperId))
            {
                return -1;
            }
            if (!GlobalFunc.OwnItem(dataM.DrawingPaperId) && GlobalFunc.OwnItem(dataN.DrawingPaperId))
            {
                return 1;
            }

            if (GlobalFunc.CheckCanMake(dataM) && !GlobalFunc.CheckCanMake(dataN))
            {
                return -1;
            }
            if (!GlobalFunc.CheckCanMake(dataM) && GlobalFunc.CheckCanMake(dataN))
            {
                return 1;
            }

            // The signs flip here, so an already owned product sorts after one that is not owned.
            if (GlobalFunc.OwnItem(dataM.ProductId) && !GlobalFunc.OwnItem(dataN.ProductId))
            {
                return 1;
            }
            if (!GlobalFunc.OwnItem(dataM.ProductId) && GlobalFunc.OwnItem(dataN.ProductId))
            {
                return -1;
            }

            // Ids 7 and 12 give -5, so 7 comes first.
            return m.id - n.id;
        }
        return m.id - n.id;
    }

    /// <summary>
    /// ColorationScence 排序
    /// </summary>
    /// <param name="m"></param>
    /// <param name="n"></param>
    /// <returns></returns>
    private int SortItemColouration(ItemData m, ItemData n)
    {
        ColorationData dataM = ManufactureColorationDB.Instance.GetDataByID(m.id);
        ColorationData dataN = ManufactureColorationDB.Instance.GetDataByID(n.id);
        if (dataM != null && dataN != null)
        {
            int mValue = GlobalFunc.CheckDyePRI(dataM);
            int nValue = GlobalFunc.CheckDyePRI(dataN);
            if (mValue == nValue)
            {
                return m.id - n.id;
            }
            // Higher priority comes first: values 2 for m and 5 for n give 3, which places n
            // before m.
            return nValue - mValue;
        }
        return m.id - n.id;
    }

    /// <summary>
    /// EvolveScence 排序
    /// </summary>
    /// <param name="m"></param>
    /// <param name="n"></param>
    /// <returns></returns>
    private int SortItemEvolution(ItemData m, ItemData n)
    {
        EvolutionData dataM = ManufactureEvolutionDB.Instance.GetEvolutionDataById(m.id);
        EvolutionData dataN = ManufactureEvolutionDB.Instance.GetEvolutionDataById(n.id);
        if (dataM != null && dataN != null)
        {
            int mValue = GlobalFunc.CheckEvolutionPRI(dataM);
            int nValue = GlobalFunc.CheckEvolutionPRI(dataN);
            if (mValue == nValue)
            {
                return m.id - n.id;
            }
            // Same scheme as colouration: descending CheckEvolutionPRI value, with ties broken by
            // ascending id.
            return nValue - mValue;
        }
        return m.id - n.id;
    }

    public void OnPullUpClick()
    {
        // Set before ChangeItemPosition, which reads it to move the cards from ItemGrid into
        // TiledItemGrid.
        isTiledMode = true;
        if (TiledItemPanel && TiledItemGrid && ItemGrid && ItemPanel)
        {
            TiledItemPanel.gameObject.SetActive(true);
            ChangeItemPosition();
            ItemPanel.SetActive(false);

            // Clears the callback left by a pull-down, so it does not run when the forward play
            // finishes.
            TiledItemPanel.onFinished.Clear();
            TiledItemPanel.PlayForward();
        }
    }

    private void ChangeItemPosition()
    {
        // src is the grid for the current mode and receives every child of the other grid, which
        // is why callers set isTiledMode first.
        UIGrid src = !isTiledMode ? ItemGrid : TiledItemGrid;
        UIGrid dest = !isTiledMode ? TiledItemGrid : ItemGrid;

        src.GetChildList().Clear();
        foreach (var target in dest.GetChildList())
        {
            src.gameObject.SetActive(false);
            src.AddChild(target);
            src.gameObject.SetActive(true);
            GlobalFunc.ResetTransform(target);
        }
        src.Reposition();
    }

    public void OnPullDownClick()
    {
        // The flag is cleared at once, but the cards move back to ItemGrid only when the reverse
        // tween finishes.
        isTiledMode = false;

        if (TiledItemPanel)
        {
            TiledItemPanel.PlayReverse();
            TiledItemPanel.SetOnFinished(() =>
            {
                if (ItemPanel)
                {
                    ItemPanel.SetActive(true);
                }
                ChangeItemPosition();
                TiledItemPanel.gameObject.SetActive(false);
            });
        }
    }

    public void UpdateItemState(ManufactureItem selected)
    {
        // On the first selection the same card is deselected and then selected, so it ends
        // selected.
        if (curSelectedItem == null)
        {
            curSelectedItem = selected;
        }

        curSelectedItem.UpdataSelectState(false);
        selected.UpdataSelectState(true);
        curSelectedItem = selected;
    }

    /// <summary>
    /// Forwards an inventory change to the selected card and to the detail view; either may be
    /// absent.
    /// </summary>
    public void UpdateItemSign(Item item, int itemId)
    {
        if (curSelectedItem != null)
        {
            curSelectedItem.UpdateItemSign(item, itemId);
        }

        if (ItemShow != null)
        {
            ItemShow.UpdateItemNumber(item, itemId);
        }
    }
}
