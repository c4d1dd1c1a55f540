/*
 * Models purchasable pay items and their gifts. PayItemInfoData is a product row whose gift
 * columns are turned, on first read, into a cached list of DisplayItemInfo. PayItemTreasureBoxData
 * is built from such a row and converts those display items into RewardItem values.
 * PayAccountRechargeData describes one accumulated-recharge tier, with parsed rewards and a draw
 * state read from activity net data. PayIOSPurchaseData parses a product id and price from a
 * pipe-separated string.
 */
namespace OtomeVipData
{
    using System.Collections.Generic;
    using Protocols;
    using UnityEngine;

    [System.Serializable]
    public class PayItemTreasureBoxData
    {
        public int ProductId;

        public int Price;

        public bool Push;
       
        public int SuitId;

        public List<DisplayItemInfo> DisplayItems; 

        /// <summary>
        /// Builds a new list on each call. DisplayItems must be set first, as
        /// CreateTreasureBoxDataByPayData does.
        /// </summary>
        public List<RewardItem> GetAllRewardItem()
        {
            var awardRewardItems = new List<RewardItem>();
            for (int i = 0; i < DisplayItems.Count; i++)
            {
                var rewardItem = new RewardItem();

                var item = DisplayItems[i];
                if (item.RewardType == RewardType.Item)
                {
                    var displayItem = DisplayItems[i];
                    // Item entries with itemId 0 are dropped.
                    if (displayItem.itemId == 0)
                    {
                        continue;
                    }

                    rewardItem.type = RewardType.Item;
                    rewardItem.count = DisplayItems[i].Count;
                    rewardItem.value = DisplayItems[i].itemId;
                }
                else
                {
                    rewardItem.type = DisplayItems[i].RewardType;
                    rewardItem.count = DisplayItems[i].Count;
                    // Non-item rewards carry a fixed value of 1 and keep their count. For example,
                    // {Diamond, 50} becomes type Diamond, count 50, value 1.
                    rewardItem.value = 1;
                    
                }
                awardRewardItems.Add(rewardItem);
            }
            return awardRewardItems; 
        }

        /// <summary>
        /// Returns null for null input. Otherwise copies the row's fields, using RBMPrice as Price
        /// and setting Push true only when the row's Push equals 1.
        /// </summary>
        public static PayItemTreasureBoxData CreateTreasureBoxDataByPayData(PayItemInfoData payInfoData)
        {
            if (payInfoData == null)
            {
                return null;
            }

           var boxData = new PayItemTreasureBoxData();
            boxData.ProductId = payInfoData.ProductID;
            boxData.Price = payInfoData.RBMPrice;
            boxData.Push = payInfoData.Push == 1;
            boxData.SuitId = payInfoData.GiftSuit;
            // Reading ChargeItemInfos builds its cache if needed. The box then holds that same
            // list instance, so changes made through one show in the other.
            boxData.DisplayItems = payInfoData.ChargeItemInfos;

            return boxData;
        }
    }

    [System.Serializable]
    public class PayItemInfoData
    {
        public int ProductID;

        public int RBMPrice;

        public int GuildHongbao;

        public int Recharge;

        public int ExtraDiamond;

        public int DoubleDiamond;

        public int Gift;

        public int GiftGold;

        public int GiftDiamond;

        public int GiftPK;

        public int GiftStamina;

        public int GiftSuit;

        public string GiftItem;

        public string ItemCount;

        //是否推荐
        public int Push;
        //红包
        public int RedPacketId;
        public int GuildAct;
        public int GuildPoint;
        public int GuildStone;
        [HideInInspector]
        public bool isInDouble = false;
        /// <summary>
        /// Cache behind ChargeItemInfos; it stays null until the first read.
        /// </summary>
        private List<DisplayItemInfo> chargeItemInfos = null;

        public int ShowChargeCount
        {
            get
            {
                return Recharge;
            }
        }

