/*
 * A generic base for shop-style panels that combines a row of type tabs, a grid of items and a
 * detail panel with a 3D or icon preview of the selected entry. Call InitFields first: it stores
 * the data source, re-registers the bag update handler and builds both grid helpers.
 * DisplayShowTypes then fills the tabs, and ShowFirstType or a tab click runs OnTypeBtnClick. That
 * goes through ChangeTypeState and DisplayItems, which pulls data from itemNetworkDb and hands
 * each entry to the subclass's ItemInit. OnRelease undoes the role, model, handler and grid state.
 */
using System.Collections;
using System.Collections.Generic;
using RoleCreation;
using UnityEngine;

public abstract class ItemShowLogic<TCtrl, TData> where TCtrl : MonoBehaviour
{
    #region 内部属性
    /// <summary>
    /// Reports the type of the highlighted tab, or ItemShowType.None while no tab has been selected
    /// yet.
    /// </summary>
    public ItemShowType CurShowType
    {
        get
        {
            return CurShowTypeFst != null ? CurShowTypeFst.ShowType : ItemShowType.None;
        }
    }
    #endregion

    #region Role相关
    /// <summary>
    /// Key under which the preview actor is created in RoleManager, fetched back as its body, and
    /// removed on release.
    /// </summary>
    public const string RoleName = "_ModelShow_";

    public ModelShowFixCamera ModelShowCtrl;

    /// <summary>
    /// Holds the actor body created by CreateEmptyActor so that OnRelease can destroy it.
    /// </summary>
    [HideInInspector]
    private GameObject Create3DModel;

    /// <summary>
    /// Handle of the bag update registration, kept so it can be detached before re-registering or
    /// on release.
    /// </summary>
    private EventTag bagUpdateInfo;

    /// <summary>
    /// World position applied to the preview actor once it has loaded.
    /// </summary>
    [SerializeField]
    private Vector3 ModelStartPos;

    public GameObject Model3dLocked;
    public UIButton BuyNowButton;
    public UIButton AddToCartButton;
    public UILabel SelectCollectCount;   //选中Item的已拥有收藏品个数
    public UISprite SelectItemStyle1;	//选中Item的属Style1显示
    public UISprite SelectItemStyle2;   //选中Item的属StyleX显示
    public UIGrid SelectItemStarLevelGrid;   //选中Item的属星级显示
    public UILabel SelectItemNameLab;     //选中Item的名称
    public UILabel SelectItemDesLab;      //选中Item的介绍
    public UISprite MaterialIcon;
    #endregion

    #region 类型列表相关属性

    public UIGrid ShowTypeGrid;
    public UIScrollView ShowTypeScrollView;
    public UI_ItemShowType ShowTypePrefab;
    public ItemShowType[] DefaultShowTypes;
    [HideInInspector]
    public UI_ItemShowType CurShowTypeFst;

    #endregion 

    #region 列表相关属性
    public UIGrid ItemGrid;
    public UIScrollView ItemScrollView;
    public TCtrl ItemPrefab;

    #endregion

    /// <summary>
    /// Both grid helpers are built lazily in InitFields and reused on later calls.
    /// </summary>
    public GridShowInfo<UI_ItemShowType, ItemShowType> ShowTypeGridInfo;
    public GridShowInfo<TCtrl, TData> ItemGridInfo;

    /// <summary>
    /// Source of item lists per show type; DisplayItems(ItemShowType) returns early while this is
    /// unset.
    /// </summary>
    protected IItemNetworkDb<TData> itemNetworkDb;
    /// <summary>
    /// Written into the labels and sprite names when they are cleared for an empty selection.
    /// </summary>
    private string DefalutValue = string.Empty;

    #region 抽象方法
    /// <summary>
    /// Called by ItemGridInfo for each item control it shows, to bind that control to its data
    /// entry.
    /// </summary>
    public abstract void ItemInit(TCtrl ctrl, TData data);

    protected virtual void OnBagItemUpdate(EventBagItemUpdateInfo updateInfo)
    {

    }

    #endregion

    /// <summary>
    /// Can be called more than once: the previous bag handler is detached first, so only one
    /// registration stays active, and the existing grid helpers are kept while their callbacks are
    /// rebound.
    /// </summary>
    public virtual void InitFields(IItemNetworkDb<TData> netDb)
    {
        #region Logic Init
        // Runs before the other setup, so subclass set-up code cannot rely on itemNetworkDb or the
        // grids yet.
        InitLogic();
        #endregion

        #region Net Db
        itemNetworkDb = netDb;
        #endregion

        #region Event Init
        if (bagUpdateInfo != null)
        {
            EventController.Instance.EventSystem.DetachHandler(bagUpdateInfo);
        }
        bagUpdateInfo = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventBagItemUpdateInfo>>
           (EventId.Event_BagItemUpdateUpdate, OnBagItemUpdate);
        #endregion

        if (ShowTypePrefab != null && ShowTypeGrid != null)
        {
            ShowTypeGridInfo = ShowTypeGridInfo ?? new GridShowInfo<UI_ItemShowType, ItemShowType>(ShowTypePrefab,
                                                                                                      ShowTypeGrid,
                                                                                                      ShowTypeScrollView,
                                                                                                      null);
            // Each tab control gets its type and OnTypeBtnClick as its click handler.
            ShowTypeGridInfo.InitCallback = (showCtrl, type) => showCtrl.InitData(type, OnTypeBtnClick);
        }
        if (ItemGrid != null && ItemPrefab != null)
        {
            ItemGridInfo = ItemGridInfo ?? new GridShowInfo<TCtrl, TData>(ItemPrefab, ItemGrid, ItemScrollView, null);
            ItemGridInfo.InitCallback = ItemInit;
        }
    }

