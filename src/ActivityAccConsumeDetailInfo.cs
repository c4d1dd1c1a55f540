/*
 * Wraps the accumulated-consumption response for one activity: Serialize stores it and copies its
 * diamond total, and the getters answer id and accepted-gift lookups, returning 0 or false until a
 * response arrives.
 */
using Protocols;

public class ActivityAccConsumeDetailInfo : IActivityDetailDataInfo 
{
    private ActivityAccConsumeInfoRsp accConsumeInfo;

    public int AccConsumeDiamond = 0;

    public int GetActivityId()
    {
        return accConsumeInfo != null ? accConsumeInfo.id : 0;
    }

    public bool CheckIsDrawItem(int itemId)
    {
        if (accConsumeInfo != null)
        {
            return accConsumeInfo.AcceptedGifts.Contains(itemId);
        }
        return false;
    }

    public bool GetState()
    {
        // The state comes from the local consume database rather than the stored response, and no
        // database yields false, so the list request below depends on that database and not on the
        // body just received.
        ActivityAccConsumeDB accConsumeDb =
            DatabaseMgr.GetGameDB<ActivityAccConsumeDB>(false);
        if (accConsumeDb != null)
            return accConsumeDb.IsHaveUnDrawItem();
        return false;
    }

    public void Serialize(ProtoBody body)
    {
        accConsumeInfo = body as ActivityAccConsumeInfoRsp;
        if (accConsumeInfo != null)
        {
            AccConsumeDiamond = accConsumeInfo.AccConsumeDiamond;
        }
        if (GetState())
        {
            NetworkLogic.SendProto(new ActivityListReq(),false);
        }
    }
}
