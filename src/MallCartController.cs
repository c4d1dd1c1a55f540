/*
 * Shows the mall shopping cart in the UI and relays user actions to a MallCartLogic, which holds
 * the entries and price totals, and to an IMallCtrl, which performs purchases and deletions.
 * InitMallCart must run before any other member. It wires the cart-count callback, assigns token
 * types to the price labels, builds the wrap grid and registers those labels, and only then loads
 * saved entries, so the labels and badge already update while the cart is restored. ShowMallCart
 * fills the grid from the logic's dictionary and rebuilds the totals. The button handlers work on
 * the grid's current data list and route every change through the logic. OnDestroy detaches the
 * bag-update handler registered during initialisation.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using UnityEngine;

/// <summary>
/// 商城购物车控制器
/// </summary>
public class MallCartController : NetworkBehaviour, IMallCart
{
    [SerializeField]
    UI_CartItemShow cartItemPrefab = null;

    [SerializeField]
    GameObject CartBtnStatus = null;

    [SerializeField]
    UILabel CartNumLab = null;

    /// <summary>
    /// One price display slot: the token type it totals, the label showing the total and the icon
    /// whose sprite name is set from that token.
    /// </summary>
    [System.Serializable]
    struct MallCartPriceStruct
    {
        public Protocols.RewardType RewardType;
        public UILabel PriceLab;
        public UISprite TokenIcon;
    }

    /// <summary>
    /// Section name used in the local cart file; ParseLocalData upper-cases it, so names differing
    /// only in case share a section.
    /// </summary>
    [SerializeField]
    private string mallCartName = "CARTDATA";

    [SerializeField]
    MallCartPriceStruct[] DisplayPriceInfos = null;

    /// <summary>
    /// Number of row instances the wrap grid creates and reuses while scrolling.
    /// </summary>
    [SerializeField]
    int cachedItemCount = 5;

#region use for Show Cart UI

    public UIWrapContent wrapContent;
    public Transform wrapTemporyTrans;
    public UIScrollView cartitemScrollView;
    public UIToggle selectAll;
    public UIButton selectAllbtn;
    public UIButton DeleteBtn;
    public UIButton BtnSure;
    public UIButton BtnSureGrey;
	
	/// <summary>
	/// Created once by _InitCartGrid and reused on later calls; its CurDatas is the list the
	/// select-all and delete handlers iterate.
	/// </summary>
	WrapShowItemsInfo<UI_CartItemShow,MallCartData> cartWrapInfo=null;

#endregion

    MallCartLogic cartLogic = null;

    IMallCtrl mallCtrl = null;

    /// <summary>
    /// Handle from registering OnBagItemUpdate, kept so OnDestroy can detach it.
    /// </summary>
    EventTag bagUpdateInfo = null;

	public string MallCartName {
		get {
			return this.mallCartName;
		}
		
		set {
			mallCartName = value;
		}
	}

//-------------------------------------------------------


    /// <summary>
    /// 初始化商城购物车
    /// </summary>
    /// <param name="ctrl">商城控制器</param>
    /// <param name="cartLogiCtrl">商城购物车逻辑控制器类</param>
    /// <param name="tokens">商城购物车和显示的代币类型集合</param>
    public void InitMallCart(IMallCtrl ctrl, MallCartLogic cartLogiCtrl, Protocols.RewardType[] tokens = null)
    {
        mallCtrl = ctrl;
        cartLogic = cartLogiCtrl;
        // Registered before loading saved data, so the cart badge already reflects entries
        // restored by ParseLocalData.
        cartLogic.UpdateDataNtfEvent(_UpdateCartBtnStatus);

        // With no tokens, the slots keep their serialized RewardType values.
        if (null != tokens)
        {
            InitDisplayPriceInfos(tokens);
        }

        // 初始化item预制体，以及界面展示元素相关数据
        _InitCartGrid();

        // Must follow _InitCartGrid: the price labels are registered there, so restored entries
        // update them immediately.
        cartLogic.ParseLocalData(mallCartName);

        bagUpdateInfo = EventController.Instance.EventSystem.RegisterHandler<EvtHandler<EventBagItemUpdateInfo>>(EventId.Event_BagItemUpdateUpdate, OnBagItemUpdate);
    }

//-------------------------------------------------------

    /// <summary>
    /// 背包道具更新时，移除不可重复获得的购物车道具
    /// </summary>
    void OnBagItemUpdate(EventBagItemUpdateInfo updateInfo)
    {
        // Looks up the bag item's id among the cart keys; only an entry whose mall data forbids
        // repeat acquisition is removed, and repeatable items stay in the cart.
        if (null != updateInfo && cartLogic.MallCartDatas.ContainsKey(updateInfo.ItemId))
        {
            MallCartData cartData = cartLogic.MallCartDatas[updateInfo.ItemId];
            if (null != cartData && !cartData.MallData.IsCanRepeatGet)
            {
                cartLogic.RemoveCartItem(cartData);
            }
        }
    }

//-------------------------------------------------------

    void OnDestroy()
    {
        if (null != bagUpdateInfo)
        {
            EventController.Instance.EventSystem.DetachHandler(bagUpdateInfo);
        }
    }

//-------------------------------------------------------

    
    /// <summary>
    /// 展示商城购物车页面
    /// </summary>
    public void ShowMallCart()
    {
        // Passes a snapshot of the dictionary values, in dictionary order, so later changes to the
        // dictionary do not alter the grid's list.
        UI_CommonLogic.ShowWrapItems<UI_CartItemShow,MallCartData>(cartWrapInfo, new List<MallCartData>(cartLogic.MallCartDatas.Values));
        cartitemScrollView.ResetPosition();
        _UpdateSelectAllBtn();
        _UpdateBuyClickState();

        // Resets every token total to zero and re-sums the selected entries, so the labels match
        // the cart each time the page opens.
        cartLogic.ForceCalculatePrices();
    }

//-------------------------------------------------------

    /// <summary>
    /// 展示购物车中交易方式和所需货币数量
    /// </summary>
    void InitDisplayPriceInfos(Protocols.RewardType[] tokens = null)
    {
        if( null != tokens)
        {
            // Pairs tokens with slots by index. If there are more tokens than slots, a warning is
            // logged and the extra tokens are ignored; if there are fewer, the remaining slots
            // keep their serialized type.
            for (int i = 0; i < tokens.Length; i++)
            {
                if( DisplayPriceInfos.Length > i)
                {
                    // DisplayPriceInfos is an array of structs, so indexing the array writes to
                    // the stored element, not to a copy.
                    DisplayPriceInfos[i].RewardType = tokens[i];
                    DisplayPriceInfos[i].TokenIcon.spriteName = ((Protocols.RewardType)tokens[i]).ToString();
                }
                else
                {
                    Logger.LogWarning(string.Format("Mall cart displayPriceInfos count {0} but token count {1}",DisplayPriceInfos.Length,tokens.Length));
                    break;
                }
            }
        }
    }
 
//-------------------------------------------------------

    /// <summary>
    /// 初始化购物车宫格数据和物品预制相关数据
    /// </summary>
    void _InitCartGrid()
    {
        // Hidden here; _UpdateCartBtnStatus shows it again as soon as the logic reports a nonzero
        // entry count.
        CartBtnStatus.SetActive(false);

        // 初始化当前展示的item界面
        if( null == cartWrapInfo)
            cartWrapInfo = new WrapShowItemsInfo<UI_CartItemShow, MallCartData>(cartItemPrefab,cachedItemCount,wrapContent,wrapTemporyTrans,null)
                {
                    InitCallback = (UI_CartItemShow show, MallCartData data) =>
                    {
                        // Each reused row is rebound to its data and given this controller.
                        show.UpdateItemInfo(data,this);
                    }
                };

        // 初始化展示车的交易所需的所有代币
        for (int i = 0; null != DisplayPriceInfos && i < DisplayPriceInfos.Length; i++)
        {
            // The logic writes the current total for the slot's token into the label and keeps the
            // label for later updates. A second slot with the same token replaces the first in the
            // logic's map.
            cartLogic.InitPriceLab(DisplayPriceInfos[i].RewardType,DisplayPriceInfos[i].PriceLab);
        }

    }

//-------------------------------------------------------

    /// <summary>
    /// 更新全部选中按钮状态
    /// </summary>
    void _UpdateSelectAllBtn()
    {
        // Select-all and delete are enabled only while the cart has entries. An empty cart also
        // leaves the toggle off, because IsAllItemSelected is false when no entries are selected.
        bool shouldShow= cartLogic.MallCartDatas.Count > 0;
        selectAllbtn.collider.enabled = shouldShow;
        DeleteBtn.collider.enabled = shouldShow;
        selectAllbtn.SetState(shouldShow ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
        DeleteBtn.SetState(shouldShow ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled,true);
        selectAll.value = cartLogic.IsAllItemSelected;
    }

//-------------------------------------------------------

    /// <summary>
    /// 更新购物车宫格按钮状态
    /// </summary>
    /// <param name="count">购物车中物品数量</param>
    void _UpdateCartBtnStatus(int count)
    {
        // Called by the logic with the number of distinct entries, not the summed buy counts.
        if( null != CartBtnStatus) {
            CartBtnStatus.SetActive(count > 0);
        }
        CartNumLab.SetText(count.ToString());
    }
    
//-------------------------------------------------------

    /// <summary>
    /// 更新购买按钮状态
    /// </summary>
    void _UpdateBuyClickState()
    {
        // Tests whether any entries exist, not whether any are selected, so the active buy button
        // shows even when nothing is selected.
        if (cartLogic.HasItem())
        {
            BtnSure.gameObject.SetActive(true);
            BtnSureGrey.gameObject.SetActive(false);
        }
        else
        {
            BtnSure.gameObject.SetActive(false);
            BtnSureGrey.gameObject.SetActive(true);
        }
    }

//-------------------------------------------------------

    /// <summary>
    /// 商城购物车全选方法
    /// </summary>
    public void SelectAll() 
    {
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        // The toggle's current value is the target state applied to every entry.
        bool allSelected = selectAll.value;

        foreach(MallCartData cartData in cartWrapInfo.CurDatas)
        {
            if(cartData != null)
            {
                // Entries already in the target state are skipped, so the selected count and price
                // totals are adjusted only once per entry.
                if( cartData.IsSelected != allSelected)
                {
                    // 更改相应的CartData的选择状态值
                    this.SelectedItem(cartData, allSelected);
                    // Only cached row instances are searched. An entry with no matching row is
                    // updated in the logic alone and is shown correctly when its row is next
                    // bound.
                    for (int i = 0; i < cartWrapInfo.CachedItemCtrls.Count; i++)
                    {
                        if( cartWrapInfo.CachedItemCtrls[i].CurCartData.MallItemId == cartData.MallItemId)
                        {
                            // 更新相应控制器中物品选择框的状态
                            cartWrapInfo.CachedItemCtrls[i].ChangeSelectedState(allSelected);
                            break;
                        }
                    }
                }
            }
        }
    }

//-------------------------------------------------------

    /// <summary>
    /// 删除选中的购物车道具
    /// </summary>
    public void DeleteCartItemClick()
    {
	    bool choiceItem= false ;
        AudioController.Instance.PlayUISoundEffect(SoundEffect.Click2);
        // Looks only for at least one selected entry; the actual deletion waits for the
        // confirmation dialog.
        foreach(MallCartData data in cartWrapInfo.CurDatas)
        {
            if(data!=null && data.IsSelected)
            {
                choiceItem = true ;
                break ;
            }
        }
        
		//当前没有选中的购物车道具, 不删除
		if( choiceItem == false ) {
			TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("ChoiceDeleteMallItem"));
		}
		else {
	  		// The YesNo dialog calls ConfirmDelSelectItem only on confirmation; declining leaves
	  		// the cart unchanged.
	  		TipsManager.Instance.ShowTips( TipsType.YesNo, 
		                              GameConstDB.Instance.GetConstByKey("ConfirmDeleteMallItem"), 
		                              ConfirmDelSelectItem,
		                              null,
		                              true
	                              );
		}

        // Runs immediately, before the user answers the dialog; ConfirmDelSelectItem refreshes the
        // button again after deleting.
        _UpdateBuyClickState();
    }

    /// <summary>
    /// 确认删除 选中 道具
    /// </summary>
    void ConfirmDelSelectItem() {

        // DeleteItem removes entries from the logic's dictionary, not from CurDatas, so this loop
        // is not iterating the collection being changed.
        foreach(MallCartData data in cartWrapInfo.CurDatas)
        {
            if(data!=null && data.IsSelected)
            {
                DeleteItem(data);
            }
        }
        
        // Rebuilds the grid from the entries that remain after deletion.
        UI_CommonLogic.ShowWrapItems( cartWrapInfo, new List<MallCartData>(cartLogic.MallCartDatas.Values));
        cartitemScrollView.Scroll (-0.0001f) ;

        // When the remaining entries are fewer than the wrap loop count, the rows are re-sorted
        // and the scroll position is reset 0.1 seconds later.
        if (cartLogic.MallCartDatas.Values.Count < cartWrapInfo.WrapLoopCount) {
            wrapContent.SortAlphabetically();
            Timer.RegSchedule (0.1f, cartitemScrollView.ResetPosition);
        }
        _UpdateSelectAllBtn();
        _UpdateBuyClickState();
    }
	
    /// <summary>
    /// 立即购买
    /// </summary>
    public void SureBuyClick()
    {
        if(GlobalFunc.CheckField("MallCartController.SureBuyClick",mallCtrl))
        {
            AudioController.Instance.PlayUISoundEffect(SoundEffect.Click6);
            // Hides the cart panel before the purchase request is handed to the mall controller
            // with the whole logic object.
            CancelBuyClick();
            mallCtrl.BuyGoods(cartLogic);
        }

    }

//-------------------------------------------------------

    /// <summary>
    /// 立即购买-灰色无效按钮
    /// </summary>
    public void SureBuyClickGrey() {

        // Bound to the grey button shown when the cart is empty; it only plays a sound and shows a
        // hint.
        if(GlobalFunc.CheckField("MallCartController.SureBuyClickGrey",mallCtrl))
        {
            AudioController.Instance.PlayUISoundEffect(SoundEffect.Click6);
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("MallCartBuyGrey"));
        }
    }

//-------------------------------------------------------

    /// <summary>
    /// 取消购买
    /// </summary>
    public void CancelBuyClick()
    {
        if(GlobalFunc.CheckField("MallCartController.CancelBuyClick",mallCtrl))
        {
            TweenControlTips.HideTweenControl(this.gameObject);
        }
    }

//-------------------------------------------------------
// local operations

    /// <summary>
    /// 添加一个购物车商品
    /// </summary>
    /// <param name="data">商品数据</param>
    public void AddItem(MallItemData data)
    {
        // A new item enters selected at its initial count; an item already in the cart gains one
        // unit, up to 99.
        cartLogic.AddCartItem(data);
    }

//-------------------------------------------------------

    /// <summary>
    /// 删除一个购物车商品
    /// </summary>
    /// <param name="data">购物车商品</param>
    public void DeleteItem(MallCartData data)
    {
        // Read first, because RemoveCartItem clears this object and returns it to the shared pool.
        int mallItemId = data.MallData.MallItemId;
        cartLogic.RemoveCartItem(data);
        mallCtrl.DeleteCartItem(mallItemId);
    }

//-------------------------------------------------------

    /// <summary>
    /// 更改当前购物车商品数量
    /// </summary>
    /// <param name="data">购物车商品</param>
    /// <param name="newCount">更改后商品数量</param>
    public void ChangeItemBuyCount(MallCartData data, int newCount)
    {
        // The logic ignores counts below 1 and ids not in the cart.
        cartLogic.ChangeItemBuyCount(data.MallItemId,newCount);
    }
    
//-------------------------------------------------------

    /// <summary>
    ///选中该购物车商品
    /// </summary>
    /// <param name="data">购物车商品</param>
    /// <param name="isBuy">是否选中</param>
    public void SelectedItem(MallCartData data, bool isBuy) {
        // Does nothing when the entry is already in the requested state. Otherwise it updates the
        // totals in the logic, then syncs the select-all toggle, which turns on only when every
        // entry is selected.
        if (data.IsSelected!=isBuy) {
            cartLogic.ChangeItemBuyState(data.MallItemId,isBuy);
            selectAll.value = cartLogic.IsAllItemSelected;
        }
    }
}
