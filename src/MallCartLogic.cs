/*
 * Holds the mall cart entries keyed by mall item id, together with the count of selected entries,
 * the summed buy count of all entries and a price total per RewardType that covers only selected
 * entries. Every change to an entry or its selection adjusts the matching token total and then
 * calls _UpdatePriceLab, which writes to the registered label and notifies the listener with the
 * entry count. Removed entries are cleared and pooled in a static queue, and _CreateCartData
 * reuses them. The cart persists in an INI section: ParseLocalData loads the matching account's
 * entries through the normal add path, and SaveCartData writes them back. Labels should be
 * registered through InitPriceLab before loading, so restored totals reach them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Protocols;

/// <summary>
/// 商城购物车逻辑控制器类
/// </summary>
public class MallCartLogic
{
    /// <summary>
    /// IsFull reports true once the number of distinct entries reaches this value.
    /// </summary>
    public const int MaxItemCount = 51;

    /// <summary>
    /// Static, so the pool is shared by every instance: RemoveCartItem enqueues and _CreateCartData
    /// dequeues.
    /// </summary>
    static Queue<MallCartData> cacheCartDatas = new Queue<MallCartData>();

    // 存储当前购物车中购买信息的字典集合
    public Dictionary<int,MallCartData> MallCartDatas= new Dictionary<int, MallCartData>();

    /// <summary>
    /// Raised when a new entry is added (new entries start selected) and when an entry is selected.
    /// Lowered on deselection and when a selected entry is removed.
    /// </summary>
    int selectedItemCount =0;

    // 记录商城购物车中各个类型货币用于购买的总价格
    Dictionary<Protocols.RewardType,int> GoodsPrices = new Dictionary<Protocols.RewardType,int>();

    MallBaseNetworkDb mallDataDB;

    /// <summary>
    /// Sum of BuyCount over all entries, selected or not.
    /// </summary>
    int allItemCount;

    // 用于记录展示购物车的相关界面控件
    Dictionary<Protocols.RewardType,UILabel> curDisplayPriceLabs = new Dictionary<RewardType, UILabel>();


    /// <summary>
    /// When true, adding and removing also set the mall item's IsInGoodsCart flag.
    /// </summary>
    public bool IsChangeCartStatus = true;

    event System.Action<int> MallItemUpdateNtf;

    public MallCartLogic(MallBaseNetworkDb mallDatadb)
    {
        mallDataDB = mallDatadb;
    }

    /// <summary>
    /// Reading this getter shows an empty-cart hint as a side effect whenever the result is false.
    /// </summary>
    public bool IsCanOpenCart
    {
        get
        {
            bool can = MallCartDatas.Count > 0;
			
            if( !can ) {
	            TipsManager.Instance.ShowSmallTips( GameConstDB.Instance.GetConstByKey("CartDataIsEmpty") );
            }

            return can;
        }
    }

//-------------------------------------------------------

    public bool IsAllItemSelected
    {
        get
        {
            // Example: 3 entries with 3 selected gives true; an empty cart gives false, because 0
            // selected is excluded.
            return selectedItemCount == MallCartDatas.Count && selectedItemCount!=0;
        }
    }

//-------------------------------------------------------

    public int ItemCount
    {
        get
        {
            return allItemCount;
        }
    }
    public bool HasItem()
    {
        return !(MallCartDatas.Count == 0);
    }

//-------------------------------------------------------

    public bool IsFull
    {
        get
        {
            return MallCartDatas.Count >= MaxItemCount;
        }
    }

//-------------------------------------------------------

    public void UpdateDataNtfEvent(System.Action<int> UpdateNtf,bool isReg = true)
    {
        if( isReg) MallItemUpdateNtf += UpdateNtf;
        else MallItemUpdateNtf -= UpdateNtf;
    }

//-------------------------------------------------------

    /// <summary>
    /// 初始化当前商城购物车
    /// </summary>
    void _InitCart(bool isClear = false)
    {
        // Resets only on the first call, when GoodsPrices is still empty, or when forced.
        // Afterwards GoodsPrices keeps a key for every RewardType, so a call with false does
        // nothing.
        if (GoodsPrices.Count == 0 || isClear)
        {
            // Seeds every enum value with 0, which lets later code index GoodsPrices directly
            // without checking for a key.
            foreach (RewardType token in Enum.GetValues(typeof(RewardType)))
            {
                // 初始化该种交易类型的总价格为0
                GoodsPrices[token] = 0;
                _UpdatePriceLab(token, 0);
            }
            allItemCount = 0;
        }
    }

//-------------------------------------------------------

    /// <summary>
    /// 添加一个购物车道具
    /// </summary>
    /// <param name="mallData">新添道具</param>
    public void AddCartItem(MallItemData mallData)
    {
        if( !GlobalFunc.CheckField("MallCommonLogic.AddCartItem",mallData))
        {
            return;
        }

        MallCartData curCartData= null;

        // 更改相应商城数据的状态
        if(IsChangeCartStatus) mallData.IsInGoodsCart = true;

        // 如果加入的是原先已经存在购物车中的道具
        if (MallCartDatas.TryGetValue(mallData.MallItemId, out curCartData))
        {
            // 如果赋购买数量已经为最大值，直接退出
            if (curCartData.BuyCount == 99)
            {
                return;
            }

            ChangeItemBuyCount(mallData.MallItemId, curCartData.BuyCount +1 );

            // 之前加过，只增加数量
            return;
        }

        // 构造加入购物车信息的数据，如果加入的是新道具
        _InitCart(false);
        curCartData = _CreateCartData(mallData);
        // New entries start selected, so their price goes into the total and the selected count
        // rises.
        curCartData.IsSelected = true;
        MallCartDatas[mallData.MallItemId] = curCartData;

        // 更新加入道具后的交易价格
        Dictionary<RewardType, int> goodsPrices = this.GoodsPrices;
        RewardType key = mallData.Token;
        goodsPrices[key] = goodsPrices[key] + curCartData.TotalPrice;
        this.selectedItemCount++;

        allItemCount += curCartData.BuyCount;

        _UpdatePriceLab(mallData.Token,GoodsPrices[mallData.Token]);
    }

//-------------------------------------------------------

    /// <summary>
    /// 删除一个购物车道具
    /// </summary>
    /// <param name="cartData">当前购物车道具的数据结构</param>
    public void RemoveCartItem(MallCartData cartData)
    {
        if( !GlobalFunc.CheckField("MallCommonLogic.RemoveCartItem",cartData))
        {
            return;
        }

        RewardType curModeType;
        // Entries not in the cart are ignored, and nothing is notified.
        if (MallCartDatas.ContainsKey(cartData.MallItemId))
        {
            // 更新当前购物车中所有交易（所需货币）的总金额
            Dictionary<RewardType, int> goodsPrices = this.GoodsPrices;
            RewardType key = cartData.Token;
            // Only selected entries were added to the total, so only they are subtracted.
            if (cartData.IsSelected) goodsPrices[key] = goodsPrices[key] - cartData.TotalPrice;

            // Captured before ClearData resets the entry.
            curModeType = cartData.Token;

            if (IsChangeCartStatus)
            {
                MallCartDatas[cartData.MallItemId].MallData.IsInGoodsCart = false;
            }

            allItemCount -= cartData.BuyCount;

            // 如果被移除的商品是被选中状态
            if (cartData.IsSelected) selectedItemCount --;

            MallCartDatas.Remove(cartData.MallItemId);
            cartData.ClearData();
            // The cleared object goes back to the pool; callers must not use it after this call.
            cacheCartDatas.Enqueue(cartData);


            _UpdatePriceLab(curModeType,GoodsPrices[cartData.Token]);
        }
    }
    
//-------------------------------------------------------

    /// <summary>
    /// 改变购物车中某商品的购买状态
    /// </summary>
    /// <param name="mallItemId"></param>
    /// <param name="newState"></param>
    public void ChangeItemBuyState(int mallItemId, bool newState)
    {
        MallCartData curCartData = null;
        if (MallCartDatas.TryGetValue(mallItemId,out curCartData))
        {
            _ChangeItemBuyState(curCartData, newState);
        }
    }

//-------------------------------------------------------

    /// <summary>
    /// 改变购物车中某商品的购买状态 
    /// </summary>
    /// <param name="cartData">购物车准备更改的商品</param>
    /// <param name="newState">购买状态</param>
    void _ChangeItemBuyState(MallCartData cartData, bool newState)
    {
        if (!GlobalFunc.CheckField("MallCartLogic.ChangeItemBuyState", cartData))
        {
            return;
        }

        // A request for the current state changes nothing, but the label refresh and notification
        // below still run.
        if (newState != cartData.IsSelected)
        {
            if (newState != cartData.IsSelected)
            {

                //当前 设置为选中, 更新购物车的金额
                if (newState)
                {
	                selectedItemCount ++;
	                cartData.IsSelected = true;

                    Dictionary<RewardType, int> goodsPrices = this.GoodsPrices;
	                RewardType key = cartData.Token;
	                goodsPrices[key] = goodsPrices[key] + cartData.TotalPrice;
                }
                //当前取消选中 , 更新购物车的金额
                else
                {
	                selectedItemCount --;
	                Dictionary<RewardType, int> goodsPrices = this.GoodsPrices;
	                RewardType key = cartData.Token;
	                goodsPrices[key] = goodsPrices[key] - cartData.TotalPrice;

	                cartData.IsSelected = false;
                }
            }

        }

        _UpdatePriceLab(cartData.Token, GoodsPrices[cartData.Token]);
    }

//-------------------------------------------------------

    void _UpdatePriceLab(RewardType rewardType, int costMoney)
    {
        UILabel curPriceLab;
        // A token with no registered label gets no text update, but the listener is still notified
        // with the entry count.
        curDisplayPriceLabs.TryGetValue(rewardType, out curPriceLab);

        if (curPriceLab != null)
        {
            curPriceLab.text = costMoney.ToString();
        }
        if (MallItemUpdateNtf != null)
        {
            MallItemUpdateNtf(MallCartDatas.Count);
        }
    }

//-------------------------------------------------------

    /// <summary>
    /// 初始化一个显示累计货币的界面，并展示当前累计货币的数量
    /// </summary>
    /// <param name="rewardType">货币类型</param>
    /// <param name="priceLab">货币标签显示界面</param>
    public void InitPriceLab(Protocols.RewardType rewardType,UILabel priceLab)
    {
        int curPrice;
        // Gives 0 for a token not yet in GoodsPrices, before the first entry is added.
        GoodsPrices.TryGetValue(rewardType, out curPrice);

        priceLab.text = curPrice.ToString();
        // Registering a label for a token replaces any label registered for it earlier.
        curDisplayPriceLabs[rewardType] = priceLab;
    }

//-------------------------------------------------------

    /// <summary>
    /// 改变所有商品的购买状态
    /// </summary>
    /// <param name="newState">商品购买状态</param>
    public void ChangeAllItemBuyState(bool newState)
    {
        // _ChangeItemBuyState leaves the dictionary unchanged, so enumerating it here is allowed.
        foreach(var cartData in MallCartDatas.Values)
        {
            _ChangeItemBuyState(cartData,newState);
        }
    }

//-------------------------------------------------------

    /// <summary>
    /// 改变购物车中某商品的购买数量
    /// </summary>
    /// <param name="mallItemId">购物车道具唯一ID</param>
    /// <param name="newCount">商品购买数量</param>
    public void ChangeItemBuyCount(int mallItemId, int newCount)
    {
        // Counts of 0 or less are logged and rejected, and the entry keeps its old count.
        if (newCount <= 0)
        {
            Logger.LogError(string.Format("newCount can't less than 1, now it equals to {0}",newCount));
            return;
        }

        MallCartData curCartData = null;
        if (MallCartDatas.TryGetValue(mallItemId,out curCartData))
        {
            // Example: BuyCount 3 to 5 with SinglePrice 20 gives changeCount 2, so allItemCount
            // rises by 2 and, if the entry is selected, its token total rises by 40. Decreasing
            // the count gives a negative change.
            int changeCount = newCount - curCartData.BuyCount;
            allItemCount += changeCount;
            if (curCartData.IsSelected)
            {
                int changePirce = changeCount * curCartData.SinglePrice;
                Dictionary<RewardType, int> goodsPrices = this.GoodsPrices;
                RewardType key = curCartData.Token;
                goodsPrices[key] = goodsPrices[key] + changePirce;
            }

            curCartData.BuyCount = newCount;
            _UpdatePriceLab(curCartData.Token, GoodsPrices[curCartData.Token]);
           
        }
    }

//-------------------------------------------------------

    /// <summary>
    /// 获取商城购物车中商品所需货币总价
    /// </summary>
    /// <param name="token">交易类型</param>
    /// <returns>报价Token代币总价格</returns>
    public int CartTotalPrice(Protocols.RewardType token)
    {
        int price;
        // Gives 0 for a token with no recorded total.
        GoodsPrices.TryGetValue(token,out price);
        return price;
    }

//-------------------------------------------------------

    /// <summary>
    /// 重新计算当前购物车中所有物品的交易消费总额
    /// </summary>
    public void ForceCalculatePrices()
    {
        // Forces every total and allItemCount back to zero and resets every label before summing.
        _InitCart(true);
        foreach (KeyValuePair<int, MallCartData> kVp in MallCartDatas)
        {
            // An entry whose key differs from its own id is logged and left out of both the price
            // total and the item count.
            if (kVp.Key == kVp.Value.MallItemId)
            {
                Dictionary<RewardType, int> goodsPrices = this.GoodsPrices;
                RewardType key = kVp.Value.Token;
                // Only selected entries are summed here, matching select and deselect, which
                // update the total only for selected entries.
                if (kVp.Value.IsSelected) goodsPrices[key] = goodsPrices[key] + kVp.Value.TotalPrice;
                this.allItemCount += kVp.Value.BuyCount;
                // Only tokens that have entries are refreshed here; the others keep the 0 written
                // by the reset.
                _UpdatePriceLab(kVp.Value.Token, GoodsPrices[kVp.Value.Token]);
            }
            else
            {
                Logger.LogError(string.Format("Inconsistent information, DictKey = {0} but CartItemData.MallItemId = {1}", kVp.Key, kVp.Value.MallItemId));
            }
        }
    }

//-------------------------------------------------------

    public Dictionary<int,int> GetAllBuyItems()
    {
        // Returns a new map of item id to buy count, with unselected entries left out.
        Dictionary<int,int>  buyInfo = new Dictionary<int,int>();

        foreach (KeyValuePair<int, MallCartData> kVp in MallCartDatas)
        {
            if(kVp.Value.IsSelected) buyInfo[kVp.Key] = kVp.Value.BuyCount;
        }

        return buyInfo;
    }

//-------------------------------------------------------

    public void ClearCart(bool isImmediatelybuy = false)
    {
        // Iterates a copy because RemoveCartItem removes from MallCartDatas during the loop.
        var copyData = new List<MallCartData>(MallCartDatas.Values);

        foreach (MallCartData cartDatas in copyData)
        {
            // With isImmediatelybuy true every entry is removed; otherwise only selected ones are.
            if (!isImmediatelybuy && !cartDatas.IsSelected)
            {
                continue;
            }

            RemoveCartItem(cartDatas);
        }

        _InitCart(false);
    }

//-------------------------------------------------------


    public void ClearCart(bool isImmediatelybuy, System.Action<string> clearLocalData)
    {
        var copyData = new List<MallCartData>(MallCartDatas.Values);

        foreach (MallCartData cartDatas in copyData)
        {
            if (!isImmediatelybuy && !cartDatas.IsSelected)
            {
                continue;
            }
            // The callback gets the item id as text before the entry is removed and cleared.
            if (clearLocalData != null)
	            clearLocalData(cartDatas.MallItemId.ToString());
            RemoveCartItem(cartDatas);
        }

        _InitCart(false);
    }

//-------------------------------------------------------

    /// <summary>
    /// 根据商城商品数据构造相应购物车数据
    /// </summary>
    /// <param name="mallData">商场商品集合</param>
    /// <returns></returns>
    static MallCartData _CreateCartData(MallItemData mallData)
    {
         if (mallData == null)
        {
            return null;
        }

        MallCartData curCartData = null;

        // Reuses a pooled object when one is available. The caller sets IsSelected, since pooled
        // objects come back cleared.
        if (cacheCartDatas.Count <= 0)
        {
            curCartData = new MallCartData();
        }
        else
        {
            curCartData = cacheCartDatas.Dequeue();
        }

        curCartData.MallData = mallData;
        curCartData.BuyCount = mallData.InitBuyCout;

        return curCartData;
    }

//-------------------------------------------------------


	IniFile ini;
	string sectionName;

	public void ParseLocalData(string section) {
		
		// The cart file lives in the config folder, and the same ini object is kept for
		// SaveCartData.
		ini = new IniFile(GameFileUtil.GetFilePath(GameFileType.Config , s_CartFileName, GameFileUseType.Write) , false);
		sectionName = section.ToUpper();

		_LoadLocalCartDatas();
		// The section is removed from the ini object after loading, so a later save writes it
		// again from the current cart contents.
		ini.RemoveSection(sectionName);
	}

//-------------------------------------------------------

	private string playerAccountInfo = "Account";
	private string s_CartFileName   = "CartData.ini";

	public void SaveCartData() {

		// sectionName stays empty until ParseLocalData has run, so saving before that does
		// nothing.
		if( string.IsNullOrEmpty(sectionName) ) return ;
		// The player's name is saved so that loading can ignore a cart saved by a different
		// player.
		ini.SetString( sectionName, playerAccountInfo,GameMainController.Instance.MainActorAttr.Name );
		foreach( var item in MallCartDatas ) {
			StringBuilder sb = new StringBuilder() ;
			sb.Append( item.Value.BuyCount ) ; 
			sb.Append( "|" ) ;
			// Each item id key gets a value like "3|True": the buy count, then the selection flag.
			sb.Append( item.Value.IsSelected.ToString() ) ;
			ini.SetString( sectionName , item.Key.ToString() ,sb.ToString() );
		}
		ini.SaveIni() ;
	}

	void _LoadLocalCartDatas() {

        if (ResourceMgr.ResourceExists(GameFileType.Config, s_CartFileName))
		{
			ini.ParseIni();
			// An absent account key reads as empty; a value that differs from the current player's
			// name skips the whole load.
			string account =  ini.GetString( sectionName , playerAccountInfo , string.Empty) ;
			//stored account not like this ;
			if( account != GameMainController.Instance.MainActorAttr.Name )
			{
				return ;
			}

			
				Dictionary<string , string> cartData=  ini.GetSectionInfo(sectionName) ;
			if( null != cartData && cartData.Count > 0 )
			{
				foreach( var item in cartData ) {
					int itemId ;
					string[] cartItem = item.Value.Split(new char[]{'|'});

					// Keys that are not integers, such as the account key, are skipped.
					if( int.TryParse( item.Key , out itemId )) {
						MallItemData data = mallDataDB.GetMallItem( itemId ) ;
						// Mall ids unknown to the database and values that do not split into
						// exactly two parts are skipped.
						if( data == null ||  cartItem.Length != 2 )		continue ;
						// Restoring goes through the normal paths. For "3|False", the item is
						// added selected at its initial count, set to 3, then deselected, and each
						// step adjusts the totals.
						AddCartItem( data ); 
						int buyCount ;
						if( int.TryParse( cartItem[0] , out buyCount ) ) {
							ChangeItemBuyCount( itemId ,  buyCount );
						}
						bool isSelected ;
						if( bool.TryParse( cartItem[1] , out isSelected ) ) {
							ChangeItemBuyState( itemId  , isSelected );
						} 
					}
				}
			}
		}
	}

}
