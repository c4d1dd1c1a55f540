/*
 * Drives a wardrobe screen made of a row of type filter buttons built from ShowTypes, a recycled
 * item grid, per-type and total collection progress, and a search mode by name or by style. Each
 * Show entry point activates the object and runs Init, which loads the template prefabs once,
 * resets search and selection state, rebuilds the filters and total progress, and then a filter is
 * selected. Selecting a filter marks it, updates the type progress and fills the grid, either with
 * that type's closet items or by rerunning the last search. The search view calls back into
 * OnNameSearch and OnStyleSearch, which fill the grid and swap the search and cancel buttons.
 * OnSearchOffClick leaves search mode and lists the current filter's items again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;

public class ClosetController : MonoBehaviour
{
    public UIGrid FilterGrid;
    public CollectProgress TypeProgress;
    public CollectProgress TotalProgress;
    public GameObject SearchBtn;
    public GameObject CancleBtn;

    /// <summary>
    /// Prefab name for the filter template, loaded by Init and recorded in assetCache so it is
    /// unloaded in OnDestroy.
    /// </summary>
    public string FilterItemName = "Template_WardrobeFilter";
    /// <summary>
    /// One filter button is shown per entry, in this order; an empty list leaves the existing
    /// filters untouched.
    /// </summary>
    public List<ItemShowType> ShowTypes = new List<ItemShowType>();
    public string ClothItemName = "Template_WardrobeItem";
    /// <summary>
    /// Filter instances are kept and reused on each rebuild; cached ones beyond ShowTypes.Count
    /// stay hidden.
    /// </summary>
    List<ItemWardrobeFilter> cacheFilters = new List<ItemWardrobeFilter>();
    ItemWardrobeFilter templateFilter;
    /// <summary>
    /// The selected filter; null after Init until a filter is clicked.
    /// </summary>
    ItemWardrobeFilter curShowFilter;
    string TOTAL;

    SearchViewCtrl searchCtrl;

    WardrobeItem templateItem;
    public UIWrapGrid wrapGrid;
    UIWrapGridInfo<WardrobeItem, ItemData> ItemWrapgridInfo;
    public int itemLoopCount = 20;
    List<WardrobeItem> cacheObjects = new List<WardrobeItem>();

    /// <summary>
    /// True after a successful name search or any style search; ShowItems then reruns the stored
    /// search instead of listing the tab.
    /// </summary>
    bool isSearchMode;


    AssetNameCache assetCache = new AssetNameCache();
    private string curSearchName = string.Empty;

    /// <summary>
    /// The last style conditions, stored so a tab change can apply them again.
    /// </summary>
    private List<StyleType> curSearchTypes;

    /// <summary>
    /// Created only once and must run after templateItem is loaded, as Init does; InitCallback
    /// fills each WardrobeItem from its ItemData.
    /// </summary>
    void InitGrid()
    {
        if (ItemWrapgridInfo == null)
        {
            ItemWrapgridInfo = new UIWrapGridInfo<WardrobeItem, ItemData>(templateItem, wrapGrid, itemLoopCount);
            ItemWrapgridInfo.CachedItemCtrls = cacheObjects;
            ItemWrapgridInfo.InitCallback = (WardrobeItem item, ItemData data) => { item.Show(data); };
        }
    }

    /// <summary>
    /// Falls back to Hair when no filter is selected, e.g. right after Init.
    /// </summary>
    public ItemShowType CurShowType()
    {
        if (curShowFilter != null)
        {
            return curShowFilter.ShowType;
        }
        return ItemShowType.Hair;
    }

    public void ShowCloset()
    {
        this.gameObject.SetActive(true);
        Init();
        ShowFirstFilter();
    }

    /// <summary>
    /// Opens on a given type; if no filter button has that type, it logs an error and selects the
    /// first filter instead.
    /// </summary>
    public void ShowSpecial(ItemShowType showType)
    {
        this.gameObject.SetActive(true);
        Init();
        ItemWardrobeFilter specialFilter = GetShowTypeItem(showType);
        if (specialFilter != null)
        {
            OnFitlerClick(specialFilter);
        }
        else
        {
            Logger.LogError($"ShowSpecialItem is error by {showType} type is not found");
            ShowFirstFilter();
        }
    }

    ItemWardrobeFilter GetShowTypeItem(ItemShowType showType)
    {
        // Searches the grid's children, so only filters that CreateFliter added to FilterGrid can
        // be found.
        foreach (var o in FilterGrid.GetChildList())
        {
            ItemWardrobeFilter filter = o.GetComponent<ItemWardrobeFilter>();
            if (filter != null && filter.ShowType == showType)
            {
                return filter;
            }
        }
        return null;
    }

    void OnDestroy()
    {
        assetCache.UnloadAll();
    }

    /// <summary>
    /// Runs on every open; the template prefabs and search view are loaded only on the first call,
    /// and everything else is reset each time.
    /// </summary>
    void Init()
    {
        if (templateItem == null)
        {
            templateItem = ResourceMgr.LoadAsset<WardrobeItem>(AssetManage.AssetType.Prefab, ClothItemName);
            GlobalFunc.HideGameObject(templateItem);
            assetCache.Cache(AssetManage.AssetType.Prefab, ClothItemName);
        }

        if (templateFilter == null)
        {
            templateFilter = ResourceMgr.LoadAsset<ItemWardrobeFilter>(AssetManage.AssetType.Prefab, FilterItemName);
            GlobalFunc.HideGameObject(templateFilter);
            assetCache.Cache(AssetManage.AssetType.Prefab, FilterItemName);
        }
        InitGrid();

        // The search view is created once as a child of this transform and kept hidden until
        // opened.
        if (null == searchCtrl)
        {
            searchCtrl = SearchViewCtrl.LoadSearchView(transform, OnNameSearch, OnStyleSearch);
        }
        if (searchCtrl != null)
        {
            searchCtrl.gameObject.SetActive(false);
        }
        if (FilterGrid)
        {
            FilterGrid.gameObject.SetActive(true);
        }
        WardrobeController.Instance.HideTips();
        // Clearing the selection makes the next OnFitlerClick accept its filter even if it has the
        // same type as before.
        curShowFilter = null;
        curSearchName = string.Empty;
        curSearchTypes = null;
        isSearchMode = false;
        SwitchSearchBtn(false);
        CreateFliter();
        ShowTotalProgress();
    }

    /// <summary>
    /// The total counts closet items below ItemPartBegin, but the current count comes from the
    /// actor's ClothesCount rather than from per-item ownership checks as in ShowTypeProgress.
    /// </summary>
    private void ShowTotalProgress()
    {
        int total = 0;
        foreach (ItemData data in ItemDB.Instance.items)
        {
            // Item types at or above ItemPartBegin are left out of wardrobe totals and name search.
            if (data.type >= ItemType.ItemPartBegin)
                continue;
            if (data.isInCloset)
            {
                total++;
            }
        }
        int cur = GameMainController.Instance.MainActorAttr.ClothesCount;
        // A missing "totalCollection" constant leaves the label empty.
        TOTAL = GameConstDB.Instance.GetConstByKey("totalCollection") == null
            ? string.Empty
            : GameConstDB.Instance.GetConstByKey("totalCollection");
        if (TotalProgress)
        {
            TotalProgress.ShowProgress(TOTAL, cur, total);
        }
    }

    /// <summary>
    /// Counts closet items whose type maps to this show type, and how many of them
    /// GlobalFunc.OwnItem reports as owned; e.g. 12 matching items with 3 owned shows 3/12.
    /// </summary>
    private void ShowTypeProgress(ItemShowType showType)
    {
        int cur = 0;
        int total = 0;
        List<ItemType> list = ItemShowTypeDB.Instance.GetAllItemTypes(showType);
        foreach (ItemData data in ItemDB.Instance.items)
        {
            if (data.isInCloset && list.Contains(data.type))
            {
                total++;
                if (GlobalFunc.OwnItem(data.id))
                {
                    cur++;
                }
            }
        }
        if (TypeProgress)
        {
            TypeProgress.ShowProgress(ItemShowTypeDB.Instance.GetShowName(showType), cur, total);
        }
    }

    /// <summary>
    /// Reuses cached filters by index and instantiates new ones only when ShowTypes outgrows the
    /// cache; e.g. with 3 cached and 5 types, two new filters are made.
    /// </summary>
    private void CreateFliter()
    {
        if (ShowTypes.Count == 0)
            return;

        // Hides every cached filter first, so ones left over from a longer list stay hidden.
        HideCacheFilterObjects();

        for (int i = 0; i < ShowTypes.Count; i++)
        {
            ItemWardrobeFilter filter;
            if (i < cacheFilters.Count)
            {
                filter = cacheFilters[i];
            }
            else
            {
                filter = Instantiate(templateFilter) as ItemWardrobeFilter;
                cacheFilters.Add(filter);
            }
            if (FilterGrid)
            {
                // Each filter is re-added to the grid and its transform reset before InitData
                // binds its type and click handler.
                FilterGrid.AddChild(filter.transform);
                GlobalFunc.ResetTransform(filter.transform);
                filter.InitData(ShowTypes[i], OnFitlerClick);
                filter.gameObject.SetActive(true);
            }
        }
        if (FilterGrid)
        {
            FilterGrid.Reposition();
        }
    }

    void HideCacheFilterObjects()
    {
        foreach (ItemWardrobeFilter obj in cacheFilters)
        {
            obj.gameObject.SetActive(false);
        }
    }

    void HideCacheObjects()
    {
        foreach (WardrobeItem w in cacheObjects)
        {
            w.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The first click after Init always goes through; after that, clicking a filter of the
    /// selected filter's type does nothing.
    /// </summary>
    public void OnFitlerClick(ItemWardrobeFilter item)
    {
        if (curShowFilter == null)
        {
            curShowFilter = item;
        }
        else if (curShowFilter.ShowType == item.ShowType)
        {
            return;
        }
        UpdateFilterState(item);
        ShowTypeProgress(item.ShowType);
        ShowItems(item.ShowType);
    }

    /// <summary>
    /// Deselects the previous filter before selecting the new one, so only one stays highlighted.
    /// </summary>
    private void UpdateFilterState(ItemWardrobeFilter selectedFilter)
    {
        if (selectedFilter != null)
        {
            // A filter of type None never becomes selected, but progress and items still update for
            // it.
            if (selectedFilter.ShowType == ItemShowType.None)
                return;
            if (curShowFilter != null)
                curShowFilter.SelectState(false);
            selectedFilter.SelectState(true);
            curShowFilter = selectedFilter;
        }
    }

    void ShowItems(ItemShowType showType)
    {
        // Uses curShowFilter rather than showType; the two match after UpdateFilterState, except
        // for a None filter.
        ShowTypeData showData = ItemShowTypeDB.Instance.GetShowTypeData(curShowFilter.ShowType);
        // With no ShowTypeData for the selected type, the grid is left as it is.
        if (showData != null)
        {
            // In search mode the stored search is rerun instead of listing the tab; the search
            // view's isStyleSearch flag picks which one.
            if (isSearchMode)
            {
                if (searchCtrl.isStyleSearch)
                {
                    OnStyleSearch(curSearchTypes);
                }
                else
                {
                    OnNameSearch(curSearchName);
                }
            }
            else
            {
                CreateItem(GetShowItems(showType));
            }
        }
    }

    /// <summary>
    /// Returns an empty list when the show type maps to no item types.
    /// </summary>
    List<ItemData> GetShowItems(ItemShowType showType)
    {
        List<ItemData> items = new List<ItemData>();
        List<ItemType> types = ItemShowTypeDB.Instance.GetAllItemTypes(showType);
        foreach (ItemData data in ItemDB.Instance.items)
        {
            if (data.isInCloset && types != null && types.Contains(data.type))
            {
                items.Add(data);
            }
        }
        return items;
    }

    /// <summary>
    /// Sorts the list in place before handing it to the grid.
    /// </summary>
    void CreateItem(List<ItemData> items)
    {
        items.Sort(SortItem);
        ItemWrapgridInfo.ShowGrid(items);
    }

    /// <summary>
    /// Owned items come before unowned ones, and within each group higher ids come first; e.g.
    /// owned ids 5 and 9 with unowned 7 order as 9, 5, 7.
    /// </summary>
    int SortItem(ItemData m, ItemData n)
    {
        if (GlobalFunc.OwnItem(m.id))
        {
            if (!GlobalFunc.OwnItem(n.id))
            {
                return -1;
            }
            return n.id - m.id;
        }
        else if (GlobalFunc.OwnItem(n.id))
        {
            return 1;
        }
        return n.id - m.id;
    }

    /// <summary>
    /// Selects the filter at child index 0 of the grid; nothing happens when the grid has no
    /// children.
    /// </summary>
    public void ShowFirstFilter()
    {
        if (FilterGrid.GetChildList().Count != 0)
        {
            ItemWardrobeFilter filter = FilterGrid.GetChild(0).GetComponent<ItemWardrobeFilter>();
            OnFitlerClick(filter);
        }
    }

    public void OnSearchOnClick()
    {
        searchCtrl.OpenSearchView(true);
    }

    private void EnterSearchMode()
    {
        SwitchSearchBtn(true);
        isSearchMode = true;
    }

    /// <summary>
    /// Leaving search mode shows the filter row again and lists the current tab's items.
    /// </summary>
    public void OnSearchOffClick()
    {
        SwitchSearchBtn(false);
        isSearchMode = false;
        if (FilterGrid)
        {
            FilterGrid.gameObject.SetActive(true);
        }
        WardrobeController.Instance.HideTips();
        ShowItems(CurShowType());
    }

    private void SwitchSearchBtn(bool isSearch)
    {
        if (SearchBtn)
        {
            SearchBtn.SetActive(!isSearch);
        }
        if (CancleBtn)
        {
            CancleBtn.SetActive(isSearch);
        }
    }

    /// <summary>
    /// Returns false and shows a small tip when the name is empty or nothing matches; the grid,
    /// filters and search mode then stay as they were, though curSearchName is already updated.
    /// </summary>
    bool OnNameSearch(string nameCond)
    {
        curSearchName = nameCond;

        List<ItemData> items = null;
        if (!string.IsNullOrEmpty(nameCond))
        {
            items = GetSearchItems(nameCond);
            if (items == null || items.Count == 0)
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("NoSearchResult"));
                return false;
            }
        }
        else
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("PleaseInputName"));
            return false;
        }

        // Reached only with a non-empty result; the filter row is hidden while name results are
        // shown.
        if (items != null)
        {
            if (FilterGrid)
            {
                FilterGrid.gameObject.SetActive(false);
            }
            WardrobeController.Instance.ShowTips(FirstShowType.Closet);
            CreateItem(items);
        }
        EnterSearchMode();

        return true;
    }

    /// <summary>
    /// Returns null for an empty name, otherwise a list that may be empty.
    /// </summary>
    List<ItemData> GetSearchItems(string nameCond)
    {
        if (string.IsNullOrEmpty(nameCond))
            return null;

        List<ItemData> items = new List<ItemData>();
        foreach (ItemData item in ItemDB.Instance.items)
        {
            // Name matching is a case-sensitive substring check over all items below ItemPartBegin, not
            // limited to closet or the current tab.
            if (item.type < ItemType.ItemPartBegin && item.name.Contains(nameCond))
            {
                items.Add(item);
            }
        }
        return items;
    }

    /// <summary>
    /// Unlike name search, style search keeps the filter row visible and enters search mode even
    /// when nothing matches, which shows an empty grid.
    /// </summary>
    void OnStyleSearch(List<StyleType> styleCond)
    {
        List<ItemData> datas = GetSearchItems(styleCond);
        if (datas != null)
        {
            CreateItem(datas);
        }
        EnterSearchMode();
    }

    /// <summary>
    /// Keeps only items of the current tab whose main style types contain every requested style; an
    /// empty condition list keeps the whole tab.
    /// </summary>
    List<ItemData> GetSearchItems(List<StyleType> types)
    {
        // Stored before filtering so ShowItems can rerun the same style search after a tab change.
        curSearchTypes = types;

        List<ItemData> items = new List<ItemData>();
        List<ItemData> datas = GetShowItems(CurShowType());
        foreach (var item in datas)
        {
            bool isGet = true;
            var styles = ItemDB.Instance.GetMainSytleTypeById(item.id);

            for (int i = 0; i < types.Count; i++)
            {
                if (!styles.Contains(types[i]))
                {
                    isGet = false;
                    break;
                }
            }

            if (isGet)
            {
                items.Add(item);
            }
        }
        return items;
    }
}