        public List<DisplayItemInfo> ChargeItemInfos
        {
            get
            {
                // The list is built only once, so later changes to the gift fields do not alter
                // it. Entries come in a fixed order: PK points, stamina, gold, diamonds, gift
                // items, then suit pieces. Each numeric gift is added only when it is positive.
                if (chargeItemInfos == null)
                {
                    chargeItemInfos = new List<DisplayItemInfo>();

                    if (GiftPK > 0)
                    {
                        chargeItemInfos.Add(new DisplayItemInfo
                        {
                            RewardType = Protocols.RewardType.PKPoint,
                            Count = GiftPK
                        });
                    }
                    if (GiftStamina > 0)
                    {
                        chargeItemInfos.Add(new DisplayItemInfo
                        {
                            RewardType = Protocols.RewardType.Stamina,
                            Count = GiftStamina
                        });
                    }

                    if (GiftGold > 0)
                    {
                        // Only Count is set for gold; RewardType keeps whatever value
                        // DisplayItemInfo starts with.
                        chargeItemInfos.Add(new DisplayItemInfo
                        {
                            Count = GiftGold
                        });
                    }

                    if (GiftDiamond > 0)
                    {
                        chargeItemInfos.Add(new DisplayItemInfo
                        {
                            RewardType = Protocols.RewardType.Diamond,
                            Count = GiftDiamond
                        });
                    }


                    if (!string.IsNullOrEmpty(GiftItem))
                    {
                        var itemIds = this.GiftItem.GetDatasFromSemicolonStr<int>();
                        var itemCounts = this.ItemCount.GetDatasFromSemicolonStr<int>();

                        // Ids and counts pair up by position and must have the same nonzero
                        // length. Otherwise an error is logged and no gift items are added, though
                        // the other entries stay. Example: ids [101, 0, 102] with counts [2, 5, 0]
                        // yield item 101 with count 2 and item 102 with count 1. Id 0 is skipped,
                        // and counts below 1 are raised to 1.
                        if ((itemIds.Length == itemCounts.Length) && (itemIds.Length != 0))
                        {
                            for (int i = 0; i < itemIds.Length; i++)
                            {
                                if (itemIds[i] == 0)
                                {
                                    continue;
                                }
                                chargeItemInfos.Add(new DisplayItemInfo
                                {
                                    RewardType = Protocols.RewardType.Item,
                                    itemId = itemIds[i],
                                    Count = Mathf.Max(itemCounts[i], 1)
                                });
                            }
                        }
                        else
                        {
                            Logger.LogError("[PayInfo] Input payItem length is dont match width ,Pay Item id is{0} ,Gift item is: {1} ,ItemCount is: {2} ", ProductID, GiftItem, ItemCount);
                        }
                    }

                    // A nonzero GiftSuit adds one Item entry with count 1 for each id in that
                    // suit's SuitIds. A suit that is not found adds nothing.
                    if (GiftSuit != 0)
                    {
                        SuitdataDB suitDB = DatabaseMgr.GetGameDB<SuitdataDB>(GameDB.SuitDataDB);
                        var suitData = suitDB.GetSuitData(GiftSuit);
                        if (suitData != null)
                        {
                            var suitIds = suitData.SuitIds;
                            for (int i = 0, max = suitIds.Count; i < max; i++)
                            {
                                chargeItemInfos.Add(new DisplayItemInfo
                                {
                                    RewardType = Protocols.RewardType.Item,
                                    itemId = suitIds[i],
                                    Count = 1
                                });
                            }
                        }
                    }
                }
                return chargeItemInfos;
            }
        }
    }
    [System.Serializable]
    public class PayAccountRechargeData
    {
        /// <summary>
        /// 充值数据Id
        /// </summary>
        public int ID;

        /// <summary>
        /// 充值描述
        /// </summary>
        public string Description;

        /// <summary>
        /// 取的Itemtable:item的Icon;
        /// </summary>
        public int IconItemId;

        /// <summary>
        /// 充值钻石数量
        /// </summary>
        public int Recharge;

        public int RewardSuitId;

        /// <summary>
        /// 替身服装Id
        /// </summary>
        public int SuitId;

        public string RewardType;

        public string RewardCount;

        public string RewardValue;

