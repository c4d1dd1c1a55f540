/*
 * Runs the guild mall screen. UpdateTaoLeleItems fills a scroll grid of UI_MallItem entries and
 * selects the first one. Selecting an item fills the right side with its name, description, stars,
 * styles and owned count, and shows either a model or a material icon. UpdateUIInfo writes the
 * next refresh day and the remaining free refreshes from the server notice. Exchange, refresh and
 * hide clicks are only forwarded through callbacks; UpdateExhcangeMallItem later marks an item
 * sold out and updates the exchange button. ShowMallView subscribes to bag updates, and HideView
 * or OnDestroy detach that subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using UnityEngine;
///淘乐乐界面逻辑
public class UISociatyTaoleleView : MonoBehaviour 
{
    public UILabel nextRefreshLab;            //下次刷新时间
    public UILabel freeTimeInfoLab;           //刷新次数
    /// <summary>
    /// Holds the tag returned when OnBagItemUpdate is registered; HideView and OnDestroy use it to
    /// detach the handler.
    /// </summary>
    private EventTag itemUpdateTag;
	
	#region 刷新处理（无ui逻辑）

    /// <summary>
    /// Receives the MallItemId of the selected item when the exchange button is clicked.
    /// </summary>
    public System.Action<int> ExchangeHandler;          //兑换物品
    public System.Action RefreshDataHandler;         //刷新淘乐乐售卖信息
    public System.Action HidePageHandler;

	
	#endregion
	//ui item显示逻辑
	#region 淘乐乐产品右侧部分ui逻辑

    public ModelShowFixCamera modelCtrl;             //model control
    public UISprite materailIcon;                    //material icon
    public UILabel nameLabel;              // 淘乐乐物品名称
    public UILabel desLab;                 // 淘乐乐物品描述
    public UISprite style1;                  // 主要的两种风格1
    public UISprite style2;                  // 主要的两种风格2
    public UIGrid starGrid;                          // 星星

    public UILabel ownCount;				//拥有数量

	#endregion

    #region 淘乐乐商品显示部分相关UI逻辑
   
    private GridShowInfo<UI_MallItem, MallItemData> mallItemGrid;
    public UIGrid itemGrid;                                   //mall item root
    public UI_MallItem mallItemPrefab;
    public UIScrollView itemScrollView;
    private List<UI_MallItem> cachedItems = new List<UI_MallItem>();

	#endregion

	#region 兑换部分的ui渲染处理
    public UIButton exchangeBtn;                     //兑换按钮
    public UISprite btnTextSprite;          //兑换文本

	#endregion

	#region Ui相关初始化处理
    private GameObject modelObject = null;
    /// <summary>
    /// Stays null until the first item click; the exchange button state and bag-update handling
    /// depend on it.
    /// </summary>
    private UI_MallItem curSelectItem = null;
    /// <summary>
    /// The same name is used to create the display actor in CreateEmptyActor and to remove it in
    /// Release.
    /// </summary>
    private string roleName = "MallDisplay";
    /// <summary>
    /// Read once per instance when the field is initialised; it is a format string that takes the
    /// day text and the two-digit hour.
    /// </summary>
    private readonly string nextUpdateTime = GameConstDB.Instance.GetConstByKey("nextUpdateTime");
    void InitGrid()
    {
        if (mallItemGrid == null)
        {
            // Built only on first use; every populated item is activated and sends its clicks to
            // OnMallItemClick.
            mallItemGrid = new GridShowInfo<UI_MallItem, MallItemData>(mallItemPrefab, itemGrid, cachedItems);
            mallItemGrid.InitCallback = (item, data) =>
            {
                item.InitMallItem(data);
                item.gameObject.SetActive(true);
                item.ClickHandler = OnMallItemClick;
            };
            mallItemGrid.ScrollView = itemScrollView;
        }
    }
   
    /// <summary>
    /// Returns whether the click was handled; an item without mall data leaves the selection and
    /// the right side unchanged.
    /// </summary>
    private bool OnMallItemClick(UI_MallItem mallItem)
    {
        if (mallItem.CurMallData != null)
        {
            DisplaySelectItem(mallItem.CurMallData);
            curSelectItem = mallItem;
            UpdateExchangeInfoState();
            return true;
        }
        return false;
    }
    
    
    void DisplaySelectItem(MallItemData mallData)
    {
        RefreshSelectItemUI(mallData);
        DisplaySelectModels(mallData);
    }

   private void RefreshSelectItemUI(MallItemData mallData)
   {
       var itemData = ItemDB.Instance.GetItemById(mallData.ItemId);
       if (itemData != null)
       {
           //nameLabel name
           nameLabel.text = itemData.name;
           //desLab
           desLab.text = itemData.tips;
           //star
           for (int i = 0; i < starGrid.transform.childCount; i++)
           {
               // Shows as many stars as the item level; with level 3 and five star children,
               // children 0 to 2 are active and 3 to 4 are hidden.
               starGrid.transform.GetChild(i).gameObject.SetActive(i < itemData.level);
           }
           starGrid.Reposition();

           //style
           List<StyleType> styleTypeList = ItemDB.Instance.GetMainSytleTypeById(itemData.id);
           // The first two main style types set the two style sprites; a null style lookup leaves
           // the old sprite in place.
           if (styleTypeList.Count != 0)
           {
               StyleData sytleData = ItemDB.Instance.GetStyleDataByType(styleTypeList[0]);
               if (sytleData != null)
                   style1.spriteName = sytleData.VerBgSpriteName;
               sytleData = ItemDB.Instance.GetStyleDataByType(styleTypeList[1]);
               if (sytleData != null)
                   style2.spriteName = sytleData.VerBgSpriteName;
           }
           // The starting owned count comes from the mall data, and OnBagItemUpdate later replaces
           // it.
           UpdateOwnInfo(mallData.HasItemCount);
       }
   }
   
     /// <summary>
     /// Non-material items show through the model camera, and Drawing items show the item looked up
     /// by ItemId instead of AssociateItem. Materials turn the camera off and show AssociateItem's
     /// atlas icon instead.
     /// </summary>
     protected void DisplaySelectModels(MallItemData mallData)
     {
         if (mallData.AssociateItem == null)
             return;
         
         if (mallData.AssociateItem.type != ItemType.Material)
         {
             modelCtrl.ModelCamera.enabled = true;
             materailIcon.enabled = false;
             if (mallData.AssociateItem.type != ItemType.Drawing)
                 GameMainController.Instance.StartCoroutine(modelCtrl.ModelItemDisplay(mallData.AssociateItem));
             else
             {
                 var researchItemInfo = ItemDB.Instance.GetItemById(mallData.ItemId);
                 if (researchItemInfo != null)
                     GameMainController.Instance.StartCoroutine(modelCtrl.ModelItemDisplay(researchItemInfo));
             }
         }
         else
         {
             materailIcon.enabled = true;
             modelCtrl.ModelCamera.enabled = false;
             if (materailIcon)
             {
                 materailIcon.atlas = mallData.AssociateItem.atlas;
                 materailIcon.spriteName = mallData.AssociateItem.icoName;
                 materailIcon.gameObject.SetActive(true);
             }
         }
     }
     
    private void SelectFirstItem()
    {
        // Goes through the item's own click so the same path as a user click fills the right side;
        // an empty list selects nothing.
        var firstItem = cachedItems.Count > 0 ? cachedItems[0] : null;
        if (firstItem != null)
        {
            firstItem.OnItemClick();
        }
    }

    /// <summary>
    /// Coroutine that creates a female display actor under roleName and steps its loader once per
    /// frame until done, then gives the body to modelCtrl. If the loaded role is not a
    /// ModelDisplayActor, modelObject stays null.
    /// </summary>
    public IEnumerator CreateEmptyActor()
    {
        var roleManager = RoleCreation.RoleManager.Instance;
        var order = new RoleCreation.CharacterOrder();
        order.RoleType = RoleType.ClothesDisplay;
        order.actorType = CharacterType.FemaleModel;
        order.Sex = SexType.Female;
        order.RoleName = roleName;
        RoleCreation.RoleLoader loader = roleManager.CreateRole(order);
        while (loader.MoveNext())
        {
            yield return null;
        }
        var actor = loader.GetRole as ModelDisplayActor;
        if (actor != null)
        {
            modelObject = actor.Body;
            modelCtrl.InitModelInfo(modelObject, actor);
        }
    }

     /// <summary>
     /// Removes the role registered under roleName, then destroys the cached body if one was
     /// created.
     /// </summary>
     public void Release()
    {
        RoleCreation.RoleManager.Instance.RemoveRole(roleName);
        if (modelObject != null)
            Destroy(modelObject.gameObject);
    }

	#endregion

	public void UpdateTaoLeleItems(List<MallItemData> mallDatas)
    {
        // The grid must be filled before the first item is selected; the scroll position is reset
        // last.
        InitGrid();
        UI_CommonLogic.ShowScrollGrid(mallItemGrid, mallDatas);
        SelectFirstItem();
        itemScrollView.ResetPosition();
    }

    public void UpdateUIInfo(GuildTaoMallListNtf CurTaoMallInfo)
    {
        if(CurTaoMallInfo == null)
            return;
        
        DateTime nextFreeTime;
        if (DateTime.TryParse(CurTaoMallInfo.NextRefreshTime, out nextFreeTime))
        {
            UpdateFreeDateTimeInfo(nextFreeTime);
        }
        else
        {
            Logger.LogWarning(string.Format("[GuildTaoMallListNtf]  has wrong free time ,the string is {0}", CurTaoMallInfo.NextRefreshTime));
        }
        // The first value passed is the remaining count, not the used count: a maximum of 5 with 2
        // used shows 3 of 5.
        UpdateFreeTimesInfoLab(CurTaoMallInfo.MaxFreeRefreshTimes - CurTaoMallInfo.UsedRefreshTimes, CurTaoMallInfo.MaxFreeRefreshTimes);
    }
  
    public void UpdateExhcangeMallItem(int mallItemId)
    {
        UpdateExchangeState(mallItemId);
    }

    #region 界面控制
   

    public void ShowMallView()
    {
        // Each call registers the bag-update handler again and overwrites the stored tag used for
        // detaching.
        itemUpdateTag = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventBagItemUpdateInfo>>(EventId.Event_BagItemUpdateUpdate, OnBagItemUpdate);
        gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        if (itemUpdateTag != null)
        {
            EventController.Instance.EventSystem.DetachHandler(itemUpdateTag);
        }
    }

    public void HideView()
    {
        if (itemUpdateTag != null)
        {
            EventController.Instance.EventSystem.DetachHandler(itemUpdateTag);
        }
        // Hides the models as well as the view, so the model display is not left active behind the
        // hidden page.
        modelCtrl.HideAllModels();
        gameObject.SetActive(false);
    }

	#endregion

	#region update 界面数据

    /// <summary>
    /// Adds the seconds elapsed since today's midnight to the remaining time, so the whole-day
    /// count is measured from midnight. For example, at 22:00 with a refresh at 02:00 the next day,
    /// 4h + 22h = 26h, which is 1 day and shows Tomorrow. A refresh time in the past keeps nextDay
    /// at 4 and uses the month/day format.
    /// </summary>
    void UpdateFreeDateTimeInfo(DateTime nextFreeTime)
    {
        DateTime now = DateTime.Now;
        int nextDay = 4;
        string nDay = string.Empty;
        if (nextFreeTime >= now)
        {
            TimeSpan excuteTime = (nextFreeTime - now);
            var tomorrowtimes = excuteTime.TotalSeconds + (now.Hour * 60 + now.Minute) * 60 + now.Second;
            excuteTime = TimeSpan.FromSeconds(tomorrowtimes);
            nextDay = (int)excuteTime.TotalDays;
        }
        // 0 selects Today, 1 Tomorrow, 2 TheDayAfterTomorrow, and any other value the formatted
        // month and day of nextFreeTime.
        nDay = nextDay == 0 ? GameConstDB.Instance.GetConstByKey("Today") : (nextDay == 1 ? GameConstDB.Instance.GetConstByKey("Tomorrow") : (nextDay == 2 ? GameConstDB.Instance.GetConstByKey("TheDayAfterTomorrow") : string.Format(GameConstDB.Instance.GetConstByKey("XMMXDD"), nextFreeTime.Month, nextFreeTime.Day)));
        // "HH" gives the refresh hour in 24-hour, two-digit form.
        nextRefreshLab.text = string.Format(nextUpdateTime, nDay, nextFreeTime.ToString("HH"));
    }

    void UpdateFreeTimesInfoLab(int UsedTime, int TotalMaxCount)
    {
        freeTimeInfoLab.text = string.Format(GameConstDB.Instance.GetConstByKey("FreeRefeshTimes"), UsedTime, TotalMaxCount);
    }

    private void UpdateOwnInfo(int owncount)
    {
        ownCount.text = string.Format(GameConstDB.Instance.GetConstByKey("HasGotItemNumber"), owncount);
    }

    /// <summary>
    /// With no item selected, nothing is marked. If the id differs from the selection, the cached
    /// items are searched and an unknown id is ignored. The matching item is flagged sold out and
    /// redrawn.
    /// </summary>
    void UpdateExchangeState(int mallItemId)
    {
        UI_MallItem target = null;
        if (curSelectItem != null)
        {
            if (mallItemId != curSelectItem.CurMallData.MallItemId)
            {
                target = cachedItems.Find(m => m.CurMallData.MallItemId == mallItemId);
                if (target == null)
                    return;
            }
            else
                target = curSelectItem;
        }
        
        if (target != null)
        {
            target.CurMallData.IsSelledOut = true;
            target.UpdateUiInfo();
            // The button state is read from curSelectItem, so updating a different item leaves the
            // button reflecting the current selection.
            UpdateExchangeInfoState();
        }
    }
    void UpdateExchangeInfoState()
    {
        if (curSelectItem != null)
        {
            bool isSell = curSelectItem.CurMallData.IsSelledOut;
            // Turning off the collider blocks clicks on a sold-out item, and SetState gives the
            // button its disabled look.
            exchangeBtn.collider.enabled = !isSell;
            exchangeBtn.SetState(isSell ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);
             btnTextSprite.spriteName = isSell ? "zi-dh-hui" : "zi-dh";
        }
    }
    #endregion
   #region evnt handler
    
    protected void OnBagItemUpdate(EventBagItemUpdateInfo updateInfo)
    {
        // Updates for other items are ignored; with no selection nothing is changed either.
        if (curSelectItem != null &&curSelectItem.CurMallData.ItemId != updateInfo.ItemId)
            return;

        if (curSelectItem != null)
            UpdateOwnInfo(updateInfo.ItemCount);
    }
    #endregion
	#region 事件响应

    public void OnHideViewClick()
    {
        GlobalFunc.InvokeDelegate(HidePageHandler);
    }

    public void OnBuyExchangeClick()
    {
        // Without a selection no exchange request is sent.
        if (curSelectItem == null)
            return;
        GlobalFunc.InvokeDelegate(ExchangeHandler, curSelectItem.CurMallData.MallItemId);
    }

    public void OnRefreshClick()
    {
        GlobalFunc.InvokeDelegate(RefreshDataHandler);
    }
	#endregion	
}
