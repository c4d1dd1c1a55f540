/*
 * Holds the first-recharge response, a map from product id to gift status. GetDrawState looks a
 * product up and starts from Closed; the prompt is on when any gift is Acceptable.
 */
using Protocols;

public class ActivityRechargeDetailInfo : IActivityDetailDataInfo
{
    private ActivityFirstRechargeInfoRsp rechargeInfo;

    public int GetActivityId()
    {
        return rechargeInfo != null ? rechargeInfo.id : 0;
    }

    public FirstRechargeGiftStatus GetDrawState(int ProductId)
    {
        FirstRechargeGiftStatus firstRechargeGiftStatus = FirstRechargeGiftStatus.Closed;
        if (rechargeInfo != null)
        {
            rechargeInfo.GiftStatus.TryGetValue(ProductId, out firstRechargeGiftStatus);
        }
        return firstRechargeGiftStatus;
    }

    public int NowActiveBoxId  
    {
        get
        {
            if (rechargeInfo!=null)
            {
                // Returns the product id of the first map entry, in enumeration order, whose pay
                // table row has Push equal to 0; entries missing from the pay table are skipped,
                // and 0 means none matched.
                foreach (var data in rechargeInfo.GiftStatus)
                {

                    OtomeVipData.PayItemInfoData fistRecarInfo = SingletonVirtualDataBase<PayInfoDB>.Instance.GetPayInfoDataById(data.Key);
                    if (fistRecarInfo == null)
                    {
                        continue;
                    }
                    if (fistRecarInfo.Push == 0)
                    {
                        return fistRecarInfo.ProductID;
                    }
                }
            }
            return 0;
        }
    }

    public bool GetState()
    {
        if (rechargeInfo != null)
        {
            foreach (var pair in rechargeInfo.GiftStatus)
            {
                if (pair.Value == FirstRechargeGiftStatus.Acceptable)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void Serialize(ProtoBody body)
    {
        rechargeInfo = body as ActivityFirstRechargeInfoRsp;
    }
}
