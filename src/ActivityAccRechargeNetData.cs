/*
 * Holds the latest accumulated-recharge response for one activity and answers queries about its
 * id, diamond total and accepted gifts. Each query returns zero or false until Serialize has
 * stored a body of the matching type.
 */
using Protocols;

public class ActivityAccRechargeNetData : IActivityDetailDataInfo
{
    private ActivityAccRechargeInfoRsp accRechargeInfo;


    public int GetActivityId()
    {
        return accRechargeInfo != null ? accRechargeInfo.id : 0;
    }

    public int NowAccoutDiamond
    {
        get
        {
            return accRechargeInfo != null ? accRechargeInfo.AccDiamond : 0;
        }
    }


    public bool CheckIsDrawItem(int itemId)
    {
        return accRechargeInfo != null && accRechargeInfo.AcceptedGift.Contains(itemId);
    }

    public bool GetState()
    {
        // The unclaimed state comes from the local pay database, not from the stored response.
        PayAccRechargeDB payAccrecharge = DatabaseMgr.GetGameDB<PayAccRechargeDB>(GameDB.PayAccRechargeDB, false);
        return null != payAccrecharge && payAccrecharge.IsHaveUnDrawItem();
    }

    public void Serialize(Protocols.ProtoBody body)
    {
        accRechargeInfo = body as ActivityAccRechargeInfoRsp;

        // When any item is still unclaimed there, a new activity list request is sent.
        if(GetState())
        {
            NetworkLogic.SendProto(new Protocols.ActivityListReq(), false);
        }

    }
}
