/*
 * Drives the bag screen's view layer. It fills a recycling item grid, a suit grid and a tiling
 * grid from lists of ItemData, and passes button clicks on to the BagCtrl held in m_LogicCtrl. The
 * item and suit grids are built lazily by InitFields and InitSuitFields the first time a refresh
 * runs. So RefreshItemGrid must have run before anything that reads clothesItemGrids, such as
 * CurItemData, TopAtItem or OnTilingClick. Search hits from the SearchViewCtrl created in InitUi
 * come back through OnNameSearch and OnStyleSearch, which sort them, push them into the item grid
 * and put the logic controller into search mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

using UnityEngine.UI;

using System.Linq;

// 背包控制器
public class UI_BagCtrl : MonoBehaviour 
{
    /// <summary>
    /// The tiling header sprite name is this prefix followed by the name of the current show type's
    /// enum member, so the atlas needs one "Text"-prefixed sprite per show type.
    /// </summary>
    private const string TilingNamePrefixes = "Text";

    [SerializeField]
    private BagCtrl m_LogicCtrl; // 修改背包

    [SerializeField]
    private Transform m_FilterGridTrans;    // 刷选按钮参数
    [SerializeField]
    private Transform[] m_SecondaryFilterGridTrans;    // 刷选按钮参数
    [SerializeField]
    private UIScrollBar m_ScrollBar;

    [SerializeField]
    private TweenPosition m_MallTweenPosition;          // 隐藏商城
    [SerializeField]
    private TweenPosition m_RecallTweenPosition;        // 召回按钮交互
    
    [SerializeField]
    private UISprite m_SaveSprite;
    [SerializeField]
    private UIButton bgSaveSprite;
    //首饰套装UI
    [SerializeField]
    private GameObject m_SortType;                                                  // 首饰类型
    [SerializeField]
    private GameObject m_SuitSetting;                                               // 套组类型

    [SerializeField]
    private List<UI_SuitItemShow> m_Suits;                                           // 自定义套装
    [SerializeField]
    private UIInput SuitSettingName;                                               // 套装名称
    [SerializeField]
    private GameObject SortButton;


    /// <summary>
    /// InitSaveSprite shows m_SuitSaveSprite while the suit list is active and m_CommonSaveSprite
    /// otherwise.
    /// </summary>
    public string m_SuitSaveSprite = "zi-baocuntaozhuang";
    public string m_CommonSaveSprite = "zi-baocunxingxiang";
    /// <summary>
    /// InitSaveSprite sets these background sprites on bgSaveSprite together with the matching
    /// label sprite above.
    /// </summary>
    private string bgHuanhaole = "huanhaole-di";
    private string bgBaocuntaozhuang = "baocuntaozhuang-di";
    [SerializeField]
    private GameObject SuitSettingUI;                                               // 套装UI
    [SerializeField]
    private GameObject ManufactureMenuUI;                                           // 首饰制造菜单
    //搜索
    private SearchViewCtrl searchViewCtrl;

    // 详情信息
    private UI_SuitDetail m_SuitDetailCtrl;                                         // 套装详情界面

    // 搜索条件
    [HideInInspector]
    public bool m_IsNameSearch = false;                                             // 是否根据名字查询

    [HideInInspector]
    public bool IsStyleSearch = false;

    // 商城界面
    private bool m_IsMallOpen = false;                                              // 商城是否打开标记
    [HideInInspector]
    public bool m_IsSelectSuitOpen = false;                                         // 选择套装是否打开标记
    [HideInInspector]
    public bool m_IsSortOpen = false;                                               // 首饰类型是否打开

    #region Fields
    // UIGrids
    [SerializeField]
    private UI_ItemShow m_ItemPrefab;
    public UIWrapGrid itemWrap;
    [SerializeField]
    private UIScrollView m_ScrollView;

    /// <summary>
    /// Stays null until InitFields runs on the first RefreshItemGrid call.
    /// </summary>
    public UIWrapGridInfo<UI_ItemShow, ItemData> clothesItemGrids;

    /// <summary>
    /// 套装
    /// </summary>
    [SerializeField]
    private UI_ItemShow m_SuitItemPrefab;
    public UIWrapGrid suitWrap;

    private UIWrapGridInfo<UI_ItemShow, ItemData> wrapSuitGrid;
    [SerializeField]
    private UIScrollView m_SuitScrollView;

    [SerializeField]
    private GameObject m_TilingDetail;
    [SerializeField]
    private UISprite m_TilingName;
    [SerializeField]
    private UI_SuitDetail m_SuitDetailPrefab;

    /// <summary>
    /// Read only when the main grid is first built, so changing it afterwards has no effect on an
    /// existing grid.
    /// </summary>
    public int loopCount = 9;
    /// <summary>
    /// Handed to the main grid as its CachedItemCtrls, and UpdateClothUseState walks this list
    /// directly to refresh worn markers.
    /// </summary>
    private List<UI_ItemShow> m_CacheItems = new List<UI_ItemShow>();
    /// <summary>
    /// Its InitCallback is reassigned on every RefreshTilingItemGrid call before the grid is shown.
    /// </summary>
    public BagWrapGridInfo TilingGridInfo;
    /// <summary>
    /// Read only when InitSuitFields first builds the suit grid.
    /// </summary>
    public int wrapSuitLoopCount = 9;
    private List<UI_ItemShow> m_CacheSuitItems = new List<UI_ItemShow>();
    /// <summary>
    /// Base index for the custom suit slots: slot i gets SuitIndex + i, so the third slot (i = 2)
    /// gets 103.
    /// </summary>
    private int SuitIndex = 101;

    // Flag
    [HideInInspector]
    public bool IsTilingOpen = false;
    #endregion

    #region Public UI Functions
    /// <summary>
    /// 初始化UI界面
    /// </summary>
    public void InitUi()
    {
        // Creates the search view under this transform and registers OnNameSearch and
        // OnStyleSearch as its result handlers. InitUi must run before ClearStyleSearchCache,
        // which uses searchViewCtrl without a null check.
        searchViewCtrl = SearchViewCtrl.LoadSearchView(
            transform,
            OnNameSearch,
            OnStyleSearch);

        // Hides the freshly loaded search view so the bag opens without it.
        HideView();

        //关闭套装编辑
        CloseSuitSettingUI();
    }

    /// <summary>
    /// 隐藏Search
    /// </summary>
    public void HideView()
    {
        if (searchViewCtrl != null)
        {
            searchViewCtrl.HideView();
            searchViewCtrl.gameObject.SetActive(false);
        }
    }

    //根据套装/散件切换 改变保存按钮上的精灵
    public void InitSaveSprite(bool isSuit)
    {
        // The background button sprite is only switched when the label sprite exists, so both
        // always change together.
        if(isSuit){
            if(m_SaveSprite){
                m_SaveSprite.spriteName = m_SuitSaveSprite;
                bgSaveSprite.normalSprite = bgBaocuntaozhuang;
            }
        }else{
            if(m_SaveSprite){
                m_SaveSprite.spriteName = m_CommonSaveSprite;
                bgSaveSprite.normalSprite = bgHuanhaole;
            }
        }
        if(m_SaveSprite){
            // Resizes the label to the new sprite's native size, because the two label sprites can
            // differ in size.
            m_SaveSprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// 清除风格查找结索缓存
    /// </summary>
    public void ClearStyleSearchCache()
    {
        searchViewCtrl.ClearSearchResult();
    }
    #endregion

    #region  Private UI Funcsions
    /// <summary>
    /// 刷新背包列表数据
    /// </summary>
    /// <param name="items"></param>
    public void RefreshItemGrid(List<ItemData> items, bool isSuit = false)
    {
        // A null list only logs an error and leaves the grid showing its previous contents.
        if (items != null)
        {
            // 初始化grid数据
            InitFields();
            for (int i = 0; i < items.Count; ++i )
            {
                if (items[i] != null)
                {
                    // Writes a 1-based position into each item in place: the first entry gets 1
                    // and the tenth gets 10. Null entries keep their slot but receive no index.
                    items[i].index = i + 1;
                }
            }

            //[P0级]修改踩坑，不知道Wrap为什么调 ResetPosition 的时候有概率会出现物品初始化的时候回调会用到其他数据结构数据
            clothesItemGrids.ShowGrid(items);
            
            if (m_ScrollBar)
            {
                // Scrolls the new list back to its start.
                m_ScrollBar.value = 0f;
            }
        }
        else
        {
            Logger.LogError("Method RefreshItemGrid\'s parameter is null.");
        }
    }

    /// <summary>
    /// 滚动列表到固定的物品id
    /// </summary>
    /// <param name="itemId"></param>
    public void TopAtItem(int itemId)
    {
        // Does nothing unless the tiling panel is open, and in that case the panel is not closed
        // either.
        if (!IsTilingOpen)
        {
            return;
        }

        // Reads the main grid's current data, so the grid must already exist.
        List<ItemData> datalist = CurItemData;
        if (datalist == null)
        {
            return;
        }
        ItemData cur = null;

        for (int i = 0; i < datalist.Count; i++)
        {
            cur = datalist[i];
            if (cur == null)
            {
                continue;
            }

            if (cur.id == itemId)
            {
                // Scrolls the main grid to the 0-based list position of the first matching id. The
                // break means later duplicates of the id are ignored.
                clothesItemGrids.TopAt((uint)i, 5);
                break;
            }

        }

        // The tiling panel closes whether or not the id was found.
        CloseTiling();
    }

    /// <summary>
    /// 刷新背包列表套装数据
    /// </summary>
    /// <param name="items"></param>
    ///  <param name="isSuit"></param>
    public void RefreshSuitGrid(List<SuitData> datas , bool isSuit = false)
    {
        InitSuitFields();
        // Builds one lightweight ItemData per suit from its main item's database record. It also
        // carries the SuitId so the suit grid's init callback can look up the suit name.
        List<ItemData> items = new List<ItemData>();
        for(int i=0 ; i<datas.Count ; ++i)
        {
            ItemData ItemData = new ItemData();

            // Each suit's main item id must resolve in ItemDB, because the result is dereferenced
            // directly.
            ItemData ItemData_local = ItemDB.Instance.GetItemById(datas[i].MainItem.id);
            ItemData.id = ItemData_local.id;
            ItemData.icoName = ItemData_local.icoName;
            ItemData.SuitId = datas[i].SuitId;

            ItemData.type = ItemData_local.type;
            ItemData.atlasName = ItemData_local.atlasName;

            items.Add(ItemData);
        }

        //无大用
        for (int i = 0; i < datas.Count; ++i)
        {
            if (items[i] != null)
            {
                items[i].index = i + 1;
            }
        }
        wrapSuitGrid.ShowGrid(items);
    }

    //单独获取当前列表顶部可视的Item
    private ItemData GetTopClothItem()
    {
        // Picks, among the visible cached controls, the one with the highest local y. Because the
        // scan runs backwards with a strict comparison, ties go to the highest list position. For
        // example, visible controls at y = 0 and y = -120 give the one at 0. With no scroll view
        // or panel, the visibility check is skipped and every cached control competes.
        List<UI_ItemShow> ctrls = clothesItemGrids.CachedItemCtrls;
        // Starts below any real position so the first visible control always wins the first
        // comparison.
        float fTopMaxYPos = int.MinValue;
        int index = -1;

        UI_ItemShow cur;
        for (int i = ctrls.Count - 1; i >= 0; i--)
        {
            cur = ctrls[i];
            if (null != m_ScrollView && null != m_ScrollView.panel && !NGUIUtils.IsElementShow(m_ScrollView.panel, cur.transform, false) )
            {
                continue;
            }

            if (cur.transform.localPosition.y > fTopMaxYPos)
            {
                fTopMaxYPos = cur.transform.localPosition.y;
                index = i;
            }
        }


        // Returns null when no cached control is visible in the panel.
        if (index >= 0)
        {
            return ctrls[index].InitData;
        }
        
        return null;
    }


    /// <summary>
    /// 刷新细节选择列表数据
    /// </summary>
    /// <param name="items"></param>
    public void RefreshTilingItemGrid(List<ItemData> items)
    {
        if (items != null)
        {
            // Uses the same setup as the main grid's callback, so tiling cells show star levels as
            // well.
            TilingGridInfo.InitCallback = (ctrl, initData) =>
            {
                if (ctrl == null || initData == null)
                {
                    return;
                }
                ctrl.InitItemInfo(initData, m_LogicCtrl, m_LogicCtrl.CurFitting);
                ctrl.ShowStarLevel(true);
            };

            // Example: if the current show type's enum member name is appended, the header sprite
            // becomes "Text" followed by that name.
            m_TilingName.spriteName = string.Format("{0}{1}", TilingNamePrefixes,
                m_LogicCtrl.CurShowType.ToString());

            //寻找事先部件列表内最靠近顶部的item，定位后再显示部件列表
            int defaultIndex = 0;
            if (clothesItemGrids.CachedItemCtrls.Count > 0)
            {
                ItemData clothesTopItemData = GetTopClothItem();
                
                if (clothesTopItemData != null)
                {
                    int topItemId = clothesTopItemData.id;
                    List<ItemData> curDatas = clothesItemGrids.InitDatas;

                    if (curDatas != null)
                    {
                        // Searches backwards, so with duplicate ids the last position holding that
                        // id is used.
                        for (int i = curDatas.Count - 1; i >= 0; i--)
                        {
                            if (curDatas[i].id == topItemId)
                            {
                                defaultIndex = i;
                                break;
                            }

                        }
                    }
                }
            }
            // The index comes from the main grid's data, which lines up with items when called
            // from OnTilingClick because both are the same list.
            TilingGridInfo.ShowGrid(items, (uint)defaultIndex, 12);
        }
        else
        {
            Logger.LogError("Method RefreshItemGrid\'s parameter is null.");
        }
    }
    /// <summary>
    /// 改变穿戴状态标记为
    /// </summary>
    public void ChangeItemUseState()
    {
        UpdateClothUseState();
    }

    // 刷新衣服穿戴状态
    private void UpdateClothUseState()
    {
        // Only controls active in the hierarchy are updated; inactive pooled controls are skipped.
        foreach (UI_ItemShow ctrl in m_CacheItems)
        {
            if (ctrl != null && ctrl.gameObject.activeInHierarchy)
            {
                // 根据试衣信息确定是否已穿戴
                ctrl.UpdateItemUsedState( m_LogicCtrl.CurFitting.IsOnCloth(ctrl.CurFittingInfo) );
            }
        }       
    }

    // 展示细节
    public void ShowDetails(ItemData item)
    {
        if (item == null)
        {
            Logger.LogError("ShowDetails\' parameter is null.");
            return;
        }

        DetailController.ShowItemDetail(item.id);
    }

    // 展示套装细节
    private void ShowSuitDetail(int mainId)
    {
        // The detail panel is created once on first use and reused for later suits.
        List<ItemData> suitItems = GlobalNetworkDB.Instance.GetSuitItems(mainId);

        // 如果未实例化详情信息对象，先实例化
        if (m_SuitDetailCtrl == null)
        {
            // The as-cast yields null if the instantiated object is not a UI_SuitDetail, which is
            // logged and aborts.
            m_SuitDetailCtrl = Instantiate(m_SuitDetailPrefab) as UI_SuitDetail;
            if (m_SuitDetailCtrl == null)
            {
                Logger.LogError("m_SuitDetailPrefab can\'t convert to UI_SuitDetail");
                return;
            }

            // Parents the panel under the child named "Camera", then resets its local transform so
            // it sits at that parent's origin.
            m_SuitDetailCtrl.transform.parent = transform.FindChild("Camera");
            GlobalFunc.ResetTransform(m_SuitDetailCtrl.transform);
        }

        // 刷新详情信息
        m_SuitDetailCtrl.ShowSuitDetail(suitItems, m_LogicCtrl); 
    }
    #endregion
    #region  UI_Delegate


    public void OnMallClick()
    {
        // The flag picks the tween direction and is then flipped, so alternate clicks slide the
        // mall in and out.
        if (m_IsMallOpen)
        {
            m_MallTweenPosition.PlayReverse();
        }
        else
        {
            m_MallTweenPosition.PlayForward();
        }
        m_IsMallOpen = !m_IsMallOpen;
    }
    

    public void OnRecallClick()
    {
         m_RecallTweenPosition.PlayForward();
         m_MallTweenPosition.PlayReverse();
    }

    public void OnTilingClick()
    {
        // The flag is set before the refresh so that TopAtItem calls made while the panel is shown
        // are honoured.
        TweenControlTips.ShowTweenControl(m_TilingDetail);
        IsTilingOpen = true;

        // Uses the main grid's data, so RefreshItemGrid must have run before this click.
        RefreshTilingItemGrid(clothesItemGrids.InitDatas);

        // 向服务器请求新增物品情况
        Protocols.AllStatisticsReq tRequest = new Protocols.AllStatisticsReq();
        // The statistics request type follows the current game state: scenario, match, or dress
        // for every other state.
        if (GameMainController.Instance.CurGameState == GameState.Scenario)                                 // 如果处于剧情界面
        {
            tRequest.request = Protocols.AllStatistics.ScenarioTile;
        }
        else if (GameMainController.Instance.CurGameState == GameState.Match)                               // 如果处于比赛界面
        {
            tRequest.request = Protocols.AllStatistics.PkTile;
        }
        else                                                                                                // 其他界面
        {
            tRequest.request = Protocols.AllStatistics.DressTile;
        }
        NetworkLogic.SendProto(tRequest);
    }

    public void CloseTiling()
    {
        TweenControlTips.HideTweenControl(m_TilingDetail);
        IsTilingOpen = false;
    }

    public void OnSuitListClick()
    {
        // Worn markers are refreshed after the logic controller switches to the suit view, and any
        // earlier search result is then cleared.
        m_LogicCtrl.DisplaySuitUI();
        //初始化牵扯到滚动列表的拖拽居中显示,为套装的时候强制回休一次刷新Grid

        ChangeItemUseState();
        if(GlobalFunc.CheckField("UI_BagController.OnSuitClick", searchViewCtrl))
        {
            searchViewCtrl.ClearSearchResult();
        }
    }

    public void OnSuitSettingClick()
    {
        //显示套装编辑
        for(int i = 0; i < m_Suits.Count; ++i){
            m_Suits[i].InitIndex(SuitIndex + i, m_LogicCtrl);
            for (int j=0;j<m_LogicCtrl.CustomSuits.Count ; ++j){
                if(m_Suits[i].CurSuitData.SuitId == m_LogicCtrl.CustomSuits[j].SuitId)
                {
                    if(i < m_Suits.Count)
                    m_Suits[i].InitSuitInfo(m_LogicCtrl.CustomSuits[j] , m_LogicCtrl);
                }
            }
        }
        // The suit editor is shown only after every slot has been filled.
        m_SuitSetting.gameObject.SetActive(true);
    }

    public void CloseSuitSetting()
    {
        //关闭套装编辑
        m_SuitSetting.gameObject.SetActive(false);
    }

    //关闭套装UI
    public void CloseSuitSettingUI()
    {
        if(SuitSettingUI != null)
        {
            SuitSettingUI.SetActive(false);
        }
    }

    //打开套装UI
    public void OpenSuitSettingUI()
    {
        if(SuitSettingUI != null)
        {
            SuitSettingUI.SetActive(true);
        }
    }

    public void ShowSuitSettingName(string name)
    {
        // Shows the name input with the given text and records that the suit selection is open.
        // SuitName later reads the possibly edited value back.
        SuitSettingName.gameObject.SetActive(true);
        SuitSettingName.value = name;
        m_IsSelectSuitOpen = true;
    }

    public string SuitName
    { 
        get { return SuitSettingName.value; } 
    }
    
    public List<ItemData> CurItemData
    {
        get { return clothesItemGrids.InitDatas; }
    }

    /// <summary>
    /// 排序按钮点击回调
    /// </summary>
    public void OnSortClick()
    {
        m_SortType.SetActive(true);
        m_IsSortOpen = true;
    }

    public void CloseSort()
    {
        // Acts only if the sort panel was opened through OnSortClick, so repeated calls are
        // harmless.
        if (m_IsSortOpen)
        {
            m_SortType.SetActive(false);
            m_IsSortOpen = false;
        }
    }

    public void SetSortButton(bool isOpen)
    {
        SortButton.SetActive(isOpen);
    }

    // 打开首饰制作菜单
    public void OnOpenManufacture()
    {
        if (ManufactureMenuUI != null)
        {
            TweenControlTips.ShowTweenControl(ManufactureMenuUI);
        }
    }

    // 关闭首饰制作菜单
    public void OnCloseManufacture()
    {
        if (ManufactureMenuUI != null)
        {
            TweenControlTips.HideTweenControl(ManufactureMenuUI);
        }
    }

    public void OnClearDressClick()
    {
        // The coroutine runs on the logic controller, so StartCoroutine returns after its first
        // step. The worn markers are refreshed at that point, not when the coroutine finishes.
        m_LogicCtrl.StartCoroutine( m_LogicCtrl.CurFitting.DressDefaultCloths());

        UpdateClothUseState();
    }

    public void OnSearchClick()
    {
        if (GlobalFunc.CheckField("OnSearchClick",  m_LogicCtrl, searchViewCtrl))
        {
            // Style search is offered only outside suit mode, when IsLastSort holds and no name
            // search is active.
            searchViewCtrl.EnableStyleSearch = !m_LogicCtrl.IsSuit &&
                m_LogicCtrl.IsLastSort &&                       // [P1]为了不让程序引起逻辑错误，风格查询暂时禁用
                !m_IsNameSearch;

            // 打开搜搜索界面
            searchViewCtrl.OpenSearchView(m_LogicCtrl, searchViewCtrl.EnableStyleSearch);
        }
    }

    /// <summary>
    /// Returns false, after showing a tip, for empty input or when nothing matches. Otherwise it
    /// shows the sorted hits, enters search mode and returns true.
    /// </summary>
    private bool OnNameSearch(string nameCond)
    {
        List<ItemData> npcInfo = null;

        if(!string.IsNullOrEmpty(nameCond))
        {
            npcInfo = GameMainController.Instance.GetPackageNetData.SearchBagItems(nameCond);

            // 如果查询结果为空
            if (npcInfo == null || npcInfo.Count == 0)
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

        // Both failure paths above return early, so npcInfo is non-null whenever this is reached.
        if (npcInfo != null)//查询名称
        {
            // Clears any filter selection so the search hits are not shown under a stale filter.
            m_LogicCtrl.CancleFilterSelect();

            npcInfo.Sort(BagCtrl.SortItems);

            // 如果处于刚打开状态，则回归到初始状态
            if (m_LogicCtrl.IsFirstSort)
            {
                m_LogicCtrl.m_Sorts.PlayTween(0);
                m_LogicCtrl.m_CurSortState = 0;
                SetSortButton(true);
            }
            else if (m_LogicCtrl.IsSuit)
            {
                m_LogicCtrl.m_Sorts.PlayTween(m_LogicCtrl.m_CurSortState);
            }
            else
            {
                if (m_LogicCtrl.m_CurSortState == 1)
                {
                    m_LogicCtrl.m_Sorts.PlayTween(1);
                    SetSortButton(true);
                    m_LogicCtrl.m_CurSortState = 1;
                }
                if (m_LogicCtrl.m_CurSortState == 2)
                {
                    m_LogicCtrl.m_Sorts.PlayTween(2);
                    m_LogicCtrl.m_CurSortState = 2;
                    SetSortButton(true);
                }
                if (m_LogicCtrl.m_CurSortState == 5)
                {
                    m_LogicCtrl.m_Sorts.PlayTween(5);
                    m_LogicCtrl.m_CurSortState = 5;
                    SetSortButton(true);
                }
            }

            RefreshItemGrid(npcInfo, m_LogicCtrl.IsSuit);
            m_IsNameSearch = true;
            //分类按钮禁用
            m_LogicCtrl.IsInSearchMode = true;
        }

        return true;
    }

    private void OnStyleSearch(List<StyleType> styleCond)
    {
        if (m_LogicCtrl != null)
        {
            // A null condition becomes an empty list, so the search always receives an array.
            styleCond = styleCond ?? new List<StyleType>();
            List<ItemData> searchItems
                = GameMainController.Instance.GetPackageNetData.SearchBagItems(m_LogicCtrl.CurShowType, styleCond.ToArray());
            
            // A null result leaves the grid and flags unchanged. An empty but non-null list still
            // refreshes the grid to show nothing.
            if (searchItems != null)//查询风格类型
            {
                searchItems.Sort(BagCtrl.SortItems);
                RefreshItemGrid(searchItems, m_LogicCtrl.IsSuit);
                IsStyleSearch = true;
                //分类按钮禁用
                m_LogicCtrl.IsInSearchMode = true;
            }
        }
    }

    public void ShowStatusFilter()
    {
        // Secondary filter rows mark every type that has new items, while the primary row marks
        // only the types listed as first-show types.
        List<ItemShowType> showTypeList=new List<ItemShowType>(GameMainController.Instance.GetPackageNetData.TemporyAllNewItems.Keys);
        for (int i = 0; i < m_SecondaryFilterGridTrans.Length; i++)
        {
            RefreshShowTypeEffect(m_SecondaryFilterGridTrans[i], showTypeList);
        }
        RefreshShowTypeEffect(m_FilterGridTrans, GameMainController.Instance.GetPackageNetData.TemporyNewItemFirstShowType);

    }

    private void RefreshShowTypeEffect(Transform filterParTrans, List<ItemShowType> showTypeList)
    {
        if (null == filterParTrans || null == showTypeList)
        {
            return;
        }
        for (int i = 0; i < filterParTrans.childCount; i++)
        {
            // Every child's name must parse as an ItemShowType, or Enum.Parse throws. Each child
            // also needs a child named "New", whose visibility marks new items of that type.
            ItemShowType theType = (ItemShowType)System.Enum.Parse(typeof(ItemShowType), filterParTrans.GetChild(i).transform.name);
            filterParTrans.GetChild(i).FindChild("New").gameObject.SetActive(showTypeList.Contains(theType));
        }
    }
    #endregion

    /// <summary>
    /// 初始化参数
    /// </summary>
    private void InitFields()
    {
        if (clothesItemGrids == null)
        {
            // The main grid is built once. Later refreshes reuse it, so its prefab, wrap and loop
            // count are fixed after the first call.
            clothesItemGrids = new UIWrapGridInfo<UI_ItemShow, ItemData>(m_ItemPrefab, itemWrap, loopCount);
            clothesItemGrids.ScrollView = m_ScrollView;
            clothesItemGrids.CachedItemCtrls = m_CacheItems;
            clothesItemGrids.InitCallback = (UI_ItemShow ctrl, ItemData initData) =>
            {
                if (ctrl == null || initData == null)
                {
                    return;
                }
                ctrl.InitItemInfo(initData, m_LogicCtrl, m_LogicCtrl.CurFitting);
                ctrl.ShowStarLevel(true);
            };
        }
    }
    private void InitSuitFields()
    {
        if (wrapSuitGrid == null)
        {
            // Suit cells are set up with the extra true argument, hide star levels and take their
            // label from GetSuitNameByID, which must find every SuitId passed in.
            wrapSuitGrid = new UIWrapGridInfo<UI_ItemShow, ItemData>(m_SuitItemPrefab, suitWrap, wrapSuitLoopCount);
            wrapSuitGrid.ScrollView = m_SuitScrollView;
            wrapSuitGrid.CachedItemCtrls = m_CacheSuitItems;
            wrapSuitGrid.InitCallback = (UI_ItemShow ctrl, ItemData initData) =>
            {
                if (ctrl == null || initData == null)
                {
                    return;
                }
                ctrl.InitItemInfo(initData, m_LogicCtrl, m_LogicCtrl.CurFitting , true);
                ctrl.ShowStarLevel(false);
                //名字赋值
                ctrl.SetItemName(m_LogicCtrl.GetSuitNameByID(initData.SuitId).SuitName);
                ctrl.SetSuitID(initData.SuitId);
            };
        }
    }

}

//专门给背包细节选择使用
[Serializable]
public class BagWrapGridInfo : UIWrapGridInfo<UI_ItemShow, ItemData>
{
    /// <summary>
    /// Gives the serializable subclass a parameterless constructor that passes fixed base
    /// arguments: null for the first, second and fourth, and 15 for the third.
    /// </summary>
    public BagWrapGridInfo() : base(null, null, 15, null) { } 
}
