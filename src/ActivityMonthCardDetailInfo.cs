/*
 * Stores the month-card response; the prompt is on while it reports remaining times above zero,
 * and then Serialize sends a new activity list request. Zero remaining times, or a body of another
 * type, sends none.
 */
using Protocols;

public class ActivityMonthCardDetailInfo : IActivityDetailDataInfo
{
    private ActivityMonthCardInfoRsp monthCardInfo;

    public ActivityMonthCardInfoRsp GetNetRspData()
    {
        return monthCardInfo;
    }

    public int GetActivityId()
    {
        return monthCardInfo != null ? monthCardInfo.id : 0;
    }

    public bool GetState()
    {
        if (monthCardInfo != null && monthCardInfo.RemainTimes > 0)
        {
            return true;
        }
        return false;
    }

    public void Serialize(ProtoBody body)
    {
        monthCardInfo = body as ActivityMonthCardInfoRsp;
        if(GetState())
        {
            NetworkLogic.SendProto(new ActivityListReq(),false);
        }
    }
}