    /// <summary>
    /// Hook for subclasses, run at the start of InitFields.
    /// </summary>
    protected virtual void InitLogic()
    {
    }


    /// <summary>
    /// Removes the named preview role, destroys the model object and stops bag updates, then hides
    /// the item controls.
    /// </summary>
    public void OnRelease()
    {
        RoleManager.Instance.RemoveRole(RoleName);
        if (Create3DModel != null)
        {
            Object.Destroy(Create3DModel.gameObject);
        }
        if (bagUpdateInfo != null)
        {
            EventController.Instance.EventSystem.DetachHandler(bagUpdateInfo);
        }

        ItemGridInfo.HideCachedItems(true);
    }
    /// <summary>
    /// 显示物品详细信息
    /// </summary>
    protected void DisplaySelectItemUI(MallItemData mallData)
    {
        RefreshSelectItemUI(mallData);
    }
    /// <summary>
    /// 显示物品模型
    /// </summary>
    protected void DisplaySelectModels(MallItemData mallData)
    {
        // Nothing is shown or hidden when the entry has no associated item.
        if (mallData.AssociateItem == null) return;
        // Materials show a flat icon with the model camera off; drawings show the item looked up
        // by ItemId; every other type shows the associated item itself.
        if (mallData.AssociateItem.type != ItemType.Material)
        {
            ModelShowCtrl.ModelCamera.enabled = true;
            if (MaterialIcon)
            {
                MaterialIcon.gameObject.SetActive(false);
            }
            if (mallData.AssociateItem.type != ItemType.Drawing)
            {
                // The model display runs as a coroutine on GameMainController, so it can finish
                // after this method has returned.
                GameMainController.Instance.StartCoroutine(ModelShowCtrl.ModelItemDisplay(mallData.AssociateItem));
            }
            else
            {
                if (MaterialIcon)
                {
                    MaterialIcon.gameObject.SetActive(false);
                }
                var show = ItemDB.Instance.GetItemById(mallData.ItemId);
                if (show != null)
                {
                    GameMainController.Instance.StartCoroutine(ModelShowCtrl.ModelItemDisplay(show));
                }
            }
        }
        else
        {
            ModelShowCtrl.ModelCamera.enabled = false;
            if (MaterialIcon)
            {
                MaterialIcon.atlas = mallData.AssociateItem.atlas;
                MaterialIcon.spriteName = mallData.AssociateItem.icoName;
                MaterialIcon.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 没有选中物品时的显示
    /// </summary>
    protected void DisplaySelectNothing()
    {
        SelectItemNameLab.text = DefalutValue;
        SelectItemDesLab.text = DefalutValue;
        for (int i = 0; i < SelectItemStarLevelGrid.transform.childCount; i++)
        {
            SelectItemStarLevelGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        SelectItemStyle1.spriteName = DefalutValue;
        SelectItemStyle2.spriteName = DefalutValue;
        SelectCollectCount.text = DefalutValue;
        ModelShowCtrl.HideAllModels();

        Model3dLocked.gameObject.SetActive(false);

        if (MaterialIcon)
        {
            MaterialIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 填充Item信息面板
    /// </summary>
    private void RefreshSelectItemUI(MallItemData mallData)
    {
        var item = ItemDB.Instance.GetItemById(mallData.ItemId);
        if (item != null)
        {
            SelectItemNameLab.text = item.name;
            SelectItemDesLab.text = item.tips;

            //星级显示 
            int i;
            for (i = 0; i < SelectItemStarLevelGrid.transform.childCount; i++)
            {
                // One star child is lit per level: with five children and level 3, children 0 to 2
                // are active and 3 and 4 are off.
                SelectItemStarLevelGrid.transform.GetChild(i).gameObject.SetActive(i < item.level);
            }
            SelectItemStarLevelGrid.Reposition();

            //风格
            var showStyle = ItemDB.Instance.GetMainSytleTypeById(item.id);
            // The first two main style types drive the two style sprites; a style with no data
            // leaves its sprite unchanged.
            if (showStyle.Count != 0)
            {
                StyleData tyepStyle;
                tyepStyle = ItemDB.Instance.GetStyleDataByType(showStyle[0]);
                if (tyepStyle != null)
                {
                    SelectItemStyle1.spriteName = tyepStyle.VerBgSpriteName;
                }
                tyepStyle = ItemDB.Instance.GetStyleDataByType(showStyle[1]);
                if (tyepStyle != null)
                {
                    SelectItemStyle2.spriteName = tyepStyle.VerBgSpriteName;
                }
            }
            // The count is inserted into the format text stored under HasGotItemNumber.
            SelectCollectCount.text = string.Format(GameConstDB.Instance.GetConstByKey("HasGotItemNumber"), mallData.HasItemCount);
        }

        Model3dLocked.SetActive(mallData.IsLock);
    }

    /// <summary>
    /// 显示类型选择列表
    /// </summary>
    public void DisplayShowTypes(IList<ItemShowType> showTypes)
    {
        // Returns without showing anything when the field check fails.
        if (!GlobalFunc.CheckField("ItemShowLogic.DispalyShowTypes", ShowTypeGridInfo, showTypes)) return;
        UI_CommonLogic.ShowScrollGrid(ShowTypeGridInfo, showTypes);
    }

    /// <summary>
    /// Fetches the entries for one show type from the data source and shows them.
    /// </summary>
    public void DisplayItems(ItemShowType showType)
    {
        if (!GlobalFunc.CheckField("ItemShowLogic.DisplayMallItems", itemNetworkDb)) return;
        var netItems = itemNetworkDb.GetItemDatas(showType);
        DisplayItems(netItems);
    }

    public void DisplayItems(IList<TData> showDatas)
    {
        // A null list hides the cached item controls instead of filling the grid.
        if (showDatas != null)
        {
            UI_CommonLogic.ShowScrollGrid(ItemGridInfo, showDatas);
        }
        else
        {
            ItemGridInfo.HideCachedItems(false);
        }
    }

    /// <summary>
    /// 显示根级菜单
    /// </summary>
    public void ShowFirstType()
    {
        if (ShowTypeGridInfo.CachedItemCtrls.Count > 0)
        {
            var selectedCtrl = ShowTypeGridInfo.CachedItemCtrls[0];
            if (CurShowTypeFst == null || CurShowTypeFst.ShowType != selectedCtrl.ShowType)
            {
                selectedCtrl.OnClickType();
            }
            if (CurShowTypeFst != null)
            {
                CurShowTypeFst.SelectState(true);
            }
        }
    }

    /// <summary>
    /// 显示下级菜单
    /// </summary>
    public virtual void OnTypeBtnClick(UI_ItemShowType showCtrl)
    {
        // A second click on the current tab is ignored before any sound plays.
        if (CurShowTypeFst == showCtrl)
        {
            return;
        }
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        if (!GlobalFunc.CheckField("ItemShowLogic.OnTypeBtnClick", showCtrl, ItemShowTypeDB.Instance)) return;
        var showData = ItemShowTypeDB.Instance.GetShowTypeData(showCtrl.ShowType);
        // Types with no ItemShowTypeDB entry leave both the selection and the item list unchanged.
        if (showData != null)
        {
            //选择状态改变
            ChangeTypeState(showCtrl);
            //显示下级菜单列表
            DisplayItems(showData.ShowType);
        }
    }

    #region Role相关方法
    /// <summary>
    /// 改变类型的选中状态
    /// </summary>
    protected void ChangeTypeState(UI_ItemShowType selectedCtrl)
    {
        // Tabs of type None are never selected. The previous tab is cleared before the new one is
        // set, so only one tab stays highlighted.
        if (!GlobalFunc.CheckField("ItemShowLogic<TCtrl, TData>.ChangeTypeState", selectedCtrl)) return;
        if (selectedCtrl.ShowType == ItemShowType.None) return;
        if (CurShowTypeFst != null) CurShowTypeFst.SelectState(false);
        CurShowTypeFst = selectedCtrl; CurShowTypeFst.SelectState(true);
    }

    /// <summary>
    /// A coroutine that builds the preview actor under RoleName. It advances the role loader once
    /// per frame, then passes the body and actor to ModelShowCtrl and moves it to ModelStartPos.
    /// </summary>
    public IEnumerator CreateEmptyActor()
    {
        var roleMgr = RoleManager.Instance;

        var order = new RoleCreation.CharacterOrder
        {
            RoleType = RoleType.ClothesDisplay,
            actorType = CharacterType.FemaleModel,
            Sex = SexType.Female,
            RoleName = RoleName,
        };

        var loader = roleMgr.CreateRole(order);
        // Each MoveNext runs one loading step; yielding null waits a frame between steps.
        while (loader.MoveNext())
        {
            yield return null;
        }
        GameObject roleGo = RoleManager.Instance.GetRoleBody(RoleType.ClothesDisplay, RoleName);
        Create3DModel = roleGo;
        ModelShowCtrl.InitModelInfo(roleGo, loader.GetRole as ModelDisplayActor);
        Create3DModel.transform.position = ModelStartPos;
    }
    #endregion
}