        /// <summary>
        /// Exposes RewardSuitId under the same name that PayItemInfoData uses for its suit.
        /// </summary>
        public int GiftSuit
        {
            get
            {
                return RewardSuitId;
            }
        }


        /// <summary>
        /// Unlike ChargeItemInfos, this list is rebuilt on every read. Nothing is produced when
        /// RewardValue is empty.
        /// </summary>
        public List<RewardItem> AwardRewardItems
        {
            get
            {
                List<RewardItem> awardRewardItems = new List<RewardItem>();
                if (!string.IsNullOrEmpty(RewardValue))
                {
                    var rewardTypes = this.RewardType.GetDatasFromSemicolonStr<int>();
                    var rewardValues = this.RewardValue.GetDatasFromSemicolonStr<int>();
                    var rewardCounts = this.RewardCount.GetDatasFromSemicolonStr<int>();
                    // The three parsed arrays pair up by position and must share one nonzero
                    // length; otherwise an error is logged and the list stays empty. Example:
                    // types [1, 3], values [0, 2001] and counts [100, 0] give two rewards, the
                    // second with its count raised to 1.
                    if ((rewardValues.Length == rewardCounts.Length) && (rewardValues.Length != 0) && (rewardTypes.Length == rewardValues.Length))
                    {

                        for (int i = 0; i < rewardValues.Length; i++)
                        {
                            awardRewardItems.Add (new RewardItem
                            {
                                type = (RewardType)rewardTypes[i],
                                value = rewardValues[i],
                                count =  Mathf.Max(rewardCounts[i], 1)
                            });
                        }
                    }
                    else
                    {
                        Logger.LogError("[PayAccountInfo：] Input payItem length is dont match width ,Pay Item id is{0} ,Gift item is: {1} ,ItemCount is: {2}   ,valuecount is {3} ", this.ID, this.RewardType, this.RewardValue, this.RewardCount);
                    }
                }

                return awardRewardItems;
            }
        }

        public DrawStateEnum DrawState
        {
            get
            {
                // Stays CannotDraw when there is no accumulated-recharge activity data.
                var state = DrawStateEnum.CannotDraw;
                var activityNetData = NetDataMgr.GetNetData<ActivityNetData>();
                var netData = activityNetData.GetActivityDetailDataByType<ActivityAccRechargeNetData>(ActivityType.AccRecharge);
                if (netData != null)
                {
                    //是否已经抽奖
                    if (netData.CheckIsDrawItem(this.ID))
                    {
                        // A tier that has already been drawn reports HasDraw, whatever the current
                        // diamond total.
                        state = DrawStateEnum.HasDraw;
                    }
                    else
                    {
                        // Compares the accumulated diamonds with this tier's Recharge. With
                        // Recharge 300, a total of 280 gives CannotDraw and 300 gives CanDraw.
                        state = netData.NowAccoutDiamond >= this.Recharge ? DrawStateEnum.CanDraw : DrawStateEnum.CannotDraw;
                    }
                }
                return state;
            }
        }

        public enum DrawStateEnum
        {
            HasDraw,
            CanDraw,
            CannotDraw,
        }
    }

    [System.Serializable]
    public class PayIOSPurchaseData
    {
        public int ProductID;
        public string ProductPrice;

        /// <summary>
        /// Returns false for a null or empty string. Otherwise the string needs at least two
        /// '|'-separated parts. The first part, with IOS_PRODUCT_ID_PREFIX removed, must parse as
        /// an int or int.Parse throws. The second part is kept as the price text.
        /// </summary>
        public bool Serialize(string strParam)
        {
            if (!string.IsNullOrEmpty(strParam))
            {
                string[] strPurchase = strParam.Split(new char[] {'|'});
                ProductID = int.Parse(strPurchase[0].Replace(PCommonLogic.IOS_PRODUCT_ID_PREFIX, string.Empty));
                ProductPrice = strPurchase[1];
                Logger.Log("ProductID : "+ProductID+"  ProductPrice:"+ProductPrice);
                return true;
            }
            return false;
        }
    }

}
