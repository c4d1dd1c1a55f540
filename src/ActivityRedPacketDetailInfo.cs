/*
 * Stores the red packet response and exposes its day, multiple count, recharge money and packet;
 * those getters read the response directly, so Serialize must have stored a matching body first.
 */
using Protocols;

public class ActivityRedPacketDetailInfo : IActivityDetailDataInfo
{
    private ActivityRedPacketInfoRsp redPacketInfo;

    /// <summary>
    /// 活动ID
    /// </summary>
    public int GetActivityId()
    {
        return redPacketInfo != null ? redPacketInfo.id : 0;
    }

    public int CurRedPacketDay
    {
        get { return redPacketInfo.CurRedPacketDay; }
    }

    public int MultipleCount
    {
        get { return redPacketInfo.MultipleCount; }
    }

    public int RechargeMoney
    {
        get { return redPacketInfo.RechargeMoney; }
    }

    public RedPacketInfo RedPacket
    {
        get { return redPacketInfo.RedPacket; }
    }
 
    public bool GetState()
    {
        if (redPacketInfo == null)
        {
            return false;
        }

        // Drawing either directly or doubled ends the prompt; e.g. HasDrawDouble true gives false
        // even when no direct draw was made.
        if (redPacketInfo.RedPacket.HasDrawDirect || redPacketInfo.RedPacket.HasDrawDouble)
        {
            return false;
        }
        return true;
    }

    public void Serialize(ProtoBody body)
    {
        redPacketInfo = body as ActivityRedPacketInfoRsp;
        // The list request is sent when the prompt is off, including when the body is of another
        // type.
        if (GetState() == false)
        {
            NetworkLogic.SendProto(new ActivityListReq(), false);
        }
    }
}
